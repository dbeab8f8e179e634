/*
 * Breath-style skill action that rotates and mirrors its clips to the caster's breath angle and
 * follows the breath position each frame.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 放射
 */
public class EffectSkillActionRadiation : EffectSkillAction
{
	public EffectSkillActionRadiation(BattleMonster mons, SkillParam skillParam)
	:base(mons, skillParam)
	{
		BattleParam param = _mons.m_manager.m_battleParam;
		_createActionMc( param.m_sprEffectFront, param.m_sprEffectBack, param.m_sprGround );
		
		float angle = _mons.m_breathAngle;
		float xScale = 1;
		// When flipped, an angle of 30 becomes -30 and the x scale becomes -1, applied to every
		// non-null clip.
		if( _mons.m_bFlipX ){
			angle *= -1;
			xScale = -1;
		}
		foreach (MovieClip eachEffectMc in _aEffectMc.Values)
		{
			if( eachEffectMc != null )
			{
				eachEffectMc.rotation = angle;
				eachEffectMc.scaleX = xScale;
			}
		}
	}
	
	public override void release()
	{
		base.release();
	}

	/* virtual */ protected override void _updatePos()
	{
		// Uses the caster's current breath position on every frame.
		setGlobalPosFgb(_mons.m_breathGlobalPos);
	}
}
