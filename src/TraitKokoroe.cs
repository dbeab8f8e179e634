/*
 * Raises damage from skills carrying the trait's attribute by the coefficient's percentage of that
 * damage.
 */
using System.Collections;

/// <summary>
/// 心得：特性の属性(m_attribute)を持つスキルのダメージを係数(%)だけ増やす特性。
/// </summary>
public class TraitKokoroe : TraitBase
{
	public TraitKokoroe(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	// 増やすダメージ量
	public int checkReviseDamage(DamageInfo dmg, AbilityParam ability)
	{
		if (ability == null || !ability.m_aResist.Contains(m_param.m_attribute)) {
			return 0;
		}
		// Damage 80 with coefficient 25 adds 20; with no ability, or no matching attribute, it
		// adds 0.
		return AScomp.toInt(dmg.m_value * m_param.m_coefficient / 100f);
	}
}
