/*
 * Plays the boss encounter and game-end presentation as a phase machine driven by its owner. The
 * owner starts a sequence with startEncount, startSuccess, startFailed, startEscape or
 * startStageOut, calls control() once per frame, and polls isEncountEnd or isStageOutEnd.
 * _setPhase runs a phase's setup once when the phase changes; control() runs that phase's
 * per-frame step, and most of these steps move on to the next phase themselves. The encounter
 * chain turns off AI, pickup and scrolling, zooms the background camera and plays the boss
 * entrance direct. It then turns AI and pickup back on and returns the camera. Captions, the
 * entrance direct and the window are kept in fields until release().
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class BossBattleEffect
{
	/// <summary>
	/// Phases are ordered so that isEncountEnd (&gt;= 4) and isStageOutEnd (&gt;= 21) stay true for
	/// every later phase. NONE, ENCOUNT_END and END have no per-frame step, so the machine rests
	/// there until a start method is called.
	/// </summary>
	protected const int _PHASE_NONE				= 0;
	protected const int _PHASE_ENCOUNT_START	= 1;
	protected const int _PHASE_ENCOUNT_CAPTION	= 2;
	protected const int _PHASE_ENCOUNT_WAIT		= 3;
	protected const int _PHASE_ENCOUNT_END		= 4;
	protected const int _PHASE_SUCCESS_START	= 10;
	protected const int _PHASE_FAILED_START		= 11;
	protected const int _PHASE_ESCAPE_START		= 12;
	protected const int _PHASE_STAGE_OUT		= 20;
	protected const int _PHASE_END				= 21;
	// 派生クラス(MultiBossBattleEffect)から見たphase名：エンカウント終了、ステージアウト終了
	protected static class _PHASE {
		public const int END		= _PHASE_ENCOUNT_END;
		public const int CLOSE	= _PHASE_END;
	}

	protected const int _MODE_PARTY				= 0;
	protected const int _MODE_ENEMY				= 1;

	/// <summary>
	/// Set by startFailed and passed to the failure and escape captions.
	/// </summary>
	private BattleFailedCaption.FAIL_STATE	_failedStatus;
	protected		int						_phase;
	/*	参照保持	*/
	protected		CreatureManager			_manager;
	protected		DirectManager			_directManager;
	/*	他から入力	*/
	public	delegate void waitCallbackFunc();
	/// <summary>
	/// Called once when the encounter reaches its wait phase; skipped when null.
	/// </summary>
	protected		waitCallbackFunc		_cbWait = null;

	public delegate float calcBattleBgScaleOffset(bool bChangeScale);
	/// <summary>
	/// Called with true to get the offset the camera returns to after the zoom.
	/// </summary>
	protected calcBattleBgScaleOffset _calcBgScaleOffset	= null;
	/*	ボスの情報	*/
	protected		int						_bossId;
	protected		string					_bossName;
	protected		string					_bossLv;
	/*	ボスエントランスDirect	*/
	protected		DirectBossEntrance		_directEntrance;
	/*	BGカメラワークscale y移動	*/
	protected		BossEncountEffect		_bossEncountCamera;
	/*	ボスタイトル字幕	*/
	protected		EffectInStayOut			_titleCapBoss;
	/*	エフェクト倒したっ逃がしたっ	*/
	protected		EffectCaptionBossVictory	_effectCapGameEnd;
	/*	ボス字幕	*/
	protected		EffectCaptionBoss			_effectCapBoss;
	/*	次へボタン表示	*/
	protected		MovieClip					_nextBtnMc;
	protected		InOutWnd					_nextWnd;
	/*	呼称変更パネル呼び出しタイミング用	*/
	protected		int							_gameEndFrame;

	/// <summary>
	/// Selects escape instead of defeat wording and clip in _changeFailedStart.
	/// </summary>
	protected		bool		_bEscapeBoss;

	/// <summary>
	/// Only stores references; nothing runs until a start method sets a phase.
	/// </summary>
	public BossBattleEffect(int bossId, CreatureManager creatureManager, DirectManager directManager, waitCallbackFunc cbWait, calcBattleBgScaleOffset calcBgScaleOffset)
	{
		_manager		= creatureManager;
		_directManager	= directManager;
		_cbWait			= cbWait;
		_calcBgScaleOffset = calcBgScaleOffset;
		_bossId			= bossId;
		_bossName		= string.Empty;
		_bossLv			= string.Empty;
		_titleCapBoss	= null;
		_effectCapGameEnd	= null;
		_effectCapBoss		= null;
		_nextBtnMc			= null;
		_nextWnd			= null;
		_gameEndFrame		= 0;
		_phase			= _PHASE_NONE;
	}

	public static ArrayList	getSwfPath()
	{
		// The owner calls this to preload the caption resources before any effect is created.
		ArrayList	retVal	= new ArrayList( new string[] { m_capMiddleBossNameSwfPath, m_capMiddleBossTitleSwfPath, m_capBossVictorySwfPath, m_capBossDefeatSwfPath } );
		return( retVal );
	}

	protected static string	m_capMiddleBossNameSwfPath
	{
		get	{	return( "boss/CaptionBoss.swf" );	}
	}
	protected static string	m_capMiddleBossTitleSwfPath
	{
		get	{	return( "boss/CaptionBoss.swf" );	}
	}
	protected static string	m_capBossVictorySwfPath
	{
		get	{	return( "boss/CaptionBoss.swf" );	}
	}
	protected static string	m_capBossDefeatSwfPath
	{
		get	{	return( "boss/CaptionBoss.swf" );	}
	}
	public	static void	loadSe()
	{
		AsSoundManager.getInstance().loadSeResource(117, false);
	}

	//	解放
	public virtual void release()
	{
		// Each object is released and then nulled, so calling release() twice is harmless.
		if (_effectCapBoss != null) {
			_effectCapBoss.release();
			_effectCapBoss	= null;
		}
		if (_effectCapGameEnd != null) {
			_effectCapGameEnd.release();
			_effectCapGameEnd	= null;
		}
		if (_titleCapBoss != null) {
			_titleCapBoss.release();
			_titleCapBoss	= null;
		}
		if (_directEntrance != null) {
			_directEntrance.release();
			_directEntrance	= null;
		}
	}

	//	ボス情報の取得
	public void setBossInfo()
	{
		// The boss creature must already be registered with the manager. Spaces are removed from
		// the species name before it is used in captions.
		BattleMonster	loc_monster		= _manager.getMonster(_bossId);
		_bossName	= AScomp.replace(loc_monster.m_profMons.m_profSpecies.m_name, " ", "");
		_bossLv		= loc_monster.m_level.ToString();
	}

	//	エンカウント開始	
	public void startEncount()
	{
		_setPhase(_PHASE_ENCOUNT_START);
	}
	//	エンカウント終了判定	
	public bool isEncountEnd()
	{
		// Also true during the game-end phases, because their numbers are higher.
		return(_phase >= _PHASE_ENCOUNT_END);
	}
	//	勝ったとき	
	public void startSuccess()
	{
		_setPhase(_PHASE_SUCCESS_START);
	}
	//	負けたとき	
	public void startFailed(MovieClip btnMc, InOutWnd nextWnd, bool bEscapeBoss, BattleFailedCaption.FAIL_STATE failedStatus)
	{
		_nextBtnMc		= btnMc;
		_nextWnd		= nextWnd;
		_bEscapeBoss	= bEscapeBoss;
		_failedStatus	= failedStatus;
		_setPhase(_PHASE_FAILED_START);
	}
	//	逃げ出したとき	
	public void startEscape(MovieClip btnMc, InOutWnd nextWnd)
	{
		_nextBtnMc	= btnMc;
		_nextWnd	= nextWnd;
		_setPhase(_PHASE_ESCAPE_START);
	}
	//	退場開始	
	public void startStageOut()
	{
		_setPhase(_PHASE_STAGE_OUT);
	}
	//	退場判定	
	public bool isStageOutEnd()
	{
		return(_phase >= _PHASE_END);
	}

	//	phase変更
	protected void _setPhase(int phase)
	{
		// Setting the current phase again does nothing, so a setup method cannot run twice in a
		// row.
		if (_phase != phase) {
			_phase	= phase;

			switch (_phase) {
			case _PHASE_ENCOUNT_START:		_changeEncountStart();		break;
			case _PHASE_ENCOUNT_CAPTION:	_changeEncountCaption();	break;
			case _PHASE_ENCOUNT_WAIT:		_changeEncountWait();		break;
			case _PHASE_SUCCESS_START:		_changeSuccessStart();		break;
			case _PHASE_FAILED_START:		_changeFailedStart();		break;
			case _PHASE_ESCAPE_START:		_changeEscapeStart();		break;
			case _PHASE_STAGE_OUT:			_changeStageOut();			break;
			case _PHASE_ENCOUNT_END:		_changeEncountEnd();		break;
			}
		}
	}
	//	制御	
	public void control()
	{
		switch (_phase) {
		case _PHASE_ENCOUNT_START:		_controlEncountStart();		break;
		case _PHASE_ENCOUNT_CAPTION:	_controlEncountCaption();	break;
		case _PHASE_ENCOUNT_WAIT:		_controlEncountWait();		break;
		case _PHASE_SUCCESS_START:		_controlSuccessStart();		break;
		case _PHASE_FAILED_START:		_controlFailedStart();		break;
		// Escape shares the failure step: both wait for the game-end caption and then open the
		// next-button window.
		case _PHASE_ESCAPE_START:		_controlFailedStart();		break;
		case _PHASE_STAGE_OUT:			_controlStageOut();			break;
		}
	}

	//	Phase変更処理(Encount開始変更処理)
	protected virtual void _changeEncountStart()
	{
		// Everything switched off here is switched back on later: AI in _changeEncountWait, and
		// the background direct flag and pickup in _changeEncountEnd.
		_manager.m_battleParam.StopScroll();
		_manager.bEnableAI	= false;
		_manager.m_battleParam.m_bgManager.m_bDirect = true;
		_manager.m_bEnablePickup = false;

		//	雷音
		AsSoundManager.getInstance().playSe(27, 1.0f, 2, 0);

		//	エンカウントエフェクト用配置のオフセット修正
		_createFormation();

		//	ボスエントランスDirectを作成
		_createDirectBossEntrance(_manager.getCreatures(_MODE_ENEMY));
		// The camera is built after the entrance direct because it takes its target offset from
		// that direct.
		_createBossEncountCamera();

		//	ボスタイトル字幕を作成
		_createTitleCapBoss();
	}

	//	配置のオフセットを直す
	protected virtual void	_createFormation()
	{
		//	配置は、Bossは 1228.8 + スクロール位置、他は同じだけずらす
		BattleMonster	loc_bossMonster		= _manager.getMonster(_bossId);
		// Example: with scroll 200 and the boss at x 1000, the boss goes to 1428.8. Every enemy,
		// the boss included, then moves by 428.8 in both formation and current position, so their
		// spacing is kept.
		float	loc_bossLeftPos		= 1228.8f + _manager.m_battleParam.m_bgInfo.m_scrollPos;
		float	loc_reviseVal		= loc_bossLeftPos - loc_bossMonster.m_posX;
	
		ArrayList	loc_aBattleCreature	= _manager.getCreatures(_MODE_ENEMY);
		foreach (BattleMonster loc_monster in loc_aBattleCreature) {
			loc_monster.addFormationPos(loc_reviseVal, 0);
			loc_monster.m_posX	+= loc_reviseVal;
		}
	}

	protected virtual	float	m_directScale
	{
		// Shared by the entrance direct and the camera's zoom target; subclasses may override it.
		get{	return(1.3f);	}
	}

	//	ボスエントランスDirectを作る
	protected virtual void _createDirectBossEntrance(ArrayList aEnemy)
	{
		_directEntrance	= new DirectBossEntrance(_bossId, aEnemy, _manager.m_effectManager, _manager.m_battleParam.getPrioritySpr(113), m_directScale);
	}

	//	ボスエンカウントエフェクト用BG制御
	protected virtual void _createBossEncountCamera()
	{
		_bossEncountCamera	= new BossEncountEffect(_manager.m_battleParam.m_bgManager, BossEncountEffect.MOVE_SCALE_OFFSET, m_directScale, _directEntrance.calcTargetOffset());
		_bossEncountCamera.startEffect();
	}

	//	ボスタイトル字幕を作る
	protected virtual void _createTitleCapBoss()
	{
		MovieClip	loc_mc	= ResourceManager.getInstance().createResource("BossTitle", m_capMiddleBossNameSwfPath);
		// The title is the space-stripped boss name followed by message 1129, so setBossInfo must
		// run first.
		TextControl.setText(((DisplayObjectContainer)loc_mc).getChildByTree("bossTitleMc.textMc.textDt"), (_bossName+MessageManager.getInstance().getMessage(1129)));
		_titleCapBoss	= new EffectInStayOut(loc_mc, _manager.m_battleParam.getPrioritySpr(105), null);
	}

	//	エンカウント開始の制御
	protected void _controlEncountStart()
	{
		// With no camera the zoom is skipped, and the caption phase follows at once.
		if (_bossEncountCamera == null) {
			_setPhase(_PHASE_ENCOUNT_CAPTION);
			return;
		}

		_bossEncountCamera.control();
		if (_bossEncountCamera.isMove() == false) {
			_setPhase(_PHASE_ENCOUNT_CAPTION);
		}
	}

	//	エンカウント説明の開始
	protected void _changeEncountCaption()
	{
		// The entrance direct starts playing only now, after the zoom has finished.
		_directManager.addDirect(_directEntrance);
	}

	//	エンカウント説明の制御
	protected void _controlEncountCaption()
	{
		if (_directManager.isPlaying() == false) {
			// Clearing the reference means release() will not release the direct once it has been
			// handed over and played.
			_directEntrance	= null;
			_setPhase(_PHASE_ENCOUNT_WAIT);
		}
	}

	//	エンカウント終了待ちに移行(ボスタイトル字幕表示開始、BG移動開始)
	protected void _changeEncountWait()
	{
		if (_titleCapBoss != null) {
			_titleCapBoss.playIn();
		}
		// AI comes back on as the title appears, and the camera starts returning to the offset
		// supplied by the owner.
		_manager.bEnableAI = true;
		if (_cbWait != null) {
			_cbWait();
		}
		if (_bossEncountCamera != null) {
			_bossEncountCamera.returnEffect(_calcBgScaleOffset(true));
		}
	}

	//	エンカウント終了の制御
	protected virtual void _controlEncountWait()
	{
		if (_bossEncountCamera == null) {
			_setPhase(_PHASE_ENCOUNT_END);
			return;
		}

		_bossEncountCamera.control();
		if (_bossEncountCamera.isMove() == false) {
			_setPhase(_PHASE_ENCOUNT_END);
		}
	}

	//	(ボス)勝利Direct開始	
	protected void _changeSuccessStart()
	{
		//	タイトルボスを消す
		if (_titleCapBoss != null) {
			_titleCapBoss.playOut();
		}

		MessageManager	loc_msgMgr	= MessageManager.getInstance();

		//	Jingle
		AsSoundManager.getInstance().playMe(1, 1.0f, true, false);

		// The victory caption is added and the boss caption plays in at once, unlike the failure
		// path, where the boss caption is delayed.
		_effectCapGameEnd	= new EffectCaptionBossVictory(ResourceManager.getInstance().createResource("BossVictoryMc", m_capBossVictorySwfPath), _manager.m_battleParam.getPrioritySpr(113), 90);
		_manager.m_effectManager.addEffect(_effectCapGameEnd);
		_effectCapBoss	= new EffectCaptionBoss(ResourceManager.getInstance().createResource("BossDefeat1", m_capMiddleBossNameSwfPath), _manager.m_battleParam.getPrioritySpr(113), _bossName, (loc_msgMgr.getMessage(1602)+_bossLv), loc_msgMgr.getMessage(1126), loc_msgMgr.getMessage(1132), (int)ASutil.Calc15FrameRateTo(25));
		_manager.m_effectManager.addEffect(_effectCapBoss);
		_effectCapBoss.playIn();

		// Example: at 2 progress frames per call, the 60 frames run out after 30 calls, and
		// stage-out begins without any input.
		_gameEndFrame	= 60;
	}

	//	(ボス)勝利待機待ちの制御
	protected void _controlSuccessStart()
	{
		_gameEndFrame	-= ASutil.GetProgressFrame();
		if (_gameEndFrame <= 0) {
			_setPhase(_PHASE_STAGE_OUT);
		}
	}

	//	(ボス)撃破or逃亡開始
	protected void _changeFailedStart()
	{
		//	タイトルボスを消す
		if (_titleCapBoss != null) {
			_titleCapBoss.playOut();
		}

		MessageManager	loc_msgMgr	= MessageManager.getInstance();

		//	Jingle
		AsSoundManager.getInstance().playMe(0, 1.0f, true, false);

		_effectCapGameEnd	= new EffectCaptionBossVictory(ResourceManager.getInstance().createResource("BossDefeatMc", m_capBossDefeatSwfPath), _manager.m_battleParam.getPrioritySpr(113), 60);
		_manager.m_effectManager.addEffect(_effectCapGameEnd);
		// Escape changes both messages and the clip linkage. The boss caption is created here but
		// added to the effect manager only later, in _controlFailedStart.
		int		loc_msgIdx1	= (_bEscapeBoss == false) ? 1127 : 1128;
		int		loc_msgIdx2	= (_bEscapeBoss == false) ? 1132 : 1131;
		string	loc_linkName	= (_bEscapeBoss == false) ? "BossLeave1" : "BossEscapeMc";
		_effectCapBoss	= new EffectCaptionBoss(ResourceManager.getInstance().createResource(loc_linkName, m_capMiddleBossNameSwfPath), _manager.m_battleParam.getPrioritySpr(113), _bossName, (loc_msgMgr.getMessage(1602)+_bossLv), loc_msgMgr.getMessage(loc_msgIdx1), loc_msgMgr.getMessage(loc_msgIdx2), -1, _failedStatus);

		_gameEndFrame	= 60;
	}

	//	(ボス)撃破or逃亡待機待ちの制御
	protected void _controlFailedStart()
	{
		// Nothing happens until the game-end caption requests release. Then 60 frames count down
		// before the boss caption is restarted and shown.
		if (_effectCapGameEnd.m_bRequestRelease == true) {
			//	少し待って呼称変更の文字を表示
			if (_gameEndFrame > 0) {
				_gameEndFrame	-= ASutil.GetProgressFrame();
				if (_gameEndFrame <= 0) {
					_effectCapBoss.countSttart();	//	各Phaseのカウント初期化
					_effectCapBoss.playIn();
					_manager.m_effectManager.addEffect(_effectCapBoss);
				}
			}

			//	最初のopen直後に入力が行われないように
			if (_gameEndFrame <= 0 && _nextWnd.IsOpen() == false && AsSoundManager.getInstance().isPlayMe() == false) {
				ArrayList	aBtnClipInfo	= new ArrayList();
				aBtnClipInfo.Add( new BtnClipInfo(0, (((DisplayObjectContainer)_nextBtnMc).getChildByName("AnimBtn") as MovieClip), null) );
				_nextWnd.Open(
					aBtnClipInfo,
					delegate(InOutWnd wnd) {
						_effectCapBoss.playOut();
						wnd.Close(null);
						_setPhase(_PHASE_STAGE_OUT);
					}
				);
			}

			// Once release has been requested, the window is updated every frame, whether or not
			// it is open.
			_nextWnd.Control();
		}
	}

	//	(ボス)逃亡開始
	protected void _changeEscapeStart()
	{
		//	タイトルボスを消す
		if (_titleCapBoss != null) {
			_titleCapBoss.playOut();
		}

		MessageManager	loc_msgMgr	= MessageManager.getInstance();

		//	Jingle
		AsSoundManager.getInstance().playMe(0, 1.0f, true, false);

		// Reached only through startEscape, which leaves _bEscapeBoss and _failedStatus as they
		// were.
		_effectCapGameEnd	= new EffectCaptionBossVictory(ResourceManager.getInstance().createResource("BossFailureMc", m_capBossDefeatSwfPath), _manager.m_battleParam.getPrioritySpr(113), 60);
		_manager.m_effectManager.addEffect(_effectCapGameEnd);

		_effectCapBoss	= new EffectCaptionBoss(ResourceManager.getInstance().createResource("BossEscapeMc", m_capMiddleBossNameSwfPath), _manager.m_battleParam.getPrioritySpr(113), _bossName, loc_msgMgr.getMessage(1602)+_bossLv, loc_msgMgr.getMessage(1128), loc_msgMgr.getMessage(1131), -1, _failedStatus);

		_gameEndFrame	= 60;
	}

	//	退場開始	
	protected virtual void _changeStageOut()
	{
		//	フィールドクエストを終了させる
		if (_manager.m_battleParam.m_resultFlag == 0) {
			// Result 0 ends with the quest-out direct, or with a standing pose when scrolling is
			// stopped; any other result uses the failure direct.
			if (_manager.m_battleParam.m_bgInfo.m_bStopScroll == false) {
				_directManager.addDirect(new DirectQuestOut(_manager, _manager.m_battleParam.m_bgManager));
			} else {
				//	車両のモーションを直接変える。
				_manager.getCarriage().changeMotion(0);
				_manager.setMotion(_MODE_PARTY, "stay");
			}
		} else {
			_directManager.addDirect(new DirectQuestOutFailue(_manager));	//逃げる,倒される
		}

		if (_manager.m_battleParam.m_resultFlag == 2) {
			if (_titleCapBoss != null) {
				_titleCapBoss.playOut();
			}
		}
	}

	//	退場進行チェック	
	protected virtual void _controlStageOut()
	{
		if (_effectCapGameEnd != null) {
			// Restarts the boss caption's count on every call where _PhaseOut() returns true.
			if (_effectCapGameEnd._PhaseOut() == true) {
				_effectCapBoss.countSttart();
			}
		}

		//	Direct終了	
		if (_directManager.isPlaying() == false) {
			// Stage-out ends when no direct is playing; BossBattle waits for this through
			// isStageOutEnd.
			_setPhase(_PHASE_END);
		}
	}

	//	エンカウント終了	
	protected void _changeEncountEnd()
	{
		_manager.m_battleParam.m_bgManager.m_bDirect = false;
		_manager.m_bEnablePickup = true;
	}
}
