/// <summary>
/// Modes of a monster's thinking (AIBase2.m_mode). MODE_SEARCH is 0, the value AIProfile reports
/// when a monster has no thinking at all.
/// </summary>
public class AIBase
{
	public const int MODE_SEARCH = 0;					// 索敵
	public const int MODE_ATTACK_APPROACH = 1;			// 接近して攻撃
	public const int MODE_ATTACK_APPROACH_CARRIAGE = 2;	// 馬車に向かって攻撃
	public const int MODE_ESCAPE = 3;					// 逃走
	public const int MODE_USESKILL = 4;					// スキル使用
}
