/*
 * Fades the battlefield out after a short wait while the party keeps walking. The base constructor
 * has already set walk motions and the carriage speed. With bScroll false, this constructor stops
 * the scroll, sets carriage motion 0 and puts every monster in "stay". _control then lowers _alpha
 * each frame and applies it to the shadow, ground and effect sprites, and through _walk to the
 * creatures.
 */
using System.Collections;

using UnityEngine;

public class DirectQuestExit : DirectQuestWalkAll {

	private float _alpha;
	private int _waitCount;

	/**
	 * コンストラクタ
	 * @param creatureManager クリーチャーマネージャー
	 **/
	public DirectQuestExit( CreatureManager creatureManager, bool bScroll = true ) : base( creatureManager ) {
		if( bScroll == false ) {
			_creatureManager = creatureManager;
			_scrollSpeed = 0.0f;

			//馬車
			CreatureCarriage carriage = _creatureManager.getCarriage();
			carriage.changeMotion( 0 );

			//モンスター
			ArrayList MonsterMonster = _creatureManager.getCreatures( 0 );
			foreach( BattleMonster battleMonster in MonsterMonster ) {
				if( _bDeadWalk == true || battleMonster.m_bAlive == true ) {
					battleMonster.setDirectMode( true );
				}
				battleMonster.setMotion( "stay", false, false );
			}
		}

		_alpha = 1.0f;
		_waitCount = ASutil.Calc15FrameRateTo(3);
	}

	protected override void _control() {
		if( _bEnd == false ) {
			// The end comes only from _alpha reaching 0; _scrollLength is never read here.
			if( _waitCount <= 0 ) {
				float value = ASutil.Calc15FrameRateToFloat2(0.2f);

				_alpha -= value * ASutil.GetProgressFrame();
				if( _alpha <= 0.0f ) {
					_bEnd = true;
					_alpha = 0;
				}

				_creatureManager.m_battleParam.m_depthField.m_sprShadow.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprGround.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprEffectBack.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprEffect.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprEffectFront.alpha = _alpha;
			} else {
				_waitCount -= ASutil.GetProgressFrame();
			}
			_walk( _scrollSpeed * ASutil.GetProgressFrame(), _alpha );
		}
	}
}
