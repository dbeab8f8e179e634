/*
 * Skill action placed at a target point in the shared effect layers, mirrored only for reversible
 * skills cast by a flipped monster, and not moved by control.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 円形.
 */
public class EffectSkillActionCircle : EffectSkillAction
{
	public EffectSkillActionCircle(BattleMonster mons, SkillParam skillParam, AsPoint targetPos)
	:base(mons, skillParam)
	{
		BattleParam param = _mons.m_manager.m_battleParam;
		_createActionMc( param.m_sprEffectFront, param.m_sprEffectBack, param.m_sprGround );
		// Follows the scroll, and all three layers are adjusted by it.
		_bScrollFollow = true;
		_abAdjustScroll[FGB.FRNT] = true;	//位置調整対象.
		_abAdjustScroll[FGB.BACK] = true;	//位置調整対象.
		_abAdjustScroll[FGB.FG] = true;	//位置調整対象.
		
		setPosFgb(targetPos);
		AsPoint scale = new AsPoint(1, 1);
		if(_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX){
			scale.x *= -1;
		}
		setScaleFgb(scale);
	}

	public override void release()
	{
		base.release();
	}

	/* virtual */ protected override void _updatePos()
	{
	}
}
