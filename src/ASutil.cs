/*
 * Helpers for code carried over from ActionScript. They convert frame counts and per-frame amounts
 * made for 15 fps to the 30 fps the game runs at, look up lists and tables without throwing, and
 * print nested Hashtable and ArrayList data as indented text for the log. They also wrap a few
 * display-object operations. GetProgressFrame reads the shared static m_mainBehaviour, which stays
 * null until it is set from outside.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

/// <summary>
/// ActionScript から移した処理の補助 (フレームレート換算、表示物の操作)。
/// メインの部品 (MainDriver) を使うものは ASutil.Driver.cs にある。
/// </summary>
public static partial class ASutil
{
	//! 動作フレームレート
	public const int FRAME_RATE = 30;

	//! メインのビヘイビアー (AsMain が設定する)
	public static InteractiveMovieClipBehaviour m_mainBehaviour;

	//! 今のフレームで進むフレーム数 (早送り中は倍率ぶん)
	public static int GetProgressFrame()
	{
		// accelerateFrame is truncated to an int and clamped to at least 1, so a multiplier of 0.5
		// still advances one frame. Before a behaviour is set, the result is 1.
		return (m_mainBehaviour != null) ? Math.Max(1, (int)m_mainBehaviour.accelerateFrame) : 1;
	}

	//! 15fps で作られたフレーム数を今のフレームレートに
	public static int Calc15FrameRateTo(int frame)
	{
		// With FRAME_RATE 30, a count simply doubles: 7 frames at 15 fps becomes 7 * 30 / 15 = 14.
		return frame * FRAME_RATE / 15;
	}

	//! 15fps で作られた1フレームあたりの量を今のフレームレートに
	public static float Calc15FrameRateToFloat2(float value)
	{
		// Each 30 fps frame covers half the time of a 15 fps frame, so a per-frame amount of 4.0
		// becomes 2.0.
		return value * 15f / FRAME_RATE;
	}

	public static int CalcSecondToFrame(float sec)
	{
		// Math.Round sends exact halves to the even number, so 0.25 s gives 7.5, which rounds to
		// 8, while 0.75 s gives 22.5, which rounds to 22.
		return (int)Math.Round(sec * FRAME_RATE);
	}

	//! 外でガベージを集める
	public static void ReleaseMemory()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	//! 範囲外は null
	public static object GetArray(IList list, int index)
	{
		// A null list or an index outside 0..Count-1 gives null, the same result as a stored null.
		if (list == null || index < 0 || index >= list.Count) return null;
		return list[index];
	}

	//! キーが無ければ null
	public static object GetHash(IDictionary table, object key)
	{
		// The null key is checked first because Hashtable.Contains throws on a null key.
		if (table == null || key == null || !table.Contains(key)) return null;
		return table[key];
	}

	public static void HashLog(Hashtable table)
	{
		DebugUtil.printf(printHash(table, 0));
	}

	//! Hashtable / ArrayList の中身を字下げして文字列に
	public static string printHash(object o, int depth)
	{
		StringBuilder sb = new StringBuilder();
		// Each depth level adds two spaces of indent.
		string indent = new string(' ', depth * 2);
		if (o is IDictionary) {
			foreach (DictionaryEntry e in (IDictionary)o) {
				sb.Append(indent).Append(e.Key).Append(": ");
				// A nested dictionary or list starts on the next line and recurses one level
				// deeper, so {a:1, b:[x]} prints as "a: 1", then "b: ", then "  [0]: x".
				if (e.Value is ICollection && !(e.Value is string)) sb.Append("\n").Append(printHash(e.Value, depth + 1));
				else sb.Append(e.Value).Append("\n");
			}
		}
		else if (o is IList) {
			int i = 0;
			foreach (object e in (IList)o) {
				sb.Append(indent).Append("[").Append(i++).Append("]: ");
				if (e is ICollection && !(e is string)) sb.Append("\n").Append(printHash(e, depth + 1));
				else sb.Append(e).Append("\n");
			}
		}
		else {
			// A value that is not a collection prints as a single indented line.
			sb.Append(indent).Append(o).Append("\n");
		}
		return sb.ToString();
	}

	public static bool HitTestPoint(DisplayObject obj, float x, float y, bool shapeFlag)
	{
		// A null object counts as no hit instead of throwing.
		return obj != null && obj.hitTestPoint(x, y, shapeFlag);
	}

	//! 子をすべて並べる
	public static ArrayList getChildList(DisplayObjectContainer c)
	{
		ArrayList ret = new ArrayList();
		// The children are listed in index order at the time of the call. Later changes to the
		// container do not alter the returned list.
		for (int i = 0; i < c.numChildren; i++) ret.Add(c.getChildAt(i));
		return ret;
	}

	//! 0xRRGGBB を色に
	public static Color As2UnColor(uint rgb)
	{
		// Each byte is scaled to 0..1 and alpha is fixed at opaque, so 0xFF8000 becomes (1, about
		// 0.502, 0, 1). Bits above the low 24 are ignored.
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}

	public static ColorTransform NewColorTransform(ColorTransform src)
	{
		// Builds a new ColorTransform with the same multipliers and offsets, so later edits to the
		// result leave src untouched.
		return new ColorTransform(src.redMultiplier, src.greenMultiplier, src.blueMultiplier, src.alphaMultiplier,
								  src.redOffset, src.greenOffset, src.blueOffset, src.alphaOffset);
	}

	public static void TransformColor(DisplayObject obj, ColorTransform ct)
	{
		obj.colorTransform = ct;
	}

	//! 本文に合わせた枠の大きさは描画側が決める (描画しないここでは枠はそのまま)
	public static void SetTextFieldSize(TextField textField)
	{
	}

	public static string ToBaseNString(long value, int toBase)
	{
		// Convert.ToString accepts only bases 2, 8, 10 and 16 and throws for any other base.
		// Negative values in bases other than 10 come out in two's complement.
		return Convert.ToString(value, toBase);
	}
}
