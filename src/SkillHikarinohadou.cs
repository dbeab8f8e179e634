/*
 * Removes from the target each condition in the skill's list that it currently has, and returns a
 * new result built from 0 and false in place of the base result. The simulation scores 10 for each
 * listed condition the target has. When any are found it adds a random 0 to 9; otherwise it marks
 * bZero.
 */
using UnityEngine;
using System.Collections;

// 指定された状態を解除する

public class SkillHikarinohadou : SkillBase
{
	public SkillHikarinohadou(int skillId, BattleMonster mons) : base (skillId, mons)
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
		// The list is cloned before it is iterated. Only the conditions the target has are
		// collected, and removeConditionByArray is called only when at least one was found.
		System.Collections.ArrayList removeConditionList = m_skillParam.m_aConditionId.Clone() as System.Collections.ArrayList;
		foreach (int i in removeConditionList) {
			if (targetMons.isCondition(i)){
				removeList.Add(i);
			}
		}
		if (0 < removeList.Count) {
			targetMons.removeConditionByArray(removeList);
		}
		
		return ret;
	}//hit
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		
		System.Collections.ArrayList removeConditionList = m_skillParam.m_aConditionId.Clone() as System.Collections.ArrayList;
		foreach (int i in removeConditionList) {
			if (targetMons.isCondition(i)){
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
