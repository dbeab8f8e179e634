/*
 * Moves every creature of a division sideways and can fade them out, then at the end hides several
 * battlefield layers. The constructor enables direct mode and uses the walk motion when moving.
 * Each control call moves living creatures by _moveSpeed and, when fading, sets alpha from 1 down
 * to 0 over the given progress frames.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class DirectMonsterWalkOut : DirectBase
{
	protected CreatureManager _creatureManager;
	protected int _division;
	protected float _moveSpeed;
	protected bool _bFadeOut;
	
	protected int _endFrame;
	
	protected int _frame;

	
	public DirectMonsterWalkOut( CreatureManager creatureManager, int division, float moveSpeed, bool bFadeOut, int frame )
	{
		_creatureManager = creatureManager;
		_division = division;
		_moveSpeed = moveSpeed;
		_bFadeOut = bFadeOut;
		_endFrame = frame;
		
		ArrayList aMonsters = _creatureManager.getCreatures( _division );
		foreach( BattleMonster monster in aMonsters )
		{
			monster.setDirectMode( true );
			// With zero speed the creatures keep their current motion.
			if( _moveSpeed != 0 )
			{
				// 移動する場合は歩行モーションにする
				monster.setMotion("walk", false, false);		//「歩行」モーション
			}
		}
		_frame = 0;
	}
	
	
	protected override void _control()
	{
		if( !_bEnd )
		{
			_frame += ASutil.GetProgressFrame();
			
			float value = Interpolate.GetF( 0, _endFrame, 1.0f, 0.0f, 0.0f, _frame );
			
			ArrayList aMonsters = _creatureManager.getCreatures( _division );
			foreach( BattleMonster monster in aMonsters )
			{
				if( monster.m_bAlive )
				{
					// The move is a fixed amount per control call, not scaled by progress frames,
					// so the total distance depends on how many calls happen.
					monster.m_posX += _moveSpeed;
				}
				// The fade applies to every creature, alive or not; only the movement is limited
				// to living ones.
				if( _bFadeOut )
				{
					monster.m_mcMons.alpha = value;
					if( value <= 0.0f )
					{
						// A creature is hidden once its alpha reaches 0.
						monster.m_mcMons.visible = false;
					}
				}
			}
			if( _frame >= _endFrame )
			{
				_bEnd = true;
				foreach( BattleMonster monster in aMonsters )
				{
					monster.setDirectMode( false );
				}
				// The shadow, ground and three effect layers are set to alpha 0 at the end whether
				// or not the creatures faded.
				_creatureManager.m_battleParam.m_depthField.m_sprShadow.alpha = 0.0f;
				_creatureManager.m_battleParam.m_sprGround.alpha = 0.0f;
				_creatureManager.m_battleParam.m_sprEffectBack.alpha = 0.0f;
				_creatureManager.m_battleParam.m_sprEffect.alpha = 0.0f;
				_creatureManager.m_battleParam.m_sprEffectFront.alpha = 0.0f;
			}
		}
	}

}
