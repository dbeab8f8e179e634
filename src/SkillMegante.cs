/*
 * A self-sacrificing attack. exec kills the caster with the eMegante die type and returns false.
 * hit computes damage through the overridden _calcDamage and applies it in _hitCore, which also
 * names the reflecting monster when refMonsId is not -1. _simulationHit scores the same damage for
 * AI planning, scaled by combo, treating absorbing targets as healed.
 */
using UnityEngine;

#region Skill
//--------------------------------------------
// 攻撃＋反射
//--------------------------------------------
public class SkillMegante : SkillBase
{
	public SkillMegante(int skillId, BattleMonster mons) : base (skillId, mons)
	{}
	
	public override void release()
	{
		base.release ();
	}
	
	public override bool exec()
	{
		// 死ぬ
		_mons.dieInAction((int)DieData.DIE_TYPE.eMegante, false, false);
		return false;	// 死亡時はここから先は遷移しない
	}//exec
	
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		// 相手に直接ダメージ(相手が死んでいてもダメージは受ける)
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}
	
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId,
	                                  int numHit)
	{
		// ダメージ
		bool reflect = (refMonsId != -1);
		// When reflected, the message uses the nickname of the monster whose id is refMonsId,
		// looked up through the caster's manager.
		if (reflect) {
			// 反射：モンスター名を登録する必要がある
			// monsIdのモンスターの名前を設定する
			targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmg);
		}
		// The argument in the !reflect position is true only for unreflected hits.
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, numHit, !reflect, false, false, false);
		return ret;
	}
	
	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		// The kill type on the target's damage is reset to eNormal, while the caster itself dies
		// with eMegante.
		ret.m_killType = (int)DieData.DIE_TYPE.eNormal;
		// The area-of-effect flag follows whether the skill is bound to plural targets.
		ret.m_bAreaOfEffect = isBoundTargetPlural();
		return ret;
	}

	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);
		//copmboに応じて与えるダメージを上げるために今回だけダメージを掛ける
		dmg.m_value = (dmg.m_value * combo);
		if (dmg.m_type == DamageInfo.TYPE_RESIST_ABSORB) {
			// ＨＰをドレイン
			ret.healHp = Mathf.Min(dmg.m_value, targetMons.m_hpMax-targetMons.m_hp);
			ret.bAbsorb = true;
		} else {
			// ＨＰ攻撃
			ret.damageHp = dmg.m_value;
			// 撃破できるか
			if(dmg.m_value >= targetMons.m_hp){
				ret.bKill = true; 
			}else{
				ret.bKill = false;
			}
			// ダメージ無しか
			ret.bZero = (ret.damageHp == 0);
		}
		return ((SkillSimulationHitInfo)ret);
	}
};
#endregion
