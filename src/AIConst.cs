/// <summary>
/// Stand-in for the game's missing AI constant table: the orders ("commands") that a monster's
/// AIProfile.m_aiCommand holds. The player's strategy (ProfileMonster.m_strategy, ConstDefine's
/// MONS_STRATEGY_*) is copied into it, so the first six follow those codes.
/// </summary>
public static class AIConst
{
	public enum ECommand : int {
		FIGHT			= ConstDefine.MONS_STRATEGY_BATCHIRI_GANBARE,	// バッチリがんばれ
		SKILL_STRONG	= ConstDefine.MONS_STRATEGY_GANGAN_IKOUZE,		// がんがんいこうぜ
		LIFE			= ConstDefine.MONS_STRATEGY_INOCHI_DAIJINI,		// いのち大事に
		SUPPORT			= ConstDefine.MONS_STRATEGY_SUPPORT_TANOMUZE,	// サポ重視で
		FINAL_STRONG	= ConstDefine.MONS_STRATEGY_SENRYOKU_UBAE,		// 戦力温存で
		NO_MP			= ConstDefine.MONS_STRATEGY_MP_TSUKAUNA,		// MPつかうな
		ATTACK_CARRIAGE	= 10,	// 馬車を攻撃
		ATTACK_TURN		= 11,	// ターン攻撃
	}
}
