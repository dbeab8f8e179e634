/*************************************************************
 *       状態付与スキル
 */

public class SkillAddCondition : SkillBase {
	// コンストラクタ
	public SkillAddCondition(int skillId, BattleMonster mons) : base(skillId, mons) {
	}
	// Skillリリース
	override public void release() {
		base.release();
	}
	/**
	 *  ヒット
	 *  @param  targetMons  対象モンスター
	 *  @param  tension     テンション
	 *  @param  targetNum   複数対象時のターゲット番号
	 *  @param  refMonsId     反撃標的モンスタID
	 */
	override public SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		// The base hit still runs, but its result is replaced with a fixed SkillHitResult(0,
		// false) before the conditions are applied.
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		ret = new SkillHitResult(0, false);
		_hitCondition(targetMons);
		return ret;
	}
	/// <summary>
	/// Scores the conditions this skill would add to the target, so that their value as plus or
	/// minus can be compared.
	/// </summary>
	override protected SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1) {
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		System.Collections.ArrayList aSkill = targetMons.m_aSkill;

		// These flags record which hierarchy values (1 to 5) appear among the target's skills; the
		// skill-id switch below reads them.
		bool bPrevAtk = false;
		bool bPrevAtk2 = false;
		bool bPrevDiff = false;
		bool bPrevSpd = false;
		bool bPrevIntr = false;
		foreach(SkillBase sb in aSkill) {
			int hierarchy = sb.m_skillParam.m_hierarchy;
			switch(hierarchy) {
			case 1: bPrevAtk = true; break;
			case 2: bPrevAtk2 = true; break;
			case 5: bPrevDiff = true; break;
			case 3: bPrevSpd = true; break;
			case 4: bPrevIntr = true; break;
			}
		}
		System.Collections.ArrayList aCon = getConditionAry();
		// Each condition the target lacks adds 10 to conditionValue. It also adds priority*10 plus
		// a random getRange16(0, 9) term to the plus or minus total, so priority 3 gives 30 plus
		// that random term.
		foreach(int condId in aCon) {
			if(!targetMons.isCondition(condId)) {
				ret.conditionValue += 10;
				ConditionData condData = ConditionDataManager.getInstance().getConditionData(condId);
				int value = condData.m_priority*10 + ZnRandom.globalInstance().getRange16(0, 9);
				// Against a rival, condition type 1 counts as plus; otherwise type 0 does.
				if(_mons.isRival(targetMons)) {
					if(condData.m_conditionType == 1) {
						ret.conditionPlusValue += value;
					}else {
						ret.conditionMinusValue += value;
					}
				}else {
					if(condData.m_conditionType == 0) {
						ret.conditionPlusValue += value;
					}else {
						ret.conditionMinusValue += value;
					}
				}
			}
		}
		// Some skill ids zero conditionValue: 76 when the target's AI command is SKILL_STRONG or
		// FINAL_STRONG, and the others when the target has no skill with the matching hierarchy.
		// The plus and minus totals are kept.
		switch(_id) {
		case 76:
			if(targetMons.m_aiProf.m_aiCommand == (int)AIConst.ECommand.SKILL_STRONG
			   || targetMons.m_aiProf.m_aiCommand == (int)AIConst.ECommand.FINAL_STRONG)
				ret.conditionValue = 0;
			break;
		case 17:
			if(!bPrevAtk)  ret.conditionValue = 0;
			break;
		case 7:
			if(!bPrevAtk2) ret.conditionValue = 0;
			break;
		case 6:
			if(!bPrevDiff) ret.conditionValue = 0;
			break;
		case 8:
			if(!bPrevSpd) ret.conditionValue = 0;
			break;
		case 9:
			if(!bPrevIntr) ret.conditionValue = 0;
			break;
		}
		// A zero score sets bZero. Any other score, such as 20 from two new conditions, gets a
		// random getRange16(0, 9) term added.
		if(ret.conditionValue == 0) {
			ret.bZero = true;
		}else {
			ret.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);
		}
		return ret;
	}
}
