/*
 * Heals a target's HP. hit takes the base hit result, builds a DamageInfo whose type is switched
 * to HP heal, and applies it through the target's addDamage. Praise is cleared only when the
 * target's HP actually changed. The simulation scores a heal only for targettable targets whose HP
 * is at or below the caster's caution rate of their max HP.
 */
using UnityEngine;

//
//  HPを回復する
//
public class SkillHealHp : SkillBase
{
	public SkillHealHp(int skillId, BattleMonster mons) : base(skillId, mons)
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
		int old_hp = targetMons.m_hp;
		bool reflect = (refMonsId != -1);
		// reflect is true whenever refMonsId is not -1, and its negation is passed on as one of
		// addDamage's flags.
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy,numHit, !reflect, false, false, false);

		// 技成功評価チェック(既に最大HPなら成功にならない)
		if (old_hp != targetMons.m_hp) {
			ret.m_praise = 0;
		}
		return ret;
	}

	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		ret.m_type = DamageInfo.TYPE_HP_HEAL;   // 「回復」
		return ret;
	}

	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		if (isTargettable(targetMons)) {
			int target_hp = targetMons.m_hp;
			int target_hpMax = targetMons.m_hpMax;
			float thresholdHp = _mons.getHpCautionRate() * target_hpMax;
			int healHp = 0;
			int addRate = 100;
			// Example: with hpMax 200, hp 50 and a caution rate of 0.3, the threshold is 60, so
			// this target qualifies.
			if (target_hp <= thresholdHp) {
				DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);
				healHp = dmg.m_value;
				target_hp += healHp;
				if (target_hp > target_hpMax) {
					target_hp = target_hpMax;
				}
				// This guard keeps the division below from dividing by zero. Continuing the
				// example, a heal of 40 gives hp 90, so healHp = 200*100/90 = 222 by integer
				// division; the lower the HP after healing, the larger the score.
				if (target_hp > 0) {
					// In stadium mode, a same-division target whose m_bChant is set raises the
					// rate from 100 to 120.
					if (_mons.m_manager.m_aiManager.m_bStadiumMode && _mons.m_division == targetMons.m_division && targetMons.m_bChant) {
						addRate += 20;
					}
					ret.healHp = ((target_hpMax * addRate) / target_hp);
				}
			}
			// bZero is also set for targets above the threshold, because healHp stays 0 there.
			if (healHp == 0) {
				ret.bZero = true;
			}
		} else {
			ret.bZero = true;
		}
		return ((SkillSimulationHitInfo)ret);
	}

};
