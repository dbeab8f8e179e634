/*
 * Walks the carriage and party forward by a set distance. The constructor sets the carriage speed
 * and walk motion and puts group 0 monsters into walk motion. _control moves everyone by speed
 * times progressed frames until _scrollLength runs out, and _walk applies each step and an alpha.
 * Subclasses change these fields or _walk after this constructor has run.
 */
using System.Collections;

using UnityEngine;

public class DirectQuestWalkAll : DirectBase {

	protected CreatureManager _creatureManager;
	protected float _scrollLength;
	protected float _scrollSpeed;
	protected bool _bDeadWalk;
	protected static readonly float SPEED = ASutil.Calc15FrameRateToFloat2(6);

	/**
	 * コンストラクタ
	 * @param creatureManager クリーチャーマネージャー
	 **/
	public DirectQuestWalkAll( CreatureManager creatureManager ) {
		_creatureManager = creatureManager;
		_scrollSpeed = SPEED;
		CreatureCarriage carriage = _creatureManager.getCarriage();
		if( carriage != null ) {
			carriage.m_speed = SPEED;
			carriage.changeMotion( 1 );
		}

		ArrayList MonsterMonster = _creatureManager.getCreatures( 0 );
		foreach( BattleMonster battleMonster in MonsterMonster ) {
			// _bDeadWalk is still false while this constructor runs, because subclasses assign it
			// afterwards, so only living monsters enter direct mode here.
			if( _bDeadWalk == true || battleMonster.m_bAlive == true ) {
				battleMonster.setDirectMode( true );
			}
			battleMonster.setMotion( "walk", false, false );
		}
	}

	protected override void _control() {
		if( !_bEnd ) {
			float scroll = _scrollSpeed * ASutil.GetProgressFrame();
			// For example, with _scrollLength 10 and a step of 4, the length goes 10 to 6 to 2,
			// then 2 < 4 ends the walk. That last frame still walks 4, so 12 is moved in all.
			if ( _scrollLength < scroll ) {
				_bEnd = true;
			} else {
				_scrollLength -= scroll;
			}

			_walk( scroll, 1.0f );
		}
	}

	public virtual void _walk ( float scroll, float alpha ) {
		CreatureCarriage carriage = _creatureManager.getCarriage();

		ArrayList MonsterMonster = _creatureManager.getCreatures( 0 );

		AsPoint scrollPos;
		if( carriage != null ) {
			scrollPos = carriage.m_globalPos;
			scrollPos.x += scroll;
			carriage.m_globalPos = scrollPos;
			carriage.getMc().alpha = alpha;
		}
		foreach( BattleMonster battleMonster in MonsterMonster ) {
			if( _bDeadWalk == true || battleMonster.m_bAlive == true ) {
				scrollPos = battleMonster.m_pos;
				scrollPos.x += scroll;
				battleMonster.m_pos = scrollPos;
			}
			// Alpha is set on every group 0 monster, dead or alive, but only on living group 1
			// creatures.
			battleMonster.getMc().alpha = alpha;
		}

		ArrayList aEnemy = _creatureManager.getCreatures( 1 );
		foreach( BattleMonster enemy in aEnemy ) {
			if( enemy.m_bAlive == true ) {
				enemy.getMc().alpha = alpha;
			}
		}
	}
}
