/// <summary>
/// Stands in for the missing message ids of the fixed scout campaign view (FixedSSContentView),
/// read through MessageManager. Their ids in the message data are not known here; they are
/// numbered in a block of their own.
/// </summary>
public static class TextData
{
	public enum Message
	{
		FIXED_SS_HOLDING_PERIODS = 3100,
		FIXED_SS_CAMPAIGN_PROGRESS,
		FIXED_SS_CAMPAIGN_COMPLETE,
	}
}
