/*
 * A slashing attack skill that deals calculated damage and may attach the skill's conditions. In
 * hit, the target's HP is saved, the damage is applied, and the praise type is chosen from the HP
 * actually lost. A non -1 refMonsId marks the attack as reflected. _simulationHit predicts the
 * damage times the combo count. It adds 1 to the score for skill ids 108 to 116 when the target is
 * metal or of the matching tribe, so the AI prefers those targets.
 */
using UnityEngine;

public class SkillZangeki : SkillBase
{
	public	SkillZangeki(int skillId, BattleMonster mons) : base(skillId, mons){
	}

	public override void  release()
	{
		base.release();
	}

	public override SkillHitResult  hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);

		// HP before the hit is needed later to judge the praise type from the actual loss.
		int tgtOrgHp = targetMons.m_hp;

		bool bReflect = refMonsId != -1 ? true : false;

		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);

		// Conditions and the reflect message are handled only when some damage gets through.
		if (dmg.m_value > 0)
		{
			if (_param.m_aConditionId.Count > 0)
			{
				// A check result of 0 attaches the skill's conditions to this damage. A result of
				// 2 marks them as reflected back.
				int successRet = _checkSuccessCondition(targetMons, bReflect);
				if (successRet == 0)
				{
					dmg.addConditionArray(getConditionAry());
				}else if (successRet == 2)
				{
					ret.m_bReflectAdd = true;
				}
			}
			if (bReflect)
			{
				targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmg);
			}
		}
		dmg.m_bAreaOfEffect = isBoundTargetPlural();
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, numHit, !bReflect, false, true);
		// A dead target cannot take a reflected condition, so the flag is cleared.
		if (targetMons.m_profMons.m_bDead)
		{
			ret.m_bReflectAdd = false;
		}
		ret.m_praise = _decidePraiseTypeInHpDamage(targetMons, dmg, tgtOrgHp);

		return(ret);
	}

	protected override SkillSimulationHitInfo  _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		bool bReflect = refMonsId != -1 ? true : false;
		DamageInfo d = _calcDamage(_mons, targetMons, tension, refMonsId, true);
		// The damage for one hit is multiplied by the combo count to predict the total.
		d.m_value *= combo;
		if (d.m_value > 0)
		{
			if(_param.m_aConditionId.Count > 0)
			{
				int successRet = _checkSuccessCondition(targetMons, bReflect);
				if (successRet == 2)
				{
					ret.bReflectAdd = true;
				}
			}
		}
		// A hit predicted to kill also cancels the reflected-condition prediction.
		if (d.m_value >= targetMons.m_hp)
		{
			ret.bReflectAdd = false;
		}

		int tribe = -1;
		bool decideTribe = false;
		switch(m_skillParam.m_id){
		case 108:
			bool isMetalTribe = MonsterCommon.checkMetal(targetMons.m_dispProfMons);
			if(isMetalTribe){
				// Metal targets are checked only through id 108. For example, 30 damage becomes
				// 31, and prioValue records the value.
				d.m_value += 1;
				ret.prioValue = d.m_value;
			}
			break;
		case 109:
			tribe = (int)MonsterCommon.Tribe.DRAGON;
			break;
		case 110:
			tribe = (int)MonsterCommon.Tribe.BIRD;
			break;
		case 111:
			tribe = (int)MonsterCommon.Tribe.BEAST;
			break;
		case 112:
			tribe = (int)MonsterCommon.Tribe.NATURE;
			break;
		case 113:
			tribe = (int)MonsterCommon.Tribe.AMORPHA;
			break;
		case 114:
			tribe = (int)MonsterCommon.Tribe.UNDEAD;
			break;
		case 115:
			tribe = (int)MonsterCommon.Tribe.SPIRIT;
			break;
		case 116:
			tribe = (int)MonsterCommon.Tribe.DEMON;
			break;
		// metalはこのswitch文で出来ないので==108でやって下さい
		default:
			break;
		}
		// Metal targets never count as a tribe match here, even when their species tribe is the
		// same.
		if(tribe != -1 && !MonsterCommon.checkMetal(targetMons.m_dispProfMons))
		{
			decideTribe = targetMons.m_dispProfSpecies.m_tribe == tribe;
		}
		if(decideTribe){
			d.m_value += 1;
			ret.prioValue = d.m_value;
		}

		// For an absorb-type hit the predicted heal is capped at the HP missing. For example, with
		// hpMax 100, hp 90 and value 30, the heal is 10. The hit counts as zero damage.
		if(d.m_type == (int)Const.DamageType.ABSORB)
		{
			ret.healHp = Mathf.Min(d.m_value, targetMons.m_hpMax - targetMons.m_hp);
			ret.bAbsorb = true;
			ret.bZero = true;
		}
		else
		{
			ret.damageHp = d.m_value;
			// The kill check runs after any tribe +1, so a bonus can turn a near-kill into a
			// predicted kill.
			ret.bKill = d.m_value >= targetMons.m_hp;
			ret.bZero = (ret.damageHp == 0);
		}
		return(ret);
	}
}
