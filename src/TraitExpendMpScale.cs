/*
 * Rescales the MP a skill costs through TraitBase's calcExpendMp hook; the trait's id chooses how
 * the rate is formed.
 */
using UnityEngine;

/// <summary>
/// MP 消費ダメージ：スキルの消費 MP を係数(%)で変える特性。
/// EXPEND_MP_ASC は 100% に係数を足し、EXPEND_MP_DEC は引き、EXPEND_MP_PAR は係数そのままの割合。
/// </summary>
public class TraitExpendMpScale : TraitBase
{
	public TraitExpendMpScale(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override int calcExpendMp(int expendMp, SkillBase skill)
	{
		float coef = m_param.m_coefficient;
		float rate;
		switch (m_id) {
		case (int)EFFECT_TRAIT.EXPEND_MP_ASC: rate = 100f + coef; break;
		case (int)EFFECT_TRAIT.EXPEND_MP_DEC: rate = 100f - coef; break;
		default: rate = coef; break;
		}
		// The result rounds up and never goes below zero. For example, cost 7 with EXPEND_MP_DEC
		// and coefficient 30 gives a rate of 70 and ceil(4.9) = 5.
		return Mathf.Max(0, Mathf.CeilToInt(expendMp * rate / 100f));
	}
}
