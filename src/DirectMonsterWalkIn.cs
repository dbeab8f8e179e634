/*
 * Walks every creature of a division in from a horizontal offset. The constructor shifts each
 * creature by startOffsetX, records its original X, enables direct mode and starts the walk
 * motion. _control then shrinks the offset to 0 over the given number of progress frames. At the
 * end it switches the creatures back to the stay motion and turns direct mode off.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class DirectMonsterWalkIn : DirectBase
{
	protected CreatureManager _creatureManager;
	protected int _division;
	protected float _startOffsetX;
	protected int _endFrame;
	
	/// <summary>
	/// Original X of each creature, in getCreatures order. _control matches them by index, so it
	/// relies on the division's list keeping the same order and count.
	/// </summary>
	protected ArrayList _aEndPosX;
	protected int _frame;
	
	
	public DirectMonsterWalkIn( CreatureManager creatureManager, int division, float startOffsetX, int frame )
	{
		_creatureManager = creatureManager;
		_division = division;
		_startOffsetX = startOffsetX;
		_endFrame = frame;
		
		_aEndPosX = new ArrayList();
		ArrayList aMonsters = _creatureManager.getCreatures( _division );
		foreach( BattleMonster monster in aMonsters )
		{
			monster.setDirectMode( true );
			
			float posX = monster.m_posX;
			monster.m_posX = posX + _startOffsetX;
			_aEndPosX.Add( posX );
			
			monster.setMotion("walk", false, false);		//「歩行」モーション
		}
		_frame = 0;
	}
	
	
	protected override void _control()
	{
		if( !_bEnd )
		{
			_frame += ASutil.GetProgressFrame();
			
			// The offset is _startOffsetX at frame 0 and reaches 0 at _endFrame, which puts each
			// creature back on its recorded X.
			float value = Interpolate.GetF( 0, _endFrame, _startOffsetX, 0, 0, _frame );
			
			ArrayList aMonsters = _creatureManager.getCreatures( _division );
			for( int i = 0, count = aMonsters.Count; i < count; i++ )
			{
				BattleMonster monsterBase = aMonsters[ i ] as BattleMonster;
				float endPosX = (float)_aEndPosX[ i ];
				
				monsterBase.m_posX = endPosX + value;
			}
			if( _frame >= _endFrame )
			{
				_bEnd = true;
				aMonsters = _creatureManager.getCreatures( _division );
				foreach( BattleMonster monsterBase in aMonsters )
				{
					monsterBase.setDirectMode( false );
					monsterBase.setMotion("stay", false, false);		//「立ち絵」モーション
				}
			}
		}
	}

}
