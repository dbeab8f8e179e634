using System.Collections;

/// <summary>
/// Stands in for the missing helpers of quest texts.
/// </summary>
public static class EquestUtil
{
	/// <summary>
	/// A given message wins; without one, the phase's message for the type (Equest.MESGTYPE or the
	/// phase progress) is taken, and the phase's main message when it has none for that type.
	/// </summary>
	public static string resolveMessageByEquestPhaseData(string message, EquestPhaseData phaseData, int mesgType)
	{
		if (!string.IsNullOrEmpty(message)) return message;
		if (phaseData == null) return string.Empty;
		string typed = phaseData.m_aMessage[mesgType.ToString()] as string;
		return !string.IsNullOrEmpty(typed) ? typed : phaseData.m_message;
	}

	/// <summary>
	/// The two lines of the accept terms. Their wording is master data that is not here, so the
	/// lines are empty.
	/// </summary>
	public static ArrayList createAcceptTermsTextArray(int acceptTerms, int param1, int param2, int param3)
	{
		return new ArrayList() { string.Empty, string.Empty };
	}
}
