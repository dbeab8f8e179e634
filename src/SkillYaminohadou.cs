/*
 * Adds one status condition to the target, picked by _selectWeakCondition, and scores the skill
 * for simulation by how many of its conditions the target still lacks.
 */
using System.Collections;

public class SkillYaminohadou : SkillBase
{
	public	SkillYaminohadou(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public override SkillHitResult  hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		// The base result is discarded, and a fresh zero result is returned.
		base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		SkillHitResult ret = new SkillHitResult(0, false);
		DebugUtil.assert(_param.m_aConditionId.Count > 0, "SkillBase.as:521");
		targetMons.addConditionFromMonster(_mons, new ArrayList(){_selectWeakCondition(targetMons)});
		return(ret);
	}

	protected override SkillSimulationHitInfo  _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		ArrayList ary = getConditionAry();
		// Each listed condition the target does not already have adds 10. With two missing, the
		// score is 20 plus a random 0..9.
		foreach (int t in ary) 
		{
			if (targetMons.isCondition(t) == false)
			{
				ret.conditionValue += 10;
			}
		}
		// When no condition would be new, the hit is flagged as useless, and no random bonus is
		// added.
		if (ret.conditionValue == 0)
		{
			ret.bZero = true;
		}
		else
		{
			ret.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);
		}
		return(ret);
	}

	private int _selectWeakCondition(BattleMonster targetMons)
	{
		DebugUtil.assert(false, "やみのはどうは未対応");
		return(0);
	}
}
