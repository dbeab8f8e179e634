/// <summary>
/// サーバーと決めている番号
/// Written from ExpeditionTop: a system switch number (after ProfileSystem's) and the campaign id
/// of the selective recruitment that the scout offers carry.
/// </summary>
public static class EnumPbbConstant
{
	public static class SYSTEM_SWITCH
	{
		public const int EXPEDITION_SS_FUNCTION = 16;
	}

	public static class CAMPAIGN_ID
	{
		public const int SELECTIVE_RECRUITMENT = 1;
	}
}
