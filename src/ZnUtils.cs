/*
 * Shared static helpers with no state of their own: clamping and angle conversion, comma
 * formatting, fullwidth and halfwidth conversion, MD5 hex and random strings, splitting seconds
 * into days and times, deep copies of Hashtable and ArrayList trees, a shuffle, and wrappers that
 * play, stop, pause or detach display objects. Only shuffleArray touches shared state: it draws
 * from ZnRandom.globalInstance(), so each call moves that shared sequence on for every other user
 * of it.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

/// <summary>
/// 共通の便利関数 (数値、文字列の全角半角、ムービークリップ操作、日時)。
/// </summary>
public static class ZnUtils
{
	//==============================================================================
	// 数値
	//------------------------------------------------------------------------------
	public static int limit(int v, int min, int max) { return System.Math.Max(min, System.Math.Min(max, v)); }
	public static float limitNumber(float v, float min, float max) { return System.Math.Max(min, System.Math.Min(max, v)); }
	public static int max(int a, int b) { return System.Math.Max(a, b); }
	public static int min(int a, int b) { return System.Math.Min(a, b); }
	public static float maxNumber(float a, float b) { return System.Math.Max(a, b); }
	public static float minNumber(float a, float b) { return System.Math.Min(a, b); }
	public static float deg2rad(float deg) { return deg * (float)System.Math.PI / 180f; }
	public static float rad2deg(float rad) { return rad * 180f / (float)System.Math.PI; }

	//! 3桁ごとにカンマ (例 1234567 → "1,234,567")
	public static string numberPlusStringComma(long num)
	{
		// The invariant culture keeps the separator a comma on every device locale; 0 gives "0"
		// and a negative keeps its sign, as in "-1,234".
		return num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	//==============================================================================
	// 文字列
	//------------------------------------------------------------------------------
	//! 英数記号を全角に
	public static string str2zenkaku(string s)
	{
		if (s == null) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s) {
			// The space is mapped on its own because it has no place in the 0xFEE0 shift; the
			// printable ASCII characters '!' to '~' are shifted into the fullwidth block, so 'A'
			// (0x41) becomes 0xFF21.
			if (c == ' ') sb.Append('　');
			else if (c > ' ' && c <= '~') sb.Append((char)(c + 0xFEE0));
			else sb.Append(c);
		}
		return sb.ToString();
	}

	//! 全角英数記号を半角に
	public static string str2hankaku(string s)
	{
		if (s == null) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s) {
			// This reverses str2zenkaku: U+FF01 to U+FF5E minus 0xFEE0 gives back '!' to '~'; any
			// other character, kana included, is copied as is.
			if (c == '　') sb.Append(' ');
			else if (c >= '！' && c <= '～') sb.Append((char)(c - 0xFEE0));
			else sb.Append(c);
		}
		return sb.ToString();
	}

	//! 半角カナを全角カナに (濁点・半濁点は前の文字と合わせる)
	public static string str2zenkakuKana(string s)
	{
		if (s == null) return s;
		// NFKC composes a halfwidth kana with a following voiced mark into one fullwidth
		// character, so "ｶﾞ" becomes "ガ"; it also folds fullwidth letters and digits to halfwidth.
		return s.Normalize(NormalizationForm.FormKC);
	}

	public static string int2zen(long n) { return str2zenkaku(n.ToString()); }
	public static string number2zen(float n) { return str2zenkaku(AScomp.toString(n)); }

	//! 全角空白で len 文字に揃える。bAfter が true なら後ろに、false なら前に足す
	public static string addSpace(string s, int len, bool bAfter)
	{
		s = s ?? string.Empty;
		// Max(0, ...) means a string already longer than len is returned whole, never cut; "ab"
		// with len 4 gets two fullwidth spaces.
		string pad = new string('　', System.Math.Max(0, len - s.Length));
		return bAfter ? s + pad : pad + s;
	}

	public static string convMD5Hash(string s)
	{
		byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
		StringBuilder sb = new StringBuilder();
		// Each of the 16 hash bytes becomes two lowercase hex digits, giving 32 characters.
		foreach (byte b in hash) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	public static string generatePassword(int len)
	{
		const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		byte[] rnd = new byte[len];
		RandomNumberGenerator.Fill(rnd);
		StringBuilder sb = new StringBuilder(len);
		// Each byte from the cryptographic generator is reduced modulo the 62-character alphabet
		// to pick one character.
		foreach (byte b in rnd) sb.Append(chars[b % chars.Length]);
		return sb.ToString();
	}

	public static int getXmlAttrInt(object attr)
	{
		return AScomp.toInt(attr);
	}

	//==============================================================================
	// 日時
	//------------------------------------------------------------------------------
	public static AsDate unixTime2Date(double sec)
	{
		return new AsDate(sec * 1000);
	}

	//! 秒を [日, 時, 分, 秒] に
	public static int[] sec2date(int sec)
	{
		sec = System.Math.Max(0, sec);
		// For 90061 seconds: 90061/86400 = 1 day, 90061/3600 = 25 and 25 % 24 = 1 hour, 1501 % 60
		// = 1 minute, 1 second, so [1, 1, 1, 1]; a negative input counts as 0.
		return new int[] { sec / 86400, sec / 3600 % 24, sec / 60 % 60, sec % 60 };
	}

	//! 今の日時 (例 "2026/12/13 15:04")
	public static string date2String()
	{
		AsDate d = new AsDate();
		return Printf.printf("%d/%02d/%02d %02d:%02d", d.fullYear, d.month + 1, d.date, d.hours, d.minutes);
	}

	//==============================================================================
	// コレクション
	//------------------------------------------------------------------------------
	//! Hashtable / ArrayList を中まで複製する
	public static object clone(object o)
	{
		// Only Hashtable and ArrayList are copied, to any depth; every other value, other
		// collection types included, is shared with the source.
		Hashtable h = o as Hashtable;
		if (h != null) {
			Hashtable ret = new Hashtable();
			foreach (DictionaryEntry e in h) ret[e.Key] = clone(e.Value);
			return ret;
		}
		ArrayList a = o as ArrayList;
		if (a != null) {
			ArrayList ret = new ArrayList();
			foreach (object e in a) ret.Add(clone(e));
			return ret;
		}
		return o;
	}

	public static object shuffleArray(IList list)
	{
		// The input is copied first, so the caller's list is left in its order; an empty or
		// one-item list comes back as a plain copy.
		ArrayList ret = new ArrayList(list);
		// Fisher-Yates: going down from the last index, each slot is swapped with a random slot
		// from 0 up to itself.
		for (int i = ret.Count - 1; i > 0; i--) {
			int j = ZnRandom.globalInstance().getRange16(0, i);
			object t = ret[i]; ret[i] = ret[j]; ret[j] = t;
		}
		return ret;
	}

	//==============================================================================
	// 表示物
	//------------------------------------------------------------------------------
	//! ラベル (文字列) かフレーム番号 (数) から再生する
	public static void playLabel(DisplayObject mc, object label)
	{
		MovieClip m = mc as MovieClip;
		if (m == null) return;
		// A string is taken as a frame label; any other value goes through AScomp.toInt as a frame
		// number.
		if (label is string) m.gotoAndPlay((string)label);
		else m.gotoAndPlay(AScomp.toInt(label));
	}

	//! ラベル (文字列) かフレーム番号 (数) で止める。ラベルが無ければ今のフレームで止める
	public static void StopLabel(DisplayObject mc, object label = null, object unused = null)
	{
		MovieClip m = mc as MovieClip;
		if (m == null) return;
		// A null label stops on the current frame; the third parameter is never read.
		if (label == null) m.stop();
		else if (label is string) m.gotoAndStop((string)label);
		else m.gotoAndStop(AScomp.toInt(label));
	}

	public static void pauseMc(DisplayObject mc, bool bPause)
	{
		MovieClip m = mc as MovieClip;
		if (m == null) return;
		// Anything that is not a MovieClip is ignored without error.
		if (bPause) m.stop(); else m.play();
	}

	//! 子のムービークリップも含めて止める・動かす
	public static void pauseMcChild(DisplayObject mc, bool bPause)
	{
		pauseMc(mc, bPause);
		DisplayObjectContainer c = mc as DisplayObjectContainer;
		if (c == null) return;
		// The recursion goes depth-first into every container, so MovieClips nested under plain
		// containers are reached too.
		for (int i = 0; i < c.numChildren; i++) pauseMcChild(c.getChildAt(i), bPause);
	}

	public static void removeMcAllChild(DisplayObjectContainer c)
	{
		// Index 0 is removed until none are left, since the remaining children move down after
		// each removal.
		if (c == null) return;
		while (c.numChildren > 0) c.removeChildAt(0);
	}

	//! 親から外す。戻り値は null (参照を消すのに使う)
	public static T removeParent<T>(T obj) where T : DisplayObject
	{
		if (obj != null && obj.parent != null) obj.parent.removeChild(obj);
		return null;
	}

	//! 描画しない環境なので、写し取るビットマップは無い
	public static void changeMcBmp(DisplayObjectContainer captureMc, DisplayObject mc)
	{
	}

	public static ColorTransform createColorTransform(uint rgb, float alpha)
	{
		ColorTransform ct = new ColorTransform();
		// With every colour multiplier at 0, each pixel takes the offsets as its colour, a flat
		// fill: 0xFF8000 gives offsets 255, 128, 0, and only alpha keeps the source scaled.
		ct.redMultiplier = 0;
		ct.greenMultiplier = 0;
		ct.blueMultiplier = 0;
		ct.alphaMultiplier = alpha;
		ct.redOffset = (rgb >> 16) & 0xFF;
		ct.greenOffset = (rgb >> 8) & 0xFF;
		ct.blueOffset = rgb & 0xFF;
		return ct;
	}

	public static Rectangle globalToLocalRect(Rectangle rect, DisplayObject local)
	{
		// Only the top-left and bottom-right corners are converted, and width and height come from
		// their difference.
		Vector2 lt = local.globalToLocal(new Vector2(rect.x, rect.y));
		Vector2 rb = local.globalToLocal(new Vector2(rect.x + rect.width, rect.y + rect.height));
		return new Rectangle(lt.x, lt.y, rb.x - lt.x, rb.y - lt.y);
	}

	public static Rectangle localToGlobalRect(Rectangle rect, DisplayObject local)
	{
		Vector2 lt = local.localToGlobal(new Vector2(rect.x, rect.y));
		Vector2 rb = local.localToGlobal(new Vector2(rect.x + rect.width, rect.y + rect.height));
		return new Rectangle(lt.x, lt.y, rb.x - lt.x, rb.y - lt.y);
	}
}
