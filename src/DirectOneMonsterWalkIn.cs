/*
 * Walks one monster horizontally by startOffsetX from its X at construction over a number of
 * progress frames. It uses the walk motion, then switches back to the stay motion and turns direct
 * mode off.
 */
using pumpkin.display;
using pumpkin.geom;

public class DirectOneMonsterWalkIn : DirectBase
{
	protected BattleMonster _mons;
	protected int _division;
	protected float _startOffsetX;
	protected int _endFrame;
	
	protected float _startPosX;
	protected float _endPosX;
	protected int _frame;
	
	
	public DirectOneMonsterWalkIn( BattleMonster mons, int division, float startOffsetX, int frame )
	{
		_mons = mons;
		_division = 0;
		_startOffsetX = startOffsetX;
		_endFrame = frame;
		
		_mons.setDirectMode( true );
		
		_startPosX = _mons.m_posX;
		_endPosX = startOffsetX;
		
		mons.setMotion( "walk", false, false );
		
		_frame = 0;
	}
	
	
	protected override void _control()
	{
		if( !_bEnd )
		{
			_frame += ASutil.GetProgressFrame();
			
			// The offset grows from 0 to _startOffsetX, so the monster ends at _startPosX +
			// _startOffsetX. Example: start 100 with offset -200 ends at -100.
			float value = Interpolate.GetF( 0, _endFrame, 0.0f, _startOffsetX, 0, _frame );
			
			_mons.m_posX = _startPosX + value;
			
			if( _frame >= _endFrame )
			{
				_bEnd = true;
				_mons.setDirectMode( false );
				
				_mons.setMotion( "stay", false, false );
			}
		}
	}

}
