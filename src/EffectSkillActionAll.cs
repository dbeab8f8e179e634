/*
 * Skill action for whole-field skills. It builds its clips in the battle's shared effect and
 * ground layers, and each frame pins them to the screen center with a scale that cancels the
 * background zoom.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 全体.
 */
public class EffectSkillActionAll : EffectSkillAction
{
	BattleParam _param;

	public EffectSkillActionAll(BattleMonster mons, SkillParam skillParam)
	:base(mons, skillParam)
	{
		BattleParam param = _mons.m_manager.m_battleParam;
		_createActionMc( param.m_sprEffectFront, param.m_sprEffectBack, param.m_sprGround );
		_bScrollFollow = false;
		_abAdjustScroll[FGB.FRNT] = true;	//位置調整対象.
		_abAdjustScroll[FGB.BACK] = true;	//位置調整対象.
		_abAdjustScroll[FGB.FG] = true;	//位置調整対象.
		
		// Starting position: the scroll position plus half of 1024 on x, and half of 576 on y.
		AsPoint pos = new AsPoint(param.m_bgInfo.m_scrollPos + (1024f / 2f), (576f / 2f));
		setPosFgb(pos);
		// Assigned after the setup above; _updatePos reads it, so control must not run before
		// construction finishes.
		_param = _mons.m_manager.m_battleParam;
	}
	
	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// Unlike the base control, this runs even while paused.
	/// </summary>
	public override void control()
	{
		_updatePos();
		_updateBackColor();
	}

	/// <summary>
	/// Reused on every call instead of allocating a new vector each frame.
	/// </summary>
	Vector2 _fgbVec2 = new Vector2();

	/* virtual */ protected override void _updatePos()
	{
		// マルチナイフを参考に実装
		MovieClip effectMc = null;
		// The first non-null clip in the collection's enumeration order decides which parent's
		// coordinate space is used.
		foreach (MovieClip eachEffectMc in _aEffectMc.Values)
		{
			if (eachEffectMc != null)
			{
				effectMc = eachEffectMc;
				break;
			}
		}
		if (effectMc != null){
			if (effectMc.parent as Sprite != null) {
				var effectParent = effectMc.parent as Sprite;

				_fgbVec2.x = Config.SCREEN_CENTER_POS.v.x;
				_fgbVec2.y = Config.SCREEN_CENTER_POS.v.y;
				setPosFgb(new AsPoint(effectParent.globalToLocal(_fgbVec2)));
				// For a background scale of 2 the clips get 0.5, keeping their on-screen size
				// fixed.
				var scale = 1 / _param.m_bgManager.m_scale;
				setScaleFgb(new AsPoint(scale, scale));
			}
		}
	}
}
