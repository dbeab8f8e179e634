/*
 * Implements a skill that takes MP from its user and applies a damage record of the same amount to
 * another monster, which the AI simulation scores as MP that target regains, together with the
 * records the battle AI uses to rank skills. calcExpendMp must run before hit: it stores the
 * amount in _expendMp, which _calcDamage copies into the self-damage and _hitCore reuses for the
 * target. _simulationHit fills one SkillSimulationHitInfo per target. SkillSimulationInfo holds
 * totals, which calcRatio scales by the parent skill's needed MP and which compare or compareMulti
 * rank against another candidate.
 */
using UnityEngine;

public class SkillHitResult
{
	/// <summary>
	/// m_praise starts at -1 (no praise) and is raised to this value by _hitCore when any MP
	/// actually moves.
	/// </summary>
	public const int					HIT_NORMAL			= 0;	// 普通に当たった (褒め言葉なし)
	public int							m_praise			= -1;
	public bool							m_bReflectAdd		= false;
	public	SkillHitResult(int praise = -1, bool bReflectAdd = false)
	{
		m_praise = praise;
		m_bReflectAdd = bReflectAdd;
	}
}

public class SkillMahoyaru : global::SkillBase {
	/// <summary>
	/// Amount moved per use; it stays 0 from construction until calcExpendMp runs.
	/// </summary>
	private	int							_expendMp			= 0;

	public SkillMahoyaru(int skillId, global::BattleMonster mons) : base(skillId, mons)
	{
		_expendMp = 0;
	}

	public override void release()
	{
		base.release();
	}

	public override int calcNeedMp()
	{
		// The AI ratios in calcRatio divide by this table value, not by the amount computed for
		// _expendMp.
		return m_skillParam.m_needMp; // 消費量が合う方向で
	}

	/// <summary>
	/// Returns 0, so the skill reports no cost of its own; the real MP taken is charged through the
	/// self-damage built in _calcDamage from the _expendMp set here.
	/// </summary>
	public override int calcExpendMp()
	{
		_expendMp = _calcExpendMp();
		return 0; // 消費量が合う方向で
	}

	public override SkillHitResult hit(global::BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);

		// 実ダメージ算出
		global::DamageInfo	dmg		= _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}

	/// <summary>
	/// Charges the caster first and then builds a fresh record for the target with the same value,
	/// so both sides move the same amount even when it is 0; numHit is passed only to the target's
	/// damage.
	/// </summary>
	protected SkillHitResult _hitCore(SkillHitResult ret, global::DamageInfo dmg, global::BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		// 自分は自傷MPダメージ
		_mons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, 1, false, false, false, false);
		if(dmg.m_value > 0)
		{
			ret.m_praise = 0;
		}

		// Type 3 differs from the self-damage's type 2, and the source and target ids are set
		// explicitly because this record is not built by _calcDamage.
		global::DamageInfo	targetDmg			= new global::DamageInfo(_mons.m_uniqId, targetMons.m_uniqId, 3, dmg.m_value, 1);
		targetDmg.m_useSkillId					= _id;
		targetMons.addDamage(_mons, targetDmg, tension, false, false, _param.m_hierarchy, numHit, true, false, false, false);

		return ret;
	}

	protected override global::DamageInfo	_calcDamage(global::BattleMonster mons, global::BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		// Passes mons as both caster and target, so the base calculation is made against the user
		// itself; the target argument is ignored.
		global::DamageInfo	ret				= base._calcDamage(mons, mons, tension, reflectId, bSimulation);
		ret.m_type							= 2;	// MP(吸収判定なし)
		ret.m_value							= _expendMp;	// initialized in calcExpendMp() 
		return ret;
	}

	public override bool isTargettable(BattleMonster targetMons)
	{
		// The skill can never pick its own user, matching the bZero result for self in
		// _simulationHit.
		if(targetMons.m_uniqId == _mons.m_uniqId){ return false; }
		return base.isTargettable(targetMons);
	}

	protected override SkillSimulationHitInfo _simulationHit(global::BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo	ret			= new global::SkillSimulationHitInfo();

		// Integer percent of the target's MP, e.g. 30 of 80 gives 37; an m_mpMax of 0 counts as
		// above every rate, so such a target is skipped.
		int								mpRate	= (targetMons.m_mpMax > 0) ? targetMons.m_mp * 100 / targetMons.m_mpMax : int.MaxValue;
		// A self-target or a target above the upper MP rate yields bZero and no heal value; below
		// the lower rate the target also gets prioValue 1, which wins over prio 0 in compare.
		if(_mons.m_uniqId == targetMons.m_uniqId)
		{
			ret.bZero				= true;
			return ret;
		}
		else if(mpRate > AIConfigData.AI_MAHOYARU_TARGET_MP2_RATE)
		{
			ret.bZero				= true;
			return ret;
		}
		else if(mpRate < AIConfigData.AI_MAHOYARU_TARGET_MP_RATE)
		{
			ret.prioValue			= 1;	// 低MPなら発動
		}

		// ターゲットの回復値
		int								mpCur	= targetMons.m_mp;
		int								mpMax	= targetMons.m_mpMax;
		// Recomputed here rather than read from _expendMp, so simulation does not depend on
		// calcExpendMp having run.
		int								healMp	= _calcExpendMp();
		mpCur							= Mathf.Min(mpCur + healMp, mpMax);
		if(targetMons.m_mp < mpMax)
		{
			// Percent of max over the post-heal MP, so emptier targets score higher: max 80, MP
			// 30, heal 23 gives 53 and 8000 / 53 = 150. A target already at full MP keeps healMp
			// 0.
			if(mpCur > 0){ ret.healMp	= (mpMax * 100) / mpCur; }
		}

		return ret;
	}

	private int _calcExpendMp()
	{
		// Rounds half of m_status.m_mp up, for example 45 gives 22.5 and then 23; it reads the
		// status value, not the current m_mp.
		return AScomp.toInt(Mathf.Ceil(_mons.m_status.m_mp / 2.0f)); // 消費量が合う方向で
	}
}



public class SkillSimulationHitInfo
{
	public int							damageHp			= 0;
	public int							damageMp			= 0;
	public int							healHp				= 0;
	public int							healMp				= 0;
	public int							conditionValue		= 0;
	public int							prioValue			= 0;
	public int							conditionPlusValue	= 0;
	public int							conditionMinusValue	= 0;
	public bool							bKill				= false;
	public bool							bRevive				= false;
	/// <summary>
	/// Set by _simulationHit for targets the skill should not be scored on.
	/// </summary>
	public bool							bZero				= false;
	public bool							bAbsorb				= false;
	public bool							bReflectAdd			= false;

	public	SkillSimulationHitInfo()
	{
		damageHp			= 0;
		damageMp			= 0;
		healHp				= 0;
		healMp				= 0;
		conditionValue		= 0;
		conditionPlusValue	= 0;
		conditionMinusValue	= 0;
		prioValue			= 0;
		bKill				= false;
		bRevive				= false;
		bZero				= false;
		bAbsorb				= false;
		bReflectAdd			= false;
	}
}



/// <summary>
/// Aggregate AI score for one skill choice; parent must be set before calcRatio or compare does
/// anything.
/// </summary>
public class SkillSimulationInfo
{
	public int							prioValue			= 0;
	public int							hitNum				= 0;
	public int							killNum				= 0;
	public int							reviveNum			= 0;
	public int							skyTargetNum		= 0;
	public int							totalDamageHp		= 0;
	public float						ratioDamageHp		= 0.0f;
	public int							totalDamageMp		= 0;
	public int							totalHealHp			= 0;
	public int							totalHealMp			= 0;
	public int							totalHealHpMp		= 0;
	public float						ratioHealHpMp		= 0.0f;
	public int							totalHp				= 0;
	public int							conditionValue		= 0;
	public int							conditionPlusValue	= 0;
	public int							conditionMinusValue	= 0;
	public float						ratioHitNum			= 0.0f;
	public int							reflectNum			= 0;
	public int							refDamageHp			= 0;
	public int							refConditionNum		= 0;
	public int							absorbNum			= 0;
	public int							absorbHealHp		= 0;
	public int							targetId			= 0;
	public bool							bSingle				= false;
	public	SkillBase					parent				= null;

	public	SkillSimulationInfo()
	{
		prioValue			= 0;
		hitNum				= 0;
		killNum				= 0;
		reviveNum			= 0;
		skyTargetNum		= 0;
		totalDamageHp		= 0;
		totalDamageMp		= 0;
		totalHealHp			= 0;
		totalHealMp			= 0;
		totalHealHpMp		= 0;
		reflectNum			= 0;
		refDamageHp			= 0;
		refConditionNum		= 0;
		absorbNum			= 0;
		absorbHealHp		= 0;
		totalHp				= 0;
		conditionValue		= 0;
		conditionPlusValue	= 0;
		conditionMinusValue	= 0;
		ratioDamageHp		= 0.0f;
		ratioHitNum			= 0.0f;
		ratioHealHpMp		= 0.0f;
		targetId			= 0;
		parent				= null;
		bSingle				= false;
	}

	/// <summary>
	/// Turns totals into per-MP ratios, for example hitNum 3 with needMp 12 gives 0.25. With no
	/// parent or a needed MP below 1 it returns early, leaving every ratio and totalHealHpMp
	/// untouched, and compare's heal case reads totalHealHpMp.
	/// </summary>
	public void	calcRatio()
	{
		if(parent == null){ return; }

		float				mp			= (float)parent.calcNeedMp();
		if(mp < 1.0f){ return; }

		if(hitNum != 0)
		{
			ratioHitNum		= (float)hitNum / mp;
		}

		if(totalDamageHp != 0)
		{
			ratioDamageHp	= (float)totalDamageHp / mp;
		}

		totalHealHpMp		= totalHealHp + totalHealMp;
		if(totalHealHpMp != 0)
		{
			ratioHealHpMp	= (float)totalHealHpMp / mp;
		}
	}

	/// <summary>
	/// Returns true when info beats this one. A higher prioValue in info always wins, and this
	/// one's positive prio beats any lower one. Only on equal prio, or when this prio is 0, is the
	/// tie broken by this parent's category; unlisted categories give false.
	/// </summary>
	public bool	compare(SkillSimulationInfo info)
	{
		if(parent == null){ return false; }

		if(info.prioValue > prioValue) { return true; }
		if(prioValue > 0 && info.prioValue < prioValue){ return false; }

		switch(parent.m_skillParam.m_category)
		{
			case 0:	// 攻撃魔法(DamageScreenまたはDamageOne)
				{
					if(info.killNum > killNum){ return true; }
					if(info.killNum == killNum)
					{
						// 複数ターゲットは反射/吸収の判定しない
						if(info.bSingle || (info.reflectNum <= 0 && info.absorbNum <= 0))
						{
							if(info.skyTargetNum > skyTargetNum){ return true; }
							if(info.skyTargetNum == skyTargetNum)
							{
								if(info.totalDamageHp > totalDamageHp){ return true; }
								// Checked before HP equality, so a candidate with less HP damage
								// but more MP damage still wins.
								if(info.totalDamageMp > totalDamageMp){ return true; }
								if(info.totalDamageHp == totalDamageHp)
								{
									if(info.ratioDamageHp > ratioDamageHp){ return true; }
									if(info.ratioDamageHp == ratioDamageHp && info.totalHp < totalHp){ return true; }
								}
							}
						}
					}
				}
				break;

			case 2:	// 回復魔法(Heal)
				{
					if(info.hitNum > hitNum){ return true; }
					if(info.hitNum == hitNum)
					{
						if(info.totalHealHpMp > totalHealHpMp){ return true; }
						if(info.totalHealHpMp == totalHealHpMp)
						{
							if(info.ratioHealHpMp > ratioHealHpMp){ return true; }
						}
					}
				}
				break;

			case 5:	// 特殊(状態変化系)
				{
					if(info.conditionValue > conditionValue){ return true; }
					if(info.conditionValue == conditionValue)
					{
						if(info.hitNum > hitNum){ return true; }
						if(info.hitNum == hitNum)
						{
							if(info.ratioHitNum > ratioHitNum){ return true; }
						}
					}
				}
				break;

			case 1:	// 補助(状態変化付与系)
				{
					// 複数ターゲットは反射/吸収の判定しない
					if(info.bSingle || (info.reflectNum <= 0 && info.absorbNum <= 0))
					{
						if(info.conditionValue > conditionValue){ return true; }
						if(info.conditionValue == conditionValue)
						{
							if(info.hitNum > hitNum){ return true; }
							if(info.hitNum == hitNum)
							{
								if(info.ratioHitNum > ratioHitNum){ return true; }
							}
						}
					}
				}
				break;

			case 3:	// 復活魔法
				{
					// Any parent with m_id 67 makes every comparison in this category return true,
					// whatever the counts.
					if(parent.m_skillParam.m_id == 67){ return true; }
					if(info.reviveNum > reviveNum){ return true; }
				}
				break;

			case 4:	// 弱体魔法
				{
					if(info.hitNum > hitNum){ return true; }
					if(info.hitNum == hitNum)
					{
						if(info.ratioHitNum > ratioHitNum){ return true; }
					}
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// Unlike compare, this switches on info.parent's category, and info.parent is dereferenced
	/// unchecked, so it must be set. this.parent may be null and is consulted only in case 3.
	/// </summary>
	public bool	compareMulti(SkillSimulationInfo info)
	{
		if(info.prioValue > prioValue) { return true; }
		if(prioValue > 0 && info.prioValue < prioValue){ return false; }

		switch(info.parent.m_skillParam.m_category)
		{
			case 0:	// 攻撃魔法(DamageScreenまたはDamageOne)
				{
					if(info.killNum > killNum){ return true; }
					if(info.killNum == killNum)
					{
						// 複数ターゲットは反射/吸収の判定しない
						if(info.bSingle || (info.reflectNum <= 0 && info.absorbNum <= 0))
						{
							if(info.skyTargetNum > skyTargetNum){ return true; }
							if(info.skyTargetNum == skyTargetNum)
							{
								if(info.totalDamageHp > totalDamageHp){ return true; }
								if(info.totalDamageMp > totalDamageMp){ return true; }
								if(info.totalDamageHp == totalDamageHp)
								{
									if(info.ratioDamageHp > ratioDamageHp){ return true; }
									if(info.ratioDamageHp == ratioDamageHp && info.totalHp < totalHp){ return true; }
								}
							}
						}
					}
				}
				break;

			case 2:	// 回復魔法(Heal)
				{
					// Heal candidates are ranked only by ratio here, so calcRatio must have run on
					// both records.
					if(info.ratioHealHpMp > ratioHealHpMp){ return true; }
				}
				break;

			case 4:	// 弱体魔法
			case 5:	// 特殊(状態変化系)
				{
					// A positive conditionPlusValue in info decides alone: larger wins, otherwise
					// false, skipping every later test. Without it, a smaller conditionMinusValue
					// wins before conditionValue and hit counts are compared.
					if(info.conditionPlusValue > 0)
					{
						if(info.conditionPlusValue > conditionPlusValue){ return true; }
						return false;
					}
					if(info.conditionMinusValue < conditionMinusValue){ return true; }
					if(info.conditionValue > conditionValue){ return true; }
					if(info.conditionValue == conditionValue)
					{
						if(info.hitNum > hitNum){ return true; }
						if(info.hitNum == hitNum)
						{
							if(info.ratioHitNum > ratioHitNum){ return true; }
						}
					}
				}
				break;

			case 1:	// 補助(状態変化付与系)
				{
					if(info.conditionPlusValue > 0)
					{
						if(info.conditionPlusValue > conditionPlusValue){ return true; }
						return false;
					}
					if(info.conditionMinusValue < conditionMinusValue){ return true; }
					if(info.conditionValue > conditionValue){ return true; }
					if(info.conditionValue == conditionValue)
					{
						if(info.hitNum > hitNum){ return true; }
						if(info.hitNum == hitNum)
						{
							if(info.ratioHitNum > ratioHitNum){ return true; }
						}
					}
				}
				break;

			case 3:	// 復活魔法
				{
					if(parent != null)
					{
						if(parent.m_skillParam.m_id == 67){ return true; }
					}
					if(info.reviveNum > reviveNum){ return true; }
				}
				break;
		}

		return false;
	}
}
