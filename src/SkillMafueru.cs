/*
 * Restores MP through the same flow SkillHealHp uses for HP. hit takes the base result, builds a
 * DamageInfo typed as MP heal, and applies it through addDamage. Praise is cleared only when the
 * target's MP actually changed.
 */
using UnityEngine;

//
//  MPを回復する
//
public class SkillMafueru : SkillBase
{
	public SkillMafueru(int skillId, BattleMonster mons) : base(skillId, mons)
	{}

	public override void release()
	{
		base.release ();
	}
	
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		// 味方相手は回復
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}
	
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, 
	                                  int numHit)
	{
		// ダメージ回復
		int old_mp = targetMons.m_mp;
		bool reflect = (refMonsId != -1);
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy,numHit, !reflect, false, false, false);
		
		// 技成功評価チェック(既に最大MPなら成功にならない)
		if (old_mp != targetMons.m_mp) {
			ret.m_praise = 0;
		}
		return ret;
	}
	
	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		
		ret.m_type = DamageInfo.TYPE_MP_HEAL;   // 「MP回復」
		return ret;
	}
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		if (isTargettable(targetMons)) {
			// Despite their hp names, these locals hold the target's current and max MP, and the
			// threshold uses the caster's MP caution rate.
			int target_hp = targetMons.m_mp;
			int target_hpMax = targetMons.m_mpMax;
			float thresholdHp = _mons.getMpCautionRate() * target_hpMax;
			int healHp = 0;

			if (target_hp <= thresholdHp) {
				DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);
				healHp = dmg.m_value;
				target_hp += healHp;
				if (target_hp > target_hpMax) {
					target_hp = target_hpMax;
				}
				if (target_hp > 0) {
					// Example: with mpMax 100, mp 10 and a rate of 0.25, the threshold is 25. A
					// heal of 30 gives 40, so healMp = 100*100/40 = 250. There is no stadium bonus
					// in this score.
					ret.healMp = ((target_hpMax * 100) / target_hp);
				}
			}
			// bZero also covers targets above the threshold, where no heal is computed.
			if (healHp == 0) {
				ret.bZero = true;
			}
		} else {
			ret.bZero = true;
		}
		return ((SkillSimulationHitInfo)ret);
	}
};
