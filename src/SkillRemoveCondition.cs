/*
 * Clears conditions from the target. checkHit reports eHit only when the target has at least one
 * of the skill's listed conditions, and eMiss for reflected uses or when none are present. hit
 * clears praise in that same case and then calls _removeCondition whether or not any were found.
 * The simulation adds 10 for each condition present and sorts a priority-based score into plus or
 * minus values.
 */
using UnityEngine;

/// <summary>
/// Skill remove condition.
/// 対象の状態を消す
/// </summary>
public class SkillRemoveCondition : SkillBase
{
	public SkillRemoveCondition(int skillId, BattleMonster mons) : base(skillId, mons)
	{}

	public override void release()
	{
		base.release ();
	}

	public override HitResultInfo checkHit(BattleMonster target, bool bSimulation, bool bReflect, HitResultInfo info=null)
	{
		HitResultInfo ret = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
		ret.m_hitCheckResult = (int)HitResultInfo.HIT_RESULT.eMiss;

		if (bReflect) {
			// 跳ね返し
			return ret;
		}

		foreach (int condId in _param.m_aConditionId) {
			if (target.isCondition(condId)) {
				// 状態異常になっているので成功
				ret.m_hitCheckResult = (int)HitResultInfo.HIT_RESULT.eHit;
				break;
			}
		}
		return ret;
	}

	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		foreach (int condId in _param.m_aConditionId) {
			if (targetMons.isCondition(condId)) {
				ConditionData condData = ConditionDataManager.getInstance().getConditionData(condId);
				// Example: a condition with priority 3 scores 30 plus a random 0 to 9.
				int conditionValue = condData.m_priority * 10 + ZnRandom.globalInstance().getRange16(0, 9);
				ret.conditionValue += 10;
				// Against a rival, removing a type 0 condition counts as plus and any other type
				// as minus. Against others, type 1 counts as plus and any other type as minus.
				if (_mons.isRival(targetMons)) {
					if (condData.m_conditionType == 0) {
						// 基本状態異常
						ret.conditionPlusValue += conditionValue;
					} else {
						ret.conditionMinusValue += conditionValue;
					}
				} else {
					// プレイヤーにはプラスの状態異常をイメージする
					if (condData.m_conditionType == 1) {
						ret.conditionPlusValue += conditionValue;
					} else {
						ret.conditionMinusValue += conditionValue;
					}
				}
			}
		}
		if (ret.conditionValue == 0) {
			ret.bZero = true;
		}
		return ((SkillSimulationHitInfo)ret);
	}

	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);

		// 対象の状態を消す
		foreach (int condId in _param.m_aConditionId) {
			if (targetMons.isCondition(condId)) {
				ret.m_praise = 0;
				break;
			}
		}
		_removeCondition(targetMons);
		return ret;
	}

};
