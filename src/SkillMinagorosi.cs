/*
 * A SkillDamageHp variant that always requests a critical for its damage calculation.
 */
using UnityEngine;
using System.Collections;

#region Skill
public class SkillMinagorosi : SkillDamageHp {
	public SkillMinagorosi(int skillId, BattleMonster mons) : base(skillId, mons)
	{}
	
	public override void release()
	{
		base.release ();
	}
	
	public override int getCriticalTypeForCalcDamage()
	{
		return (int)DamageInfo.AttackType.CRITICAL;
	}
	
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		// 自分以外に1~99ダメージ
		if (_mons.m_uniqId != targetMons.m_uniqId) {
			ret.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
		}
		return ((SkillSimulationHitInfo)ret);
	}
	
	public override bool isSkillStartByTarget(BattleMonster mons, int targetId)
	{
		if (!base.isSkillStartByTarget(mons, targetId)) {
			return false;
		}
		
		BattleMonster target = mons.m_manager.getMonster(targetId);
		// When the caster and the target are both in the player division, the skill cannot start
		// if no player monsters are alive.
		if (mons.m_bDivPlayer && target.m_bDivPlayer) {
			ArrayList targetList = mons.m_manager.getAliveMonsters((int)ConstParameter.DIVISION.PLAYER);
			if (targetList.Count == 0) {
				return false;
			}
		}
		
		return true;
	}//isSkillStartByTarget

	
};
#endregion
