/*
 * Caps the damage a holder of this trait takes: calcMetalBodyDamage clamps the value to
 * _calcDamageRange(), doubled for metal-slash hits, and CalcNeedMpMetalBody raises any skill cost
 * below 1 to 1.
 */
using UnityEngine;

/// <summary>
/// メタルボディ：受けるダメージを特性のダメージ幅(m_damage～m_damageMax)までに抑える特性。
/// メタル斬りは幅の倍まで、必中攻撃は抑えられない。メタルボディ中のスキルは最低 1 MP 要る。
/// </summary>
public class TraitMetalBody : TraitBase
{
	public TraitMetalBody(int skillId, BattleMonster mons) : base(skillId, mons)
	{
		_classType = TRAIT_TYPE_METALBODY;
	}

	public static int CalcNeedMpMetalBody(int needMp)
	{
		return Mathf.Max(needMp, 1);
	}

	public override DamageInfo calcMetalBodyDamage(DamageInfo damageInfo, bool bMetalGiri, bool bKougekihicchu)
	{
		// Sure-hit attacks, and damage of zero or less, pass through unchanged.
		if (bKougekihicchu || damageInfo.m_value <= 0) {
			return damageInfo;
		}
		int limit = _calcDamageRange();
		if (bMetalGiri) {
			limit *= 2;
		}
		damageInfo.m_value = Mathf.Min(damageInfo.m_value, limit);
		return damageInfo;
	}
}
