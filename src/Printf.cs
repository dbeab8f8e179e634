/*
 * Walks the format one character at a time. Plain text is copied, and each % spec reads flags,
 * width, precision and length letters, then formats the next argument.
 */
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// C の sprintf。最初の引数が書式 (%d %s %f %x %c %%、フラグ - 0 +、幅、精度)。
/// </summary>
public static class Printf
{
	public static string printf(params object[] args)
	{
		if (args == null || args.Length == 0) return string.Empty;
		string fmt = AScomp.toString(args[0]);
		StringBuilder sb = new StringBuilder();
		int argi = 1;
		int i = 0;
		while (i < fmt.Length) {
			char c = fmt[i++];
			// A '%' as the last character is copied as is.
			if (c != '%' || i >= fmt.Length) { sb.Append(c); continue; }
			if (fmt[i] == '%') { sb.Append('%'); i++; continue; }
			bool left = false, zero = false, plus = false;
			// '-', '0' and '+' set flags; a space is read past and sets nothing.
			for (; i < fmt.Length && "-0+ ".IndexOf(fmt[i]) >= 0; i++) {
				if (fmt[i] == '-') left = true;
				else if (fmt[i] == '0') zero = true;
				else if (fmt[i] == '+') plus = true;
			}
			int width = 0;
			for (; i < fmt.Length && char.IsDigit(fmt[i]); i++) width = width * 10 + (fmt[i] - '0');
			int prec = -1;
			// A '.' with no digits gives precision 0.
			if (i < fmt.Length && fmt[i] == '.') {
				prec = 0;
				for (i++; i < fmt.Length && char.IsDigit(fmt[i]); i++) prec = prec * 10 + (fmt[i] - '0');
			}
			while (i < fmt.Length && "hlL".IndexOf(fmt[i]) >= 0) i++;
			// A spec cut off by the end of the format is dropped, and output ends there.
			if (i >= fmt.Length) break;
			char conv = fmt[i++];
			// Missing arguments become null.
			object arg = argi < args.Length ? args[argi++] : null;
			string s;
			switch (conv) {
			case 'd': case 'i': case 'u':
				// Truncates toward zero: -3.7 prints -3. For "%05d" with -42, "42" is padded to
				// width 4 to leave room for the sign, giving "-0042".
				long n = (long)Math.Truncate(AScomp.toDouble(arg));
				s = Math.Abs(n).ToString(CultureInfo.InvariantCulture);
				if (zero && !left) s = s.PadLeft(width - ((n < 0 || plus) ? 1 : 0), '0');
				s = (n < 0 ? "-" : (plus ? "+" : "")) + s;
				break;
			case 'f': case 'F':
				double d = AScomp.toDouble(arg);
				// Precision defaults to 6 digits: "%.2f" with 3.14159 gives "3.14".
				s = Math.Abs(d).ToString("F" + (prec < 0 ? 6 : prec), CultureInfo.InvariantCulture);
				if (zero && !left) s = s.PadLeft(width - ((d < 0 || plus) ? 1 : 0), '0');
				s = (d < 0 ? "-" : (plus ? "+" : "")) + s;
				break;
			case 'x': case 'X':
				// 255 gives "ff", or "FF" with 'X'. A negative value comes out as 16
				// two's-complement digits.
				s = Convert.ToString((long)AScomp.toDouble(arg), 16);
				if (conv == 'X') s = s.ToUpperInvariant();
				if (zero && !left) s = s.PadLeft(width, '0');
				break;
			case 'c':
				s = (arg is string) ? (string)arg : ((char)AScomp.toInt(arg)).ToString();
				break;
			default:
				// Covers %s and any letter not matched above. "%.3s" with "abcdef" gives "abc".
				s = arg == null ? "null" : AScomp.toString(arg);
				if (prec >= 0 && s.Length > prec) s = s.Substring(0, prec);
				break;
			}
			// '-' pads on the right, otherwise on the left; a string already at least width long
			// is unchanged.
			sb.Append(left ? s.PadRight(width) : s.PadLeft(width));
		}
		return sb.ToString();
	}
}
