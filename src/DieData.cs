/// <summary>
/// Stand-in for the game's missing table of ways to die (BattleMonster.m_killType).
/// ConditionRezaoraru does not revive a monster killed by type 2.
/// </summary>
public static class DieData
{
	public enum DIE_TYPE : int {
		eNormal		= 0,	// 通常
		eRocket		= 1,	// ふっとび
		eZaki		= 2,	// 即死（蘇生不可）
		eMegante	= 3,	// 自爆
	}
}
