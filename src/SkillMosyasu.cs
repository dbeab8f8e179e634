/*
 * Changes the caster into the target. checkHit returns eShift for reflected uses, and also turns a
 * base eHit into eShift when the target's checkSkillValid returns true for this skill id. hit
 * replaces the base result with one built from -1 and false after calling changeMc with the
 * target's profile, but only when the target is targettable. In multiplayer, multiDecide looks up
 * the target by the id stored under PARAM_TARGET_ID and orders the change, passing null when no
 * monster is found.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Skill mosyasu.
/// もしゃす
/// HP攻撃系だが、状態変化スキルと同等の振る舞い
/// </summary>
public class SkillMosyasu : SkillBase
{
	public const int ID = (int)EFFECT_SKILL.STRENGTHEN_ABSORB_MP;	// AbilityFactory が SkillMosyasu を作るスキルID
	public static string PARAM_TARGET_ID = "targetId";

	public SkillMosyasu(int skillId, BattleMonster mons) : base(skillId, mons)
	{}

	public override void release()
	{
		base.release ();
	}

	public override HitResultInfo checkHit(BattleMonster target, bool bSimulation, bool bReflect, HitResultInfo info=null)
	{
		HitResultInfo ret = null;
		if (bReflect) {
			// 跳ね返し
			ret = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
			ret.m_hitCheckResult = (int)HitResultInfo.HIT_RESULT.eShift;
			return ret;
		}

		ret = base.checkHit(target, bSimulation, bReflect, info);
		if (ret.m_hitCheckResult == (int)HitResultInfo.HIT_RESULT.eHit) {
			if (target.checkSkillValid(m_skillParam.m_id)) {
				// 無効
				ret.m_hitCheckResult = (int)HitResultInfo.HIT_RESULT.eShift;
			}
		}
		return ret;
	}

	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		if (isTargettable(targetMons)) {
			// 有効
			ret = _hitCore(targetMons);
		}
		return ret;
	}

	//
	// かわる
	//
	protected SkillHitResult _hitCore(BattleMonster targetMons)
	{
		_mons.changeMc(targetMons.m_profMons, true);
		return (new SkillHitResult(-1, false));
	}

	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		// 1～99ダメージ
		if (_mons.m_uniqId != targetMons.m_uniqId) {
			ret.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
			// The simulation scores it like 1 to 99 damage against anyone but the caster, with
			// bKill cleared.
			ret.bKill = false;
		}
		return ((SkillSimulationHitInfo)ret);
	}

	public override void multiDecide(System.Collections.Hashtable param)
	{
		BattleMonster target = _mons.m_manager.getMonster(AScomp.toInt(param[PARAM_TARGET_ID]));
		ProfileMonster profMons = (target != null) ? target.m_profMons : null;
		(_mons as MultiBattleMonster).orderChangeMc(profMons, true);
	}
};
