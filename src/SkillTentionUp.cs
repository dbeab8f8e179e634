/*
 * Raises a target's tension by the skill's damage parameter instead of dealing HP damage.
 * getHitCount rolls how many times it lands, and checkHit reports result 5 when the target's
 * tension is already at the cap. hit plays the mystify effect on the target, then adds the
 * tension. _simulationHit rates the skill for AI use by the strongest normal attack the boosted
 * target could make, scaled by how much tension room the target still has.
 */
using System.Collections;

public class SkillTentionUp : SkillBase
{
		/// <summary>
		/// Gap added to the hit frame for each hit after the first, built from 10 frames at the
		/// 15-frame rate.
		/// </summary>
		protected static readonly int _HIT_FRAME_INTERVAL = ASutil.Calc15FrameRateTo(10);
	public	SkillTentionUp(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public override bool  m_bClearTension()
	{
		return(false);
	}

	public override int  getHitFrame(int defFrame, int hitCount)
	{
		// The first hit (hitCount 0) keeps the default frame, and later hits are pushed back by
		// one interval.
		if (hitCount > 0)
		{
			return(defFrame + _HIT_FRAME_INTERVAL);
		}
		return(defFrame);
	}

	public override int  getHitCount(bool bCalc = true)
	{
		// With bCalc false the count from the last roll is returned unchanged, so callers can read
		// it without re-rolling.
		if (bCalc == false)
		{
			return(_hitCount);
		}
		_hitCount = m_skillParam.m_numAtkMin;
		int difCount = m_skillParam.m_numAtkMax - m_skillParam.m_numAtkMin;
		if (difCount > 0)
		{
			// Each extra hit past the minimum is rolled in turn, and the first failed roll stops
			// the loop. The chance halves, rounding up, after each success. For min 1 and max 4
			// the chances are 50%, then 25%, then 13%.
			int persent = 50;
			for (int i = 0; i < difCount; ++i)
			{
				if (ZnRandom.globalInstance().getRange16(0, 99) >= persent)
				{
					break;
				}
				++_hitCount;
				persent = AScomp.toInt((UnityEngine.Mathf.Ceil(persent / 2.0f)));
			}
		}
		return(_hitCount);
	}

	public override HitResultInfo  checkHit(BattleMonster target, bool bSimulation, bool bReflect, HitResultInfo info = null)
	{
		HitResultInfo ret = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
		ret.m_hitCheckResult = 0;
		// Result 5 marks a target whose tension cannot rise further. Any other target gets 0.
		if (target.m_tensionValue == Config.TENSION_UP_VAL_MAX)
		{
			ret.m_hitCheckResult = 5;
		}
		return(ret);
	}

	public override SkillHitResult  hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);

		// The tension is saved before adding so the code can tell whether addTension changed
		// anything.
		int prevTension = targetMons.m_tensionValue;
		PosScale ps = targetMons.m_mcMons.calcBottomPosScale(targetMons.m_mcMons.m_sprFrontNorm);
		EffectMystify eff = new EffectMystify(targetMons.m_mcMons.m_sprFrontNorm, ps.scale, targetMons.m_manager.m_battleParam.m_bgInfo.m_mystifyType);
		eff.setGlobalPos(targetMons.m_mcMons.m_orgGlobalPos, true);
		targetMons.m_effectManager.addEffect(eff);

		targetMons.addTension(_param.m_damage);

		// Praise is reset to 0 only when the tension actually moved.
		if (prevTension != targetMons.m_tensionValue)
		{
			ret.m_praise = 0;
		}

		return(ret);
	}

	protected override SkillSimulationHitInfo  _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();

		// A target already at max tension gets an empty result, which leaves every score at its
		// default.
		if (targetMons.m_tensionValue == Config.TENSION_UP_VAL_MAX)
		{
			return(ret);
		}

		DamageInfo maxDamage = null;
		ArrayList rival = new ArrayList();
		// This is the tension the target would reach if every possible hit landed, clamped to the
		// range 0..max.
		int testVal = ZnUtils.limit(targetMons.m_tensionValue + m_skillParam.m_numAtkMax * m_skillParam.m_damage, 0, Config.TENSION_UP_VAL_MAX);
		// If the target's AI has a chosen target, only that monster is tested. Otherwise every
		// alive monster in this skill user's rival division is tested.
		if (targetMons.m_aiProf.m_targetId != -1)
		{
			BattleMonster tg = _mons.m_manager.getMonster(targetMons.m_aiProf.m_targetId);
			if (tg != null)
			{
				rival.Add(tg);
			}
		}
		else
		{
			rival = _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision);
		}
		foreach (BattleMonster mons in rival)
		{
			if (mons.m_bTargettableAlive)
			{
				CalcDamageNormalAttack calc = new CalcDamageNormalAttack();
				calc.setSimulationParamNormalAttack(_mons, mons, 1.0f, testVal);
				DamageInfo dmg = calc.simulationDamage();
				// Ties keep the earlier monster, so only a strictly larger damage replaces it.
				if (maxDamage != null && maxDamage.m_value >= dmg.m_value)
				{
					continue;
				}
				maxDamage = dmg;
			}
		}

		if (maxDamage != null)
		{
			// The damage is scaled by the share of tension still free. With the target at a
			// quarter of max, the ratio is 0.75, so a best damage of 40 becomes ceil(30) = 30.
			float startTenRatio = 1.0f-AScomp.toFloat(targetMons.m_tensionValue)/AScomp.toFloat(Config.TENSION_UP_VAL_MAX);
			ret.damageHp = AScomp.toInt(UnityEngine.Mathf.Ceil(maxDamage.m_value * startTenRatio));
		}
		return(ret);
	}
}
