/*
 * Uses a BlackHand to reach a monster, grab it, carry it in a straight line to a target position,
 * then drop it and invoke the end callback. _control moves through _MOVE (the hand travels to the
 * catch point), _DRAG (the position is interpolated and the hand follows) and _END (release,
 * callback, finish).
 */
using System;
using pumpkin.display;
using pumpkin.geom;

public class DirectHandMoveMonster : DirectBase
{
	private const int _NONE = 0;
	private const int _MOVE = 1;
	private const int _DRAG = 2;
	private const int _END = 3;
	
	private BattleMonster _monster;
	private Action _cbEnd;
	
	private AsPoint _prevPos;
	private AsPoint _nextPos;
	private int _frame;
	private int _count;
	
	private BlackHand _blackHand;		// 黒い手.
	private int _phase;
	
	public DirectHandMoveMonster( BattleMonster monster, AsPoint pos, int frame, BlackHand hand, Action cbEnd )
	{
		_monster = monster;
		_blackHand = hand;
		
		_prevPos = monster.m_pos;
		_nextPos = pos.clone();
		_frame = frame;
		_cbEnd = cbEnd;
		_phase = _NONE;
	}
	
	public override void start()
	{
		base.start();
		
		_phase = _MOVE;
		
		_blackHand.startMove( _monster.m_catchGlobalPos, 15, null );
		
		_count = 0;
	}
	
	
	protected override void _control()
	{
		switch( _phase )
		{
		case _MOVE:
			// 移動が終わる大きさにキャッチしにいく
			if( !_blackHand.isMove() )
			{
				_blackHand.setPickupObject( _monster );
				_monster.startEnemyDrag();
				_phase = _DRAG;
			}
			break;
		
		case _DRAG:
			// ドラッグしている状態で任意のポジションへ移動する
			{
				// Counts control calls rather than progress frames. Because the end test is _count
				// > _frame, the final position is set on call _frame and the phase switches one
				// call later.
				++_count;
				_monster.m_posX = Interpolate.GetF( 0, _frame, _prevPos.x, _nextPos.x, 0.0f, _count );
				_monster.m_posY = Interpolate.GetF( 0, _frame, _prevPos.y, _nextPos.y, 0.0f, _count );
				_monster.m_dragTargetPos = _monster.m_pos;
				// After moving, the monster is updated and drawn right away, so its global
				// position is current before the hand is positioned from it.
				_monster.controlAft();
				_monster.draw();
				
				AsPoint endPos = _monster.layerToGlobal( _monster.m_pos );
				// Adds the vertical gap between the catch point and the monster's global position,
				// so the hand stays at the grip point.
				endPos.y += ( _monster.m_catchGlobalPos.y - _monster.m_globalPos.y );
				
				_blackHand.setPosition( endPos );
				
				if( _count > _frame )
				{
					_phase = _END;
				}
			}
			break;
		
		case _END:
			_blackHand.setPickupObject( null );
			_monster.endDrag( null );
			
			// The callback runs before _bEnd is set, during this same control call.
			_cbEnd();
			
			_bEnd = true;
			
			break;
		}
		
	}
}
