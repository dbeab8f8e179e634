using UnityEngine;

/// <summary>
/// Stand-in for the game's missing constant table "Const": the base layout size, the local data
/// folder, and the ability and damage codes that the battle files use. The damage codes are
/// DamageInfo's TYPE_* values and the hierarchy codes ConstDefine's SKILL_HIERARCHY_* values.
/// </summary>
public static class Const
{
	// 画面の基準解像度（MainDriver のレイアウト空間）
	public static readonly Vector2 BaseResolution = new Vector2(Config.SCREEN_WIDTH, Config.SCREEN_HEIGHT);

	// ダウンロードデータの保存先
	public static string LocalPath { get { return Application.persistentDataPath; } }

	public enum AbilityHierarchy : int {
		MAGICAL			= ConstDefine.SKILL_HIERARCHY_MAGIC,
		PHYSICAL		= ConstDefine.SKILL_HIERARCHY_ZANGEKI,
		MAGICAL_DIR		= ConstDefine.SKILL_HIERARCHY_BREATH,
		MAGICAL_INDIR	= ConstDefine.SKILL_HIERARCHY_DANCE,
		NEUTRAL			= ConstDefine.SKILL_HIERARCHY_TAIGI,
		SPECIAL			= ConstDefine.SKILL_HIERARCHY_SPECIAL,
		TRAIT			= ConstDefine.SKILL_HIERARCHY_TRAIT,
	}

	public enum DamageType : int {
		HP				= DamageInfo.TYPE_HP_DAMAGE,
		HEAL_HP			= DamageInfo.TYPE_HP_HEAL,
		MP				= DamageInfo.TYPE_MP_DAMAGE,
		HEAL_MP			= DamageInfo.TYPE_MP_HEAL,
		ABSORB			= DamageInfo.TYPE_RESIST_ABSORB,
	}

	// DamageInfo の root（要素）
	public enum DamageCalcType : int {
		FIXVAL				= ConstDefine.BATTLE_DAMAGE_TYPE_NORMAL,
		HEAL_FIX_NOT_OVER	= ConstDefine.BATTLE_DAMAGE_TYPE_TRAIT,
	}

	// 斬撃系スキル・特性の効果ID
	public enum AbilityEffect : int {
		ZANGEKI_TRIBE_DRAGON = 1,
		ZANGEKI_TRIBE_BIRD,
		ZANGEKI_TRIBE_BEAST,
		ZANGEKI_TRIBE_NATURE,
		ZANGEKI_TRIBE_AMORPHA,
		ZANGEKI_TRIBE_UNDEAD,
		ZANGEKI_TRIBE_SPIRIT,
		ZANGEKI_TRIBE_DEMON,
		ZANGEKI_METAL,
		TRAIT_CALC_HIERARCHY_PHYSICAL,
		TRAIT_CALC_HIERARCHY_MAGICAL,
		TRAIT_CALC_HIERARCHY_NEUTRAL,
		TRAIT_CALC_HIERARCHY_MAGICAL_DIR,
		TRAIT_CALC_HIERARCHY_MAGICAL_INDIR,
	}
}
