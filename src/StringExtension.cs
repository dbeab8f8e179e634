/// <summary>
/// 文字列の拡張
/// Written from MonsterStatusWindow, which calls ZnUtils.str2zenkaku on a string as its method.
/// </summary>
public static class StringExtension
{
	public static string str2zenkaku(this string s)
	{
		return ZnUtils.str2zenkaku(s);
	}
}
