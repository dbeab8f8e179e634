/// <summary>
/// Stand-in for the game's missing equipment table: the trait kinds that AbilityFactory compares
/// with TraitParam.m_traitType. The values are ConstDefine's TRAIT_TYPE_* codes.
/// </summary>
public static class TableEquipment
{
	public enum KIND : int {
		KOKOROE				= ConstDefine.TRAIT_TYPE_KOKOROE,
		KILLER				= ConstDefine.TRAIT_TYPE_KILLER,
		COMBO				= ConstDefine.TRAIT_TYPE_RENZOKU,
		SKILL_TECHNIQUE		= ConstDefine.TRAIT_TYPE_TSUKAITE,
		CONDITION_MASTER	= ConstDefine.TRAIT_TYPE_KOTSU,
		GUARD_DAMAGE		= ConstDefine.TRAIT_TYPE_GUARD_DAMAGE,
		GUARD_PROBABILITY	= ConstDefine.TRAIT_TYPE_GUARD_PROB,
		GUARD_SKILL			= ConstDefine.TRAIT_TYPE_GUARD_SKILL,
		RESIST_SET_TARGET	= ConstDefine.TRAIT_TYPE_RESIST_SET_TARGET,
		DAMAGE_CUT			= ConstDefine.TRAIT_TYPE_DAMAGE_CUT,
	}
}
