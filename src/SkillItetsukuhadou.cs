/*
 * Removes the target's listed conditions as the other condition-clearing skills do, and then calls
 * clearTension on the target on every hit, even when nothing was removed.
 */
using UnityEngine;
using System.Collections;

// 指定された状態を解除し、テンションを消す

public class SkillItetsukuhadou : SkillBase
{
	public SkillItetsukuhadou(int skillId, BattleMonster mons) : base (skillId, mons)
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
		targetMons.clearTension();
		
		return ret;
	}//hit
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		
		// The simulation counts listed conditions only when isGoodCondition returns true for the
		// target. Otherwise conditionValue stays 0 and bZero is set, so clearing tension alone
		// earns no score.
		if (targetMons.isGoodCondition())
		{
			System.Collections.ArrayList removeConditionList = m_skillParam.m_aConditionId.Clone() as System.Collections.ArrayList;
			foreach (int i in removeConditionList) {
				if (targetMons.isCondition(i)){
					ret.conditionValue += 10;
				}
			}
			
		}
		
		if (ret.conditionValue == 0) {
			ret.bZero = true;
		} else {
			// Example: two listed conditions present give 20, and the random addition then raises
			// that to at least 20.
			ret.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);
		}
		return ((SkillSimulationHitInfo)ret);
	}
	
};
