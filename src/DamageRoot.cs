/// <summary>
/// Stand-in for the game's missing table of damage origins (DamageInfo.m_root): ConstDefine's
/// BATTLE_DAMAGE_TYPE_* codes.
/// </summary>
public static class DamageRoot
{
	public const int NORMAL		= ConstDefine.BATTLE_DAMAGE_TYPE_NORMAL;
	public const int SKILL		= ConstDefine.BATTLE_DAMAGE_TYPE_SKILL;
	public const int CONDITION	= ConstDefine.BATTLE_DAMAGE_TYPE_CONDITION;
	public const int TRAIT		= ConstDefine.BATTLE_DAMAGE_TYPE_TRAIT;
}
