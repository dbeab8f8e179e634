/*
 * Revives one monster with an effect while the battle is paused and the background is dimmed. The
 * dim flag is raised in the constructor and lowered in _end. start creates the effect, takes its
 * m_nextFrame as the revive point, puts the monster in direct mode and plays a sound. From that
 * point, _exec heals by ConditionRezaoraru.calcHealValue of the maximum HP, can post a recovery
 * message and starts the fade.
 */
using pumpkin.display;
using pumpkin.events;

public class DirectQuestRezaoraru : DirectBaseFade {

	//------------------------------------------------------
	// Privat.

	/**
	 * モンスター
	 **/
	private BattleMonster _mons;

	/**
	 * エフェクト
	 **/
	private EffectReviveSkill _eff;

	/**
	 * 登録フレームのカウント
	 **/
	private int _frameCount;

	/**
	 * エフェクトが登録されるフレーム
	 **/
	private int _nextFrame;

	//------------------------------------------------------
	// Public.

	/**
	 * コンストラクタ
	 **/
	public DirectQuestRezaoraru( BattleMonster mons ) : base( mons.m_manager ) {
		_mons = mons;
		_eff = null;
		_frameCount = 0;
		_nextFrame = 0;

		_bPause = true;

		// 背景ハーフを暗くするフラグを立てる
		_mons.m_manager.m_battleParam.m_bgManager.m_bDirect = true;
	}

	public override void release() {
		_mons.setDirectMode( false );
		base.release();
	}

	public override void start() {
		base.start();

		//エフェクト作成
		_eff = new EffectReviveSkill( _mons );
		_frameCount = 0;
		_nextFrame = _eff.m_nextFrame;
		_mons.m_effectManager.addEffect( _eff );

		//制御を入れないモンスターとして登録
		_aIgnoreId.Add( _mons.m_uniqId );

		//演出モードへ
		_mons.setDirectMode( true );
		_pauseIgnoreMonster( false );

		//音
		AsSoundManager.getInstance().playSe( 196, 1.0f, 2, 0 );
	}

	protected override void _end() {

		// 背景ハーフを暗くするフラグを下ろす
		_mons.m_manager.m_battleParam.m_bgManager.m_bDirect = false;

		_pauseIgnoreMonster( true );
		base._end();
	}

	protected override void _exec() {
		_frameCount += ASutil.GetProgressFrame();
		if( _frameCount >= _nextFrame ) {
			_mons.skillRevive( ConditionRezaoraru.calcHealValue( _mons.m_status.m_hpmax ) );
			// Only monsters with m_division 0 get the message, which is built from the recovery
			// text of condition data 20 and the monster's nick.
			if( _mons.m_division == 0 ) {
				ConditionData conditionData = ConditionDataManager.getInstance().getConditionData( 20 );
				DebugUtil.assert( conditionData != null, "リザオラルの状態変化データがない" );
				_mons.m_manager.addMessage( Printf.printf( conditionData.m_recoveryMessage, _mons.m_nick ) );
			}
			_eff.setGlobalPosFgb( _mons.m_bottomGlobalPos.clone() );
			_startFadeOut();
		}

		base._exec();
	}
}
