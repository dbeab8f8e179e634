/*
 * Scrolls the carriage and party in from the left to their current places over half of frameNum
 * frames. The constructor moves the carriage and every group 0 monster back by a distance taken
 * from the party's x positions. Each frame, _control interpolates the carriage target between
 * _start and _end and moves everyone by the same step through _walk. When the frames run out, it
 * restores the carriage speed and takes the monsters out of direct mode.
 */
using System.Collections;

using UnityEngine;

public class DirectQuestIn : DirectQuestWalkAll {

	private float _start;
	private float _end;
	private int _frame;
	private int _max;

	/**
	 * コンストラクタ
	 * @param creatureManager クリーチャーマネージャー
	 **/
	public DirectQuestIn( CreatureManager creatureManager, int frameNum ) : base( creatureManager ) {
		_bDeadWalk = true;

		_scrollLength = 0.0f;
		ArrayList MonsterMonster = _creatureManager.getCreatures( 0 );
		foreach( BattleMonster battleMonster in MonsterMonster ) {
			// Only x is compared, but x plus m_collisionSize is stored. For example, monsters at x
			// 100 and 110, both of size 20, give 120, because 110 is not greater than 120; halving
			// then gives 60.
			if( battleMonster.m_globalPos.x > _scrollLength ) {
				_scrollLength = battleMonster.m_globalPos.x + battleMonster.m_collisionSize;
			}
		}
		_scrollLength *= 0.5f;
		frameNum = (int)(frameNum * 0.5f);

		AsPoint scrollPos;
		CreatureCarriage carriage = _creatureManager.getCarriage();
		if( carriage != null ) {
			scrollPos = carriage.m_globalPos;
			_end = scrollPos.x;
			_start = _end - _scrollLength;
			scrollPos.x = _start;
			carriage.m_globalPos = scrollPos;
		}

		_scrollSpeed = _scrollLength / frameNum;
		foreach( BattleMonster battleMonster in MonsterMonster ) {
			scrollPos = battleMonster.m_pos;
			scrollPos.x -= _scrollLength;
			battleMonster.m_pos = scrollPos;
		}

		_frame = 0;
		_max = frameNum;

	}

	protected override void _control() {
		if( _bEnd == false ) {

			CreatureCarriage carriage = _creatureManager.getCarriage();

			_frame += ASutil.GetProgressFrame();
			if( carriage != null ) {
				float scroll = Interpolate.GetF( 0, _max, _start, _end, 0, _frame );
				_walk( scroll - carriage.m_globalPos.x, 1.0f );
				carriage.m_speed = scroll - carriage.m_globalPos.x;
			}

			if( _frame >= _max ) {
				_bEnd = true;

				if( carriage != null ) {
					carriage.m_speed = ProfileSystem.m_profileUser.m_carriage.getSpeed();
				}

				ArrayList MonsterMonster = _creatureManager.getCreatures( 0 );
				foreach( BattleMonster battleMonster in MonsterMonster ) {
					battleMonster.setDirectMode( false );
				}
			}
		}
	}
}
