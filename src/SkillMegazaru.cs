/*
 * A self-sacrificing support skill. exec kills the caster with the eMegante die type and returns
 * false. hit applies the computed value to each target, reviving it if revivable or healing it if
 * alive. _calcDamage marks living targets as heals, and _simulationHit reports revival and the raw
 * heal amount for AI scoring.
 */
using UnityEngine;

#region Skill
//--------------------------------------------
// 自身を犠牲に味方を復活・回復
//--------------------------------------------
public class SkillMegazaru : SkillBase
{
	public SkillMegazaru(int skillId, BattleMonster mons) : base (skillId, mons)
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
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}
	
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, 
	                                  int numHit)
	{
		// ダメージ回復
		if (targetMons.m_bRevivable) {
			targetMons.skillRevive(dmg);
		} else if (targetMons.m_bAlive) {
			// refMonsId is ignored here, so the argument that other heal skills pass as !reflect
			// is always true.
			targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, numHit, true, false, false, false);
		}
		return ret;
	}
	
	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		// Only living targets get the heal type. Revived targets keep the type from
		// base._calcDamage.
		if(targetMons.m_bAlive){
			ret.m_type = DamageInfo.TYPE_HP_HEAL;   // 「回復」
		}
		return ret;
	}
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{	
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);
		// bRevive follows the revivable flag alone, whatever the heal value.
		ret.bRevive = targetMons.m_bRevivable;
		// The raw value is used, not capped at missing HP, so a full-HP ally still scores nonzero.
		ret.healHp = dmg.m_value;
		ret.bZero = (ret.healHp == 0);
		return ((SkillSimulationHitInfo)ret);
	}
};
#endregion
