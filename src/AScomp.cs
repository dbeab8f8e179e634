using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// ActionScript の組み込み関数・型変換を C# で肩代わりする。
/// </summary>
public static class AScomp
{
	//! ボタン当たり判定の基準にするプライオリティ
	public const int BUTTON_ATLAS = 1;

	//==============================================================================
	// 型変換 (AS3 の int()/uint()/Number()/Boolean()/String() と同じ結果)
	//------------------------------------------------------------------------------
	public static double toDouble(object o)
	{
		if (o == null) return 0;
		if (o is double) return (double)o;
		if (o is float) return (float)o;
		if (o is bool) return ((bool)o) ? 1 : 0;
		if (o is string) {
			string s = ((string)o).Trim();
			if (s.Length == 0) return 0;
			// A 0x prefix is read as a hexadecimal integer, so "0x1F" gives 31. An unparsable hex
			// body gives NaN, not 0.
			if (s.StartsWith("0x") || s.StartsWith("0X")) {
				long h;
				return long.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out h) ? h : double.NaN;
			}
			double d;
			// The invariant culture makes "1.5" parse the same in every locale. Text such as "abc"
			// gives NaN.
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}
		// Covers other convertible values such as int, long or decimal. A conversion that throws
		// yields NaN.
		if (o is IConvertible) {
			try { return Convert.ToDouble(o, CultureInfo.InvariantCulture); } catch (Exception) { return double.NaN; }
		}
		return double.NaN;
	}

	public static float toFloat(object o)
	{
		return (float)toDouble(o);
	}

	public static int toInt(object o)
	{
		if (o is int) return (int)o;
		double d = toDouble(o);
		if (double.IsNaN(d) || double.IsInfinity(d)) return 0;
		// Truncates toward zero, then wraps through long to 32 bits: 3.9 gives 3, -3.9 gives -3,
		// and 4294967297 gives 1. NaN and infinities already returned 0.
		return unchecked((int)(long)Math.Truncate(d));
	}

	public static uint toUint(object o)
	{
		if (o is uint) return (uint)o;
		double d = toDouble(o);
		if (double.IsNaN(d) || double.IsInfinity(d)) return 0;
		// The same wrap turns -1 into 4294967295.
		return unchecked((uint)(long)Math.Truncate(d));
	}

	public static bool toBoolean(object o)
	{
		if (o == null) return false;
		if (o is bool) return (bool)o;
		if (o is string) {
			string s = (string)o;
			// サーバーやファイル由来の文字列 "false" / "0" は偽として扱う
			return s.Length > 0 && s != "false" && s != "0";
		}
		if (o is IConvertible) {
			double d = toDouble(o);
			// A number is false only when it is zero or NaN.
			return !(d == 0 || double.IsNaN(d));
		}
		// Any other non-null object counts as true.
		return true;
	}

	public static string toString(object o)
	{
		if (o == null) return "null";
		if (o is string) return (string)o;
		if (o is bool) return ((bool)o) ? "true" : "false";
		// The round-trip format prints enough digits to read the value back. A float is widened to
		// double first, so its digits are those of the widened value.
		if (o is float || o is double) return toDouble(o).ToString("R", CultureInfo.InvariantCulture);
		if (o is IFormattable) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
		return o.ToString();
	}

	//==============================================================================
	// 数学
	//------------------------------------------------------------------------------
	public static float Abs(float v) { return Math.Abs(v); }
	public static float Min(float a, float b) { return Math.Min(a, b); }

	//==============================================================================
	// 文字列
	//------------------------------------------------------------------------------
	public static string charAt(string s, int index)
	{
		// A null string or an out-of-range index gives an empty string.
		if (s == null || index < 0 || index >= s.Length) return string.Empty;
		return s.Substring(index, 1);
	}

	public static int charCodeAt(string s, int index)
	{
		if (s == null || index < 0 || index >= s.Length) return 0;
		// Returns the UTF-16 code unit, or 0 when the index is out of range.
		return s[index];
	}

	public static string substr(string s, int start, int length = int.MaxValue)
	{
		if (s == null) return string.Empty;
		// A negative start counts from the end, so substr("hello", -3) starts at 2 and gives
		// "llo". A start further left than the string clamps to 0.
		if (start < 0) start = Math.Max(0, s.Length + start);
		if (start >= s.Length || length <= 0) return string.Empty;
		return s.Substring(start, Math.Min(length, s.Length - start));
	}

	public static string substring(string s, int start, int end = int.MaxValue)
	{
		if (s == null) return string.Empty;
		start = Math.Max(0, Math.Min(start, s.Length));
		end = Math.Max(0, Math.Min(end, s.Length));
		// Both ends are clamped into 0..Length and swapped if reversed, so substring("hello", 4,
		// 1) gives "ell".
		if (start > end) { int t = start; start = end; end = t; }
		return s.Substring(start, end - start);
	}

	public static int indexOf(string s, string sub, int start = 0)
	{
		// A start past the end returns -1, and a negative start searches from 0.
		if (s == null || start > s.Length) return -1;
		return s.IndexOf(sub, Math.Max(0, start), StringComparison.Ordinal);
	}

	public static ArrayList split(string s, string delimiter)
	{
		ArrayList ret = new ArrayList();
		if (s == null) return ret;
		// Empty fields are kept, so "a,,b" split on "," gives three items.
		ret.AddRange(s.Split(new string[] { delimiter }, StringSplitOptions.None));
		return ret;
	}

	public static string replace(string s, string pattern, object repl)
	{
		// A null string comes back as null, not as an empty string.
		if (s == null) return s;
		// AS3 の String.replace(文字列) は最初の一つだけを置き換える
		int idx = s.IndexOf(pattern, StringComparison.Ordinal);
		if (idx < 0) return s;
		return s.Substring(0, idx) + toString(repl) + s.Substring(idx + pattern.Length);
	}

	public static string replace(string s, RegexPack pattern, object repl)
	{
		if (s == null) return s;
		return pattern.Replace(s, toString(repl));
	}

	//==============================================================================
	// 配列
	//------------------------------------------------------------------------------
	public static int indexOf(IList list, object o)
	{
		if (list == null) return -1;
		for (int i = 0; i < list.Count; i++) {
			// The static Equals compares boxed values by value, so a boxed 1 matches another boxed
			// 1.
			if (Equals(list[i], o)) return i;
		}
		return -1;
	}

	public static string join(IList list, string sep)
	{
		List<string> a = new List<string>();
		// Null items become empty strings; everything else goes through toString.
		foreach (object o in list) a.Add(o == null ? string.Empty : toString(o));
		return string.Join(sep, a);
	}

	public static object pop(IList list)
	{
		if (list == null || list.Count == 0) return null;
		object o = list[list.Count - 1];
		list.RemoveAt(list.Count - 1);
		return o;
	}

	public static object shift(IList list)
	{
		if (list == null || list.Count == 0) return null;
		object o = list[0];
		list.RemoveAt(0);
		return o;
	}

	/// <summary>
	/// AS3 の Array.splice。deleteCount が負なら start 以降をすべて消す。
	/// items に null を渡す呼び出し (splice(a, i, 1, null)) は何も差し込まない (AS3 の省略と同じ)。
	/// </summary>
	public static ArrayList splice(IList list, int start, int deleteCount, params object[] items)
	{
		ArrayList removed = new ArrayList();
		if (list == null) return removed;
		if (items == null) items = new object[0];
		// A negative start counts from the end, then start is clamped to Count, so removal and
		// insertion use a valid index.
		if (start < 0) start = Math.Max(0, list.Count + start);
		start = Math.Min(start, list.Count);
		// The count is clipped to what remains: with Count 5, start 3 and deleteCount 4, only 2
		// items are removed.
		if (deleteCount < 0 || start + deleteCount > list.Count) deleteCount = list.Count - start;
		for (int i = 0; i < deleteCount; i++) {
			// Each removal shifts the next item down to start, so the same index is read every
			// time.
			removed.Add(list[start]);
			list.RemoveAt(start);
		}
		for (int i = 0; i < items.Length; i++) {
			// The items go in at the removal point in their given order.
			list.Insert(start + i, items[i]);
		}
		return removed;
	}

	/// <summary>
	/// 比較関数が true を返すと a を b の後ろに置く (安定ソート)。
	/// </summary>
	public static void sort(IList list, Func<object, object, bool> cb) { sort(list, (Delegate)cb); }

	public static void sort(IList list, Delegate cb)
	{
		Func<object, object, bool> cbAfter = cb as Func<object, object, bool>;
		// Other delegate types are called through DynamicInvoke, whose result must be a bool.
		if (cbAfter == null) cbAfter = (a, b) => (bool)cb.DynamicInvoke(a, b);
		for (int i = 1; i < list.Count; i++) {
			object o = list[i];
			int j = i - 1;
			// Insertion sort: o moves left past each earlier item that the callback says belongs
			// after it. Items for which it returns false keep their order, which makes the sort
			// stable. With a > b as the callback, [3,1,2] becomes [1,2,3]. The cost grows with the
			// square of the count.
			while (j >= 0 && cbAfter(list[j], o)) {
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = o;
		}
	}

	public static ArrayList filter(ArrayList list, Func<object, int, ArrayList, bool> cb)
	{
		ArrayList ret = new ArrayList();
		for (int i = 0; i < list.Count; i++) {
			if (cb(list[i], i, list)) ret.Add(list[i]);
		}
		return ret;
	}

	//==============================================================================
	// 表示物
	//------------------------------------------------------------------------------
	//! Date.getTime と同じく 1970年1月1日 (UTC) からのミリ秒
	public static long getTime(this DateTime d)
	{
		// Converts to UTC first, then drops the fractional milliseconds.
		return (long)(d.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
	}

	public static string currentFrameLabel(DisplayObject obj)
	{
		MovieClip mc = obj as MovieClip;
		// An object that is not a MovieClip has no label and gives null.
		return mc == null ? null : mc.currentLabel;
	}

	public static bool hitTestPoint(DisplayObject obj, float x, float y)
	{
		return ASutil.HitTestPoint(obj, x, y, false);
	}

	public static Rectangle getRect(DisplayObject obj, DisplayObject targetCoordinateSpace)
	{
		return obj.getBounds(targetCoordinateSpace);
	}

	public static bool containsPoint(Rectangle rect, AsPoint pt)
	{
		// A null rectangle or point gives false instead of throwing.
		return rect != null && pt != null && rect.contains(pt.x, pt.y);
	}
}
