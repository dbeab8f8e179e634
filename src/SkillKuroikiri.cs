/*
 * On hit, removes the listed conditions the target has and then always adds eStopChant. The
 * simulation ignores the skill's own list. It counts the target's good conditions when the target
 * is a rival and its bad conditions otherwise, 10 for each, and adds a random 0 to 9 when any are
 * found.
 */
using UnityEngine;
using System.Collections;

#region Skill
//--------------------------------------------
// 妨害
//--------------------------------------------
public class SkillKuroikiri : SkillBase
{
	public SkillKuroikiri(int skillId, BattleMonster mons) : base (skillId, mons)
	{}

	public override void release()
	{
		base.release ();
	}

	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		base.hit (targetMons, tension, targetNum, refMonsId, numHit);
		SkillHitResult ret = new SkillHitResult(0, false);

		ArrayList removeList = new ArrayList();
		System.Collections.ArrayList removeConditionList = m_skillParam.m_aConditionId.Clone() as System.Collections.ArrayList;
		foreach (int i in removeConditionList) {
			if (targetMons.isCondition(i)){
				removeList.Add(i);
			}
		}
		if (0 < removeList.Count) {
			targetMons.removeConditionByArray(removeList);
		}
		// The condition is added after the removal, so it stays even if it also appears in the
		// skill's list.
		targetMons.addCondition((int)ConditionData.ConditionType.eStopChant);
		
		return ret;
	}//hit
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		// The empty list created here is replaced on either branch below.
		System.Collections.Generic.List<int> removeConditionList = new System.Collections.Generic.List<int>();
		if (_mons.isRival(targetMons)) {
			removeConditionList = ConditionDataManager.getInstance().getGoodConditionArray();
		} else {
			removeConditionList = ConditionDataManager.getInstance().getBadConditionArray();
		}
		foreach (int i in removeConditionList) {
			if (targetMons.isCondition (i)) {
				ret.conditionValue += 10;
			}
		}
		if (ret.conditionValue == 0) {
			ret.bZero = true;
		} else {
			ret.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);
		}
		return ((SkillSimulationHitInfo)ret);
	}
};
#endregion
