/// <summary>
/// Stand-in for the game's missing battle constant table "ConstParameter". Each value points at the
/// constant that the game already defines for the same thing: AI request actions
/// (AIRequestData), condition ids (ConditionId), trait classes (TraitBase), trait ids
/// (EFFECT_TRAIT), trait types (ConstDefine) and divisions (BattleConfig).
/// </summary>
public static class ConstParameter
{
	// AIRequestData.m_action
	public enum ACTION : int {
		ACCEPT_NOW			= AIRequestData.REQUEST_WAIT,
		MARCH				= AIRequestData.REQUEST_FORMATION,
		ESCAPE				= AIRequestData.REQUEST_ESCAPE,
		ATTACK				= AIRequestData.REQUEST_FOLLOW,
		ATTACK_CLOSE		= AIRequestData.REQUEST_ATTACK,
		ATTACK_REMOTE		= AIRequestData.REQUEST_REMOTE,
		SKILL				= AIRequestData.REQUEST_SKILL,
		CARRIAGE_APPROACH	= AIRequestData.REQUEST_FOLLOW_CARRIAGE,
		ATTACK_CARRIAGE		= AIRequestData.REQUEST_ATTACK_CARRIAGE,
		DASH				= AIRequestData.REQUEST_METAL_DASH,
		FIGHT				= AIRequestData.REQUEST_FIGHT,
	}

	public enum CONDITION_ID : int {
		PARALYSIS	= ConditionId.PARALYZE,
		SLEEP		= ConditionId.SLEEP,
	}

	public enum TRAIT : int {
		DOUBLE				= TraitBase.TRAIT_TYPE_DOUBLE,			// 特性クラス
		NEGAERI				= TraitBase.TRAIT_TYPE_NEGAERI,			// 特性クラス
		PHYSICS_POWER		= ConstDefine.TRAIT_TYPE_KOUGEKI,		// 特性種別
		SAIGONOAGAKI		= EFFECT_TRAIT.GAUGE_GASOMAGASO,		// 特性ID
		TENSHINOKIMAGURE	= EFFECT_TRAIT.MAGURE,					// 特性ID
	}

	public enum DIVISION : int {
		PLAYER	= BattleConfig.DIVISION_PLAYER,
		ENEMY	= BattleConfig.DIVISION_ENEMY,
	}
}
