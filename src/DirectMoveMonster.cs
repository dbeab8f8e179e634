/*
 * Walks one monster in a straight line from its current position to a target over a number of
 * progress frames. It then switches to the stay motion, invokes the callback and finishes.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class DirectMoveMonster : DirectBase
{
	public delegate void CallbackFunc();
	
	private BattleMonster _monster;
	private CallbackFunc _cbEnd;
	
	private AsPoint _prevPos;
	private AsPoint _nextPos;
	private int _frame;
	private int _count;
	
	public DirectMoveMonster( BattleMonster monster, AsPoint pos, int frame, CallbackFunc cbEnd )
	{
		_monster = monster;
		_prevPos = monster.m_pos;
		_nextPos = pos.clone();
		_frame = frame;
		_cbEnd = cbEnd;
	}
	
	public override void start()
	{
		base.start();
		
		_count = 0;
		
		_monster.setMotion("walk", true, false);
	}
	
	
	protected override void _control()
	{
		_count += ASutil.GetProgressFrame();
		_monster.m_posX = Interpolate.GetF( 0, _frame, _prevPos.x, _nextPos.x, 0.0f, _count );
		_monster.m_posY = Interpolate.GetF( 0, _frame, _prevPos.y, _nextPos.y, 0.0f, _count );
		
		// Progress frames can jump past _frame, so >= is used. The callback runs before _bEnd is
		// set.
		if( _count >= _frame )
		{
			_monster.setMotion("stay", false, false);		//「立ち絵」モーション
			_cbEnd();
			
			_bEnd = true;
		}
	}
}
