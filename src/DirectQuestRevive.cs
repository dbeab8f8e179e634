/// <summary>
/// Revives one monster with an effect while the battle is paused. start creates an
/// EffectReviveSkill and takes its m_nextFrame as the revive point. It then registers the monster
/// in _aIgnoreId, puts it in direct mode, calls _pauseIgnoreMonster(false), plays a sound, and for
/// a trait revive notifies that trait's start and hit timings. From the revive point on, _exec
/// calls skillRevive with m_healVal, moves the effect to the monster's bottom and starts the fade.
/// _end calls _pauseIgnoreMonster(true), and release ends direct mode.
/// </summary>
public class DirectQuestRevive : DirectBaseFade {

	//------------------------------------------------------
	// Privat.

	private DirectQuestReviveParam _param;

	private BattleMonster _mons;

	private EffectReviveSkill _eff;

	private int _frameCount;
	private int _nextFrame;

	//------------------------------------------------------
	// Public.

	public DirectQuestRevive(DirectQuestReviveParam param) : base( param.m_mons.m_manager ) {
		_param = param;
		_mons = _param.m_mons;
		_eff = null;
		_frameCount = 0;
		_nextFrame = 0;

		_bPause = true;
	}

	public override void release() {
		_mons.setDirectMode( false );
		base.release();
	}

	public override void start() {
		base.start();

		//エフェクト作成
		_eff = new EffectReviveSkill(_mons);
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

		//条件効果で出ないのなら、始動効果のアクションをとるためのフラグを逆にたてる
		if( _param.m_roots == DirectQuestReviveParam.REVIVE_TYPE_TRAIT ) {
			// 特性の始動効果アクション
			TraitBase trait = _mons.getTrait( _param.m_traitId );
			if( trait != null ) {
				trait.notifyStartTiming( null, false );
				trait.notifyHitTiming( null, false );
			}
		}
	}

	protected override void _end() {
		_pauseIgnoreMonster( true );
		base._end();
	}

	protected override void _exec() {
		_frameCount += ASutil.GetProgressFrame();
		if( _frameCount >= _nextFrame ) {
			_mons.skillRevive( _param.m_healVal );
			_eff.setGlobalPosFgb( _mons.m_bottomGlobalPos.clone() );
			_startFadeOut();
		}

		base._exec();
	}

}
