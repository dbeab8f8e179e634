/*
 * Raises damage against targets of the trait's tribe by the coefficient's percentage of that
 * damage.
 */
using System.Collections;

/// <summary>
/// キラー：特性の種族(m_tribe)の相手への通常攻撃のダメージを係数(%)だけ増やす特性。
/// </summary>
public class TraitKiller : TraitBase
{
	public TraitKiller(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	// 増やすダメージ量
	public int checkReviseDamage(DamageInfo dmg, BattleMonster targetMons)
	{
		if (targetMons == null || targetMons.m_dispProfSpecies.m_tribe != m_param.m_tribe) {
			return 0;
		}
		// Damage 120 with coefficient 50 adds 60; a null target or another tribe adds 0.
		return AScomp.toInt(dmg.m_value * m_param.m_coefficient / 100f);
	}
}
