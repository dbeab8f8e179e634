/// <summary>
/// Runs a monster appearance scene with a transformation caption on top of DirectFocusMonster's
/// zoom. At the start of the stay phase it dims the other monsters with DirectFadeInOut, slides in
/// a caption clip and plays a sound. After the stay frames it enters _PHASE_CAPTION and waits for
/// the clip's "end" label. It then slides the caption out and starts the fade-out. After a short
/// wait it triggers the transformation of each monster from getAliveMonsters(1) whose profile has
/// m_bTrans set, then sets phase 4. Status panels built in the constructor are updated on every
/// _control call.
/// </summary>
public class DirectAppearTransMonster : DirectFocusMonster
{
	// 定数
	protected const int ID_CAPTION_TENSEI_ENCOUNT = 0;

	// 変身カットインのフェイズ
	// フェイズは0開始も考慮しつつ、5からで。
	private const int _PHASE_CAPTION_END = 5;
	private const int _PHASE_CAPTION = 6;

	private static readonly int _FADE_IN_OUT_FRAME = ASutil.Calc15FrameRateTo( 10 );

	private static readonly int _CAPTION_END_WAIT_FRAME = ASutil.Calc15FrameRateTo( 5 );

	private const int _STAY_FRAME_APPEAR = 60; // 初登場の場合の滞在時間

	public static System.Collections.ArrayList getSwfPath()
	{
		System.Collections.ArrayList aPath = new System.Collections.ArrayList( new string[] {
				"Caption/CaptionEncountMessage.swf"
			}
		);
		return aPath;
	}

	// メンバー
	protected int _pauseStartCount; // ポーズ開始フレーム

	protected System.Collections.ArrayList _aEnemyStatus;

	private DirectFadeInOut _directFade;

	private pumpkin.display.MovieClip _captionMc; // 変身カットイン

	private EffectInStayOut _effectInStayOut; // 変形カットインをスライドインスライドアウトさせる

	// コンストラクタ
	public DirectAppearTransMonster( BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons )
		: base( battleParam, creatureManager, mons )
	{
		_aEnemyStatus = new System.Collections.ArrayList();

		pumpkin.display.Sprite enemyStatusSpr = battleParam.getPrioritySpr( 107 ); // 敵ステータス用のスプライト

		// カットイン登場に従って敵ステータスを用意する
		System.Collections.ArrayList aMonster = creatureManager.getAliveMonsters( 1 );
		foreach( BattleMonster mo in aMonster ) {
			MonsterOnStatus es = new MonsterOnStatus( enemyStatusSpr, creatureManager, true );
			es.setMonster( mo );
			_aEnemyStatus.Add( es );
		}
	}


	// 通常ズームイン演出のカットイン背景時間
	protected override int m_zoomInFrame { get { return _ZOOM_IN_FRAME * 2; } }
	protected override int m_preZoomFrame { get { return 0; } }
	protected override int m_stayFrame { get { return _STAY_FRAME_APPEAR; } }
	protected override float m_zoomInScale { get { return _battleParam.m_bgManager.m_bgInfo.m_screenScale; } }
	protected override bool m_bTargetPause { get { return true; } }

	protected override void _setPhase( int phase )
	{
		base._setPhase( phase );

		if ( _phase == _PHASE_CAPTION_END ) {
			_changeCaptionEnd();
		} else if ( _phase == _PHASE_CAPTION ) {
			_changeCaption();
		}
	}

	public override void release()
	{
		foreach( MonsterOnStatus es in _aEnemyStatus ) {
			es.release();
		}
		_aEnemyStatus.Clear();

		_captionMc = null;
		if ( _directFade != null ) {
			_directFade.release();
			_directFade = null;
		}
		if ( _effectInStayOut != null ) {
			_effectInStayOut.release();
			_effectInStayOut = null;
		}		
		base.release();
	}

	public override void start()
	{
		base.start();
		_pauseStartCount = _battleParam.m_effectManager.getPauseCount();
	}

	protected override void _control()
	{
		base._control();

		if ( _phase == _PHASE_CAPTION_END ) {
			_controlCaptionEnd();
		} else if ( _phase == _PHASE_CAPTION ) {
			_controlCaption();
		}

		if ( _directFade != null ) {
			_directFade.control();
		}
		foreach( MonsterOnStatus es in _aEnemyStatus ) {
			es.control();
		}
	}

	protected override void _end()
	{
		base._end();
	}

	protected override void _changeStay()
	{
		base._changeStay();

		// Releases any earlier fade before creating a new one, so entering stay again never leaves
		// two fades running.
		if ( _directFade != null ) {
			_directFade.release();
			_directFade = null;
		}
		BattleMonster mons = _creatureManager.getMonster( _monsUniqId );
		if ( mons != null ) {
			// The fade leaves this monster out, so only the other monsters are dimmed.
			_directFade = new DirectFadeInOut( _creatureManager, mons.m_uniqId, _FADE_IN_OUT_FRAME );
			_directFade.addEventListener( "BATEVENT_DIRECT_COLOR_TRANS", _cbColorTrans );
			_directFade.start();
		}

		// 変身カットインを用意する
		pumpkin.display.Sprite captionSpr = _battleParam.getPrioritySpr( 113 ); // カットイン用
		// The caption clip is loaded by index from getSwfPath, so ID_CAPTION_TENSEI_ENCOUNT must
		// match that list's order.
		_captionMc = ResourceManager.getInstance().createResource( "captionTenseiMc", (string)getSwfPath()[ ID_CAPTION_TENSEI_ENCOUNT ] );
		_effectInStayOut = new EffectInStayOut( _captionMc, captionSpr, null );
		_battleParam.m_effectManager.addEffect( _effectInStayOut );
		_effectInStayOut.playIn();

		// 変身効果音
		AsSoundManager.getInstance().playSe( 252, 1.0f, 2, 0 );
	}

	private void _cbColorTrans( pumpkin.events.CEvent cevent )
	{
		BattleEvent ev = cevent as BattleEvent;
		// 上位階層にも流す
		base.dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_COLOR_TRANS", ev.param, null ) );
	}

	protected override void _controlStay()
	{
		// Replaces the base stay handling without calling it. It counts progressed frames, and
		// once m_stayFrame is reached it switches to the caption phase.
		_animFrame += ASutil.GetProgressFrame();

		if ( m_stayFrame <= _animFrame ) {
			_setPhase( _PHASE_CAPTION );
		}
	}

	protected void _changeCaption() { }
	protected void _controlCaption()
	{
		if ( _captionMc.currentLabel == "end" ) {
			_setPhase( _PHASE_CAPTION_END );
		}
	}


	protected void _changeCaptionEnd()
	{
		// Resets the frame counter so that the wait in _controlCaptionEnd counts from the
		// caption's end.
		_animFrame = 0;
		_effectInStayOut.playOut();
		if ( _directFade != null ) { _directFade.fadeEnd(); }
	}
	protected void _controlCaptionEnd()
	{
		_animFrame += ASutil.GetProgressFrame();

		if ( _CAPTION_END_WAIT_FRAME <= _animFrame ) {
			// ポーズ中の敵に変身アクションを行わせる
			System.Collections.ArrayList aEnemy = _creatureManager.getAliveMonsters( 1 );
			foreach( BattleMonster b in aEnemy ) {
				if ( b.m_profMons.m_bTrans ) {
					b.enableTransMonster();
				}
			}

			// Sets phase 4, which this class's own _setPhase and _control handlers do not handle.
			_setPhase( 4 );
		}
	}
}

// 指定モンスター以外をフェードさせる
internal class DirectFadeInOut : DirectBaseFade
{
	protected int _uniqId; // フェードさせないモンスターのID

	public DirectFadeInOut( CreatureManager creatureManager, int ignoreMonsteruniqId, int frame )
		: base( creatureManager )
	{
		_uniqId = ignoreMonsteruniqId;
		// Uses the same frame count for both the fade and the wait.
		_inoutFrame = frame;
		_waitFrame = frame;
		_bPause = false;
	}

	public override void start()
	{
		base.start();
		// Adds the kept monster to the ignore list each time the fade starts.
		_aIgnoreId.Add( _uniqId );
	}

	// フェードアウトを開始する
	public void fadeEnd()
	{
		_startFadeOut();
	}
}
