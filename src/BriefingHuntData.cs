/// <summary>
/// 出陣前の説明に出す指名手配モンスターと、その討伐数
/// </summary>
public class BriefingHuntData
{
	public int m_monsId { get; set; }
	/// <summary>
	/// These are plain settable values; nothing checks that m_huntCount stays within m_huntMax.
	/// </summary>
	public int m_huntCount { get; set; }
	public int m_huntMax { get; set; }
}
