/// <summary>
/// 支払いに使うものの種類
/// Written from ExpeditionInfoParam.getPrice and ExpeditionDirect: the same payment codes as
/// UseMoneyType (gold, gem "stone", the scout ticket item).
/// </summary>
public static class Ability
{
	public const int KIND_GOLD			= UseMoneyType.GOLD;
	public const int KIND_STONE			= UseMoneyType.GEM;
	public const int KIND_GACHA_TICKET	= UseMoneyType.CAMPAIGN_TICKET;
}
