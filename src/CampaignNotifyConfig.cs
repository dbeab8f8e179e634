/// <summary>
/// Stands in for the missing campaign types of the campaign information badges
/// (UseGemCampaignContentView, ProfileUser.setEventUIContentNotify): the server's types, which
/// CampaignInformation.ContentPhase follows in the same order (the gem campaign is 5).
/// </summary>
public static class CampaignNotifyConfig
{
	public enum CampaignType
	{
		kLOGIN_BONUS = CampaignInformation.ContentPhase._LOGIN_BONUS,
		kVIP = CampaignInformation.ContentPhase._VIP,
		kDAILY_MISSION = CampaignInformation.ContentPhase._DAILY_MISSION,
		kLOBI = CampaignInformation.ContentPhase._LOBI,
		kFIXED_SS = CampaignInformation.ContentPhase._FIXED_SS,
		kUSE_GEM = CampaignInformation.ContentPhase._USE_GEM,
	}
}
