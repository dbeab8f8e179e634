using System;
using System.Collections.Generic;

/// <summary>
/// Stands in for the missing text helpers of the team screens (TeamJoinConfirmWindow,
/// TeamMemberBoardScrollItem, TeamMemberBoardScrollList): wrapping board messages into lines,
/// cutting a text to a number of lines, and the date and time texts.
/// </summary>
public static class TeamUtils
{
	//! 標語の最初のメッセージID (ConstDefine.TEAM_SLOGAN_* の順に並ぶ). The id is not known here.
	private const int _SLOGAN_MESSAGE_ID = 2190;

	/// <summary>
	/// Splits a message at its line breaks and then every lineMax characters. Example: "abcde" with
	/// lineMax 2 gives "ab", "cd", "e". An empty message is one empty line.
	/// </summary>
	public static List<string> checkMessageLine(string message, int lineMax)
	{
		List<string> lines = new List<string>();
		string[] parts = (message ?? string.Empty).Replace("\r\n", "\n").Split('\n');
		foreach (string part in parts)
		{
			if (part.Length == 0)
			{
				lines.Add(part);
				continue;
			}
			for (int i = 0; i < part.Length; i += lineMax)
			{
				lines.Add(part.Substring(i, Math.Min(lineMax, part.Length - i)));
			}
		}
		return lines;
	}

	/// <summary>
	/// The message wrapped as checkMessageLine does, kept to its first lineNum lines.
	/// </summary>
	public static string checkTextLength(string message, int lineMax, int lineNum)
	{
		List<string> lines = checkMessageLine(message, lineMax);
		if (lines.Count > lineNum)
		{
			lines.RemoveRange(lineNum, lines.Count - lineNum);
		}
		return string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// The send time (epoch seconds) as local date and time.
	/// </summary>
	public static string createSendDateText(int time)
	{
		DateTime date = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
		return date.ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// The time left until the join wait (epoch seconds) ends, as hours:minutes:seconds.
	/// </summary>
	public static string getJoinLimitTimeString(int joinWaitTime)
	{
		long rest = Math.Max(0, joinWaitTime - ProfileSystem.getInstance().getNowEpochTime());
		return string.Format("{0}:{1:00}:{2:00}", rest / 3600, rest / 60 % 60, rest % 60);
	}

	public static string getSloganTypeString(int sloganType)
	{
		return MessageManager.getInstance().getMessage(_SLOGAN_MESSAGE_ID + sloganType);
	}
}
