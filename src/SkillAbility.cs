/// <summary>
/// スキルの階層(m_hierarchy)の種類
/// </summary>
public class SkillAbility
{
	/// <summary>
	/// The values run from 0 (DIRECT_ABILITY) to 4 (ACROBATIC) in declared order.
	/// </summary>
	public enum BYTE1
	{
		DIRECT_ABILITY,
		WEAPON_ABILITY,
		PROJECTILE_ABILITY,
		SUB_ABILITY,
		ACROBATIC,
	}
}
