/// <summary>
/// ガード：特性の属性(m_attribute)を持つスキルから受けるダメージを係数(%)だけ減らす特性。
/// </summary>
public class TraitGuardDamage : TraitBase
{
	public TraitGuardDamage(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	// ダメージの増減(減らすので負)
	public int calcDamageDefence(DamageInfo dmg, AbilityParam ability)
	{
		// Without an ability, or without the attribute among its resists, nothing changes.
		if (ability == null || !ability.m_aResist.Contains(m_param.m_attribute)) {
			return 0;
		}
		// A matching attribute gives minus the coefficient's share; damage 200 with coefficient 25
		// yields -50.
		return -AScomp.toInt(dmg.m_value * m_param.m_coefficient / 100f);
	}
}
