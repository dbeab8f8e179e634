/*
 * Skill action for straight-line and multi-knife skills that shifts the target point sideways by
 * its depth and snaps it to the battlefield's center line.
 */
using UnityEngine;

using pumpkin;
using pumpkin.display;
using pumpkin.events;

/**
　直線スキルとマルチナイフ用
 */
public class EffectSkillActionSlash : EffectSkillAction
{
	public EffectSkillActionSlash(BattleMonster mons, SkillParam skillParam, AsPoint targetPos)
		: base(mons, skillParam)
	{
		// The slash angle's sine is the factor applied to the depth offset below.
		float tan = Mathf.Sin(EffectSkillBoundSlash.SLASH_ANGLE);
		// x moves by half the far-near difference minus the target's depth past
		// BATTLE_BACKGROUND_FAR, times that factor, so targets at different depths line up on one
		// slanted line.
		targetPos.x += ((BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f) - (targetPos.y - BattleConfig.BATTLE_BACKGROUND_FAR)) * tan;
		targetPos.y = BattleConfig.BACKGROUND_CENTER;
		BattleParam param = _mons.m_manager.m_battleParam;
		_createActionMc(param.m_sprEffectFront, param.m_sprEffectBack, param.m_sprGround);	//GroundのままlogicalPOSにした
		_bScrollFollow = true;
		_abAdjustScroll[FGB.FRNT] = true;	//位置調整対象.
		_abAdjustScroll[FGB.BACK] = true;	//位置調整対象.
		_abAdjustScroll[FGB.FG] = true;	//位置調整対象.

		// targetPos is the caller's object and has been changed in place above.
		setPosFgb(targetPos);
		AsPoint scale = new AsPoint(1, 1);
		setScaleFgb(scale);
	}

	public override void release()
	{
		base.release();
	}

	/* virtual */
	protected override void _updatePos()
	{
	}
}
