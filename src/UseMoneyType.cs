/// <summary>
/// 遠征 (スカウト) の支払い方法
/// Written from ExpeditionProcess: the payment codes of ExpeditionSelectInfo and
/// ExpeditionBitInterpreter (bit 0 gold, bit 1 gem, bit 3 item).
/// </summary>
public static class UseMoneyType
{
	public const int GOLD				= 1;
	public const int GEM				= 2;
	public const int CAMPAIGN_TICKET	= 8;
}
