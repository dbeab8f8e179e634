/*
 * A SkillDamageHp variant whose damage calculation is critical on a 50 percent lot and
 * non-critical otherwise.
 */
using UnityEngine;

#region Skill
public class SkillMajingiri : SkillDamageHp {
	public SkillMajingiri(int skillId, BattleMonster mons) : base(skillId, mons)
	{}
	
	public override void release()
	{
		base.release ();
	}

	public override int getCriticalTypeForCalcDamage()
	{
		bool result = LotUtil.lotIntPercentage(50);
		return result ? (int)DamageInfo.AttackType.CRITICAL : (int)DamageInfo.AttackType.NOT_CRITICAL;
	}
};
#endregion
