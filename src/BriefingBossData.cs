/// <summary>
/// 出陣前の説明に出す討伐目標のボス
/// </summary>
public class BriefingBossData
{
	public string m_bossName { get; set; }
}
