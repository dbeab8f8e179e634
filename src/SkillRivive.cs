/*
 * Revives the target. hit passes the computed DamageInfo to skillRevive and always clears praise,
 * without checking whether the revive changed anything. The simulation sets bRevive only for
 * targets whose m_bRevivable is set, and leaves every other field at its default.
 */
using UnityEngine;

// 対象を復活させる
public class SkillRivive : SkillBase
{
	public SkillRivive(int skillId, BattleMonster mons) : base(skillId, mons)
	{}

	public override void release()
	{
		base.release ();
	}

	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		// 味方相手は復活
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}

	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId,
	                                  int numHit)
	{
		targetMons.skillRevive(dmg);

		// 技成功評価
		ret.m_praise = 0;
		return ret;
	}

	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		if (targetMons.m_bRevivable) {
			ret.bRevive = true;
		}
		return ((SkillSimulationHitInfo)ret);
	}
};
