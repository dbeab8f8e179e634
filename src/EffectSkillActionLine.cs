/*
 * Skill action laid along the caster's row, taking x from the caster and y from the target point,
 * mirrored whenever the caster is flipped, and not moved by control.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 列.
 */
public class EffectSkillActionLine : EffectSkillAction
{

	public EffectSkillActionLine(BattleMonster mons, SkillParam skillParam, AsPoint targetPos)
		: base(mons, skillParam)
	{
		// Starts from a new point and adds the coordinates, so a caster x of 300 and a target y of
		// 200 give (300, 200).
		AsPoint aPos = new AsPoint();
		aPos.x += mons.m_posX;	//x表示
		aPos.y += targetPos.y;	//z表示
		BattleParam param = _mons.m_manager.m_battleParam;
		_createActionMc(param.m_sprEffectFront, param.m_sprEffectBack, param.m_sprGround);
		_bScrollFollow = true;
		_abAdjustScroll[FGB.FRNT] = true;	//位置調整対象.
		_abAdjustScroll[FGB.BACK] = true;	//位置調整対象.
		_abAdjustScroll[FGB.FG] = true;	//位置調整対象.
		setPosFgb(aPos);
		AsPoint scale = new AsPoint(1, 1);
		// Unlike the circle and single-target versions, this does not check m_bReversible.
		if (_mons.m_mcMons.m_bFlipX)
		{
			scale.x *= -1;
		}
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
