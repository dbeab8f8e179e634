/*
 * Wraps a .NET Regex: the flags string picks case-insensitive matching and whether Replace changes
 * every match or only the first, as with ActionScript's "g" flag.
 */
using System.Text.RegularExpressions;

/// <summary>
/// ActionScript の RegExp (パターンとフラグ "g" "i")。g が無いときは最初の一つだけを置き換える。
/// </summary>
public class RegexPack
{
	private Regex _regex;
	private bool _bGlobal;

	public RegexPack(string pattern, string flags = "")
	{
		flags = flags ?? string.Empty;
		_bGlobal = flags.IndexOf('g') >= 0;
		_regex = new Regex(pattern, flags.IndexOf('i') >= 0 ? RegexOptions.IgnoreCase : RegexOptions.None);
	}

	public bool IsMatch(string s)
	{
		return s != null && _regex.IsMatch(s);
	}

	public string Replace(string s, string repl)
	{
		if (s == null) return s;
		// An evaluator is used instead of a replacement pattern, so "$1" or "$&" in repl are
		// inserted as literal text.
		MatchEvaluator ev = (m) => repl;
		return _bGlobal ? _regex.Replace(s, ev) : _regex.Replace(s, ev, 1);
	}
}
