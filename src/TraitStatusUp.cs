/*
 * Adjusts a monster's stats by one trait entry: each calcStatus override hands its stat and that
 * stat's ADD and MUL type pair to _calc, which applies m_param.m_coefficient only when the trait's
 * own type matches one of the pair. Integer stats are rounded up with Mathf.CeilToInt, while
 * critical and dodge stay float. checkTraitType accepts any type in the inclusive ConstDefine
 * range from HP_ADD to DDG_MUL.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 能力増減：HP/MP/攻撃/守備/素早さ/賢さ/会心/回避を増やす特性。種別(ConstDefine の
/// TRAIT_TYPE_STATUS_UP_*)の ADD は係数を足し、MUL は係数(%)を掛けて足す。
/// </summary>
public class TraitStatusUp : TraitBase
{
	public TraitStatusUp(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public static bool checkTraitType(int traitType)
	{
		return traitType >= ConstDefine.TRAIT_TYPE_STATUS_UP_HP_ADD && traitType <= ConstDefine.TRAIT_TYPE_STATUS_UP_DDG_MUL;
	}

	protected float _calc(float value, int addType, int mulType)
	{
		int type = m_param.m_traitType;
		if (type == addType) return value + m_param.m_coefficient;
		// MUL adds a percentage of the stat: value 200 with coefficient 15 gives 200 + 30 = 230.
		if (type == mulType) return value + value * m_param.m_coefficient / 100f;
		return value;
	}

	/// <summary>
	/// Rounding up keeps fractional gains: hp 101 with a 10 percent MUL gives 111.1, returned as
	/// 112.
	/// </summary>
	public override int calcStatusHp(int hp, ArrayList a) { return Mathf.CeilToInt(_calc(hp, ConstDefine.TRAIT_TYPE_STATUS_UP_HP_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_HP_MUL)); }
	public override int calcStatusMp(int mp, ArrayList a) { return Mathf.CeilToInt(_calc(mp, ConstDefine.TRAIT_TYPE_STATUS_UP_MP_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_MP_MUL)); }
	public override int calcStatusAtk(int atk, ArrayList a) { return Mathf.CeilToInt(_calc(atk, ConstDefine.TRAIT_TYPE_STATUS_UP_ATK_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_ATK_MUL)); }
	public override int calcStatusDef(int def, ArrayList a) { return Mathf.CeilToInt(_calc(def, ConstDefine.TRAIT_TYPE_STATUS_UP_DEF_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_DEF_MUL)); }
	public override int calcStatusAgl(int agl, ArrayList a) { return Mathf.CeilToInt(_calc(agl, ConstDefine.TRAIT_TYPE_STATUS_UP_AGL_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_AGL_MUL)); }
	public override int calcStatusInt(int inte, ArrayList a) { return Mathf.CeilToInt(_calc(inte, ConstDefine.TRAIT_TYPE_STATUS_UP_INT_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_INT_MUL)); }
	public override float calcStatusCrt(float crt, ArrayList a) { return _calc(crt, ConstDefine.TRAIT_TYPE_STATUS_UP_CRI_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_CRI_MUL); }
	public override float calcStatusDdg(float ddg, ArrayList a) { return _calc(ddg, ConstDefine.TRAIT_TYPE_STATUS_UP_DDG_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_DDG_MUL); }
}
