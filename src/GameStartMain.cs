/*
 * Drives the title screen and the boot-time loading sequence as two frame-polled state machines.
 * GameStartMain loads the title assets, plays the intro animation with tap-to-skip, then enables
 * the start, cache-clear, inquiry, account-login and Google buttons. Each button either moves it
 * to another phase or opens a dialog, and any route that starts the game stores the choice in
 * _selectPhase and plays the exit animation until m_bExit turns true. In both classes a phase
 * change runs an entry handler once, while the owner's per-frame control() call runs the current
 * phase's poll handler. InitialLoadingProcess chains network requests, SDK setup, asset and patch
 * loading, publishes a progress fraction to AsMain, and signals completion by returning false from
 * control().
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
/// <summary>
/// Title-screen sprite whose caller must call control() every frame and read m_bExit and
/// m_selectPhase to learn when and how the screen ended; release() tears down every button, window
/// and clip it created.
/// </summary>
public class GameStartMain : pumpkin.display.Sprite
{
	//------------------------------------------------------------------------------
	public const int SELECT_PHASE_NONE			 = 0;
	/// <summary>
	/// Values written to _selectPhase by _setGameStart and read back through m_selectPhase; the
	/// shown code only ever stores SELECT_PHASE_GAMESTART.
	/// </summary>
	public const int SELECT_PHASE_GAMESTART		 = 1;// ゲーム開始
	public const int SELECT_PHASE_MINIGAME		 = 2;// ミニゲーム
	//------------------------------------------------------------------------------
	private const int _PHASE_NONE				= 0;
	/// <summary>
	/// Phase ids: _Step runs the matching _StepXxx entry handler once per change, and control()
	/// runs the matching _ControlXxx handler each frame.
	/// </summary>
	private const int _PHASE_LOADING			= 1;
	private const int _PHASE_TITLE				= 2;
	private const int _PHASE_TITLE_SKIP			= 4;
	private const int _PHASE_SELECT				= 5;
	private const int _PHASE_AGREEMENT			= 10;
	private const int _PHASE_BACKUP_PRELOGIN	= 21;
	private const int _PHASE_BACKUP_SESSION_CREATE = 22;
	private const int _PHASE_BACKUP_SESSION_UPDATE = 23;
	private const int _PHASE_BACKUP_RESULT		= 24;
	private const int _PHASE_CONTACT			= 30;
	private const int _PHASE_ACCOUNT_LOGIN		= 40;
	// 退場
	private const int _PHASE_OUT				= 99;
	private const int _PHASE_EXIT				= 100;
	/// <summary>
	/// Frame label picked by _cbSkipTitle for _ControlTitleSkip to jump to; an empty string means
	/// no jump is pending.
	/// </summary>
	protected string _skipLabel					= string.Empty;
	//------------------------------------------------------------------------------
	// ゲーム開始ボタンのラベル
	private const string _LABEL_GOOGLE_LOGON	= "on";
	/// <summary>
	/// Frame labels on the Google icon clip, chosen from SocialWrapper.isAuthenticated when the
	/// button is built and again after each sign-in or sign-out.
	/// </summary>
	private const string _LABEL_GOOGLE_LOGOFF	= "off";
	// いろいろトグリング
	private static bool	_SKIP_ENABLE = true;
	//------------------------------------------------------------------------------
	private int							_phase;
	/// <summary>
	/// Result of the screen, set just before entering _PHASE_OUT.
	/// </summary>
	private int							_selectPhase;
	/// <summary>
	/// When true, loading goes straight to _PHASE_SELECT and the intro animation never plays.
	/// </summary>
	private bool						_bResume;
	private pumpkin.display.MovieClip	_titleMc;
	/// <summary>
	/// Full-screen wall button that catches taps to skip the intro; it exists only between the
	/// first _StepTitle and the moment _ControlTitle sees the "stay" label.
	/// </summary>
	protected ButtonWall				_buttonSkip;
	private ButtonBase					_gameStartBtn;
	/// <summary>
	/// Holds the cache-clear, inquiry and account-login buttons, which _setButtonEnable switches on
	/// and off together with the start and Google buttons.
	/// </summary>
	private List<ButtonBase>			_aButton;
	private AccountLoginAuthentication	_accountLoginWindow;
	private ButtonBase					_googleBtn;
	private WindowWebViewScreen			_webViewWindow;
	private WindowYesNoWindow			_confirmWnd;
	private AgreementView				_agreementView;
	private WindowYesNoWindow			_inquiryWindow;
	/// <summary>
	/// Guards the looping logo animations so returning to _PHASE_SELECT from a dialog phase does
	/// not restart them.
	/// </summary>
	private bool						_bTitleAnmRun;
	private WindowYesNoWindow			_cacheClearWindow;
	private WindowYesNoWindow			_cacheClearExecutedWindow;
	//------------------------------------------------------------------------------
	public bool				m_bExit			{ get {return _phase == _PHASE_EXIT;} }
	/// <summary>
	/// Only meaningful once m_bExit is true; before that it stays at 0, SELECT_PHASE_NONE.
	/// </summary>
	public int				m_selectPhase	{ get {return _selectPhase;} }
	//==============================================================================
	/**
	 * コンストラクタ
	 * タイトルということもあり、read系を事前に呼び出しておく
	 */
	//------------------------------------------------------------------------------
	public GameStartMain(bool bResume)
	{
		_aButton = new List<ButtonBase>();
		_bResume = bResume;

		// The device status overlay stays hidden during loading and the intro, and _StepSelect
		// shows it again.
		ProcessMain.getInstance().visibleDeviceStatus(false);
		ProcessMain.getInstance().firstPreload();
		// _phase starts at 0 (_PHASE_NONE), so this first _Step is never ignored and its handler
		// queues the title resource loads.
		_Step( _PHASE_LOADING );
	}

	//==============================================================================
	/*!
	 * @brief 開放
	 */
	//------------------------------------------------------------------------------
	public void release()
	{
		// ボタン削除
		if (_gameStartBtn != null) {
			// Buttons are taken out of ButtonManager first, then the dialogs are released, then
			// the title clip and finally this sprite are detached from their parents; each field
			// is nulled so a second call skips the work.
			ButtonManager.getInstance().delButton(_gameStartBtn, true);
		}
		_gameStartBtn = null;
		// キャッシュ削除
		if (_cacheClearWindow != null) {
			_cacheClearWindow.release();
		}
		_cacheClearWindow = null;
		if (_cacheClearExecutedWindow != null) {
			_cacheClearExecutedWindow.release();
		}
		_cacheClearExecutedWindow = null;
		// ボタン削除
		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton.Clear();
		if (_googleBtn != null) {
			ButtonManager.getInstance().delButton(_googleBtn, true);
			_googleBtn = null;
		}
		// 利用規約
		if (_agreementView != null) {
			_agreementView.release();
		}
		_agreementView = null;
		// 問い合わせ
		if (_inquiryWindow != null) {
			_inquiryWindow.release();
			_inquiryWindow = null;
		}
		// コンタクト
		if (_webViewWindow != null) {
			_webViewWindow.release();
			_webViewWindow = null;
		}
		// ウィンドウ削除
		if (_confirmWnd != null) {
			_confirmWnd.release();
			_confirmWnd = null;
		}
		// ムービー削除
		if (_titleMc != null && _titleMc.parent != null) {
			// The title clip is only detached when it was actually added, which happens once
			// loading has finished.
			_titleMc.parent.removeChild(_titleMc);
		}
		// 自分の削除
		if (parent != null) {
			parent.removeChild(this);
		}
	}

	//==============================================================================
	/*!
	 * @brief フェーズを更新
	 */
	//------------------------------------------------------------------------------
	public void _Step(int phase)
	{
		// Re-entering the current phase does nothing, so entry handlers run only on a real change.
		// _phase is assigned before the handler runs, so a handler may call _Step itself and the
		// inner phase wins; for example _ControlTitleSkip steps back to _PHASE_TITLE, which runs
		// _StepTitle again.
		if (_phase == phase)
			return;
		_phase = phase;
		// A phase with no case here still becomes the current phase but runs no entry work.
		switch (phase) {
		case _PHASE_LOADING:			_StepLoading();				break;
		case _PHASE_TITLE:				_StepTitle();				break;
		case _PHASE_TITLE_SKIP:			_StepTitleSkip();			break;
		case _PHASE_SELECT:				_StepSelect();				break;
		case _PHASE_BACKUP_PRELOGIN:	_StepBackupPreLogin();		break;
		case _PHASE_BACKUP_SESSION_CREATE:		_StepBackupSessionCreate();	break;
		case _PHASE_BACKUP_SESSION_UPDATE:		_StepBackupSessionUpdate();	break;
		case _PHASE_BACKUP_RESULT:		_StepBackupResult();	break;
		case _PHASE_AGREEMENT:			_StepAgreement();			break;
		case _PHASE_CONTACT:			_StepContact();				break;
		case _PHASE_ACCOUNT_LOGIN:	_StepAccountLogin();		break;
		case _PHASE_OUT:				_StepOut();					break;
		case _PHASE_EXIT:				_StepExit();				break;
		default:
			break;
		};
	}

	//==============================================================================
	/*!
	 * @brief コントロール
	 */
	//------------------------------------------------------------------------------
	public void control()
	{
		// Per-frame poll for the current phase; several phases poll nothing and wait for a network
		// or window callback to call _Step.
		switch( _phase ) {
		case _PHASE_LOADING:		_ControlLoading();				break;
		case _PHASE_TITLE:			_ControlTitle();				break;
		case _PHASE_TITLE_SKIP:		_ControlTitleSkip();			break;
		case _PHASE_SELECT:			_ControlSelect();				break;
		case _PHASE_BACKUP_PRELOGIN:	_ControlBackupPreLogin();		break;
		case _PHASE_BACKUP_SESSION_CREATE:		_ControlBackupSessionCreate();	break;
		case _PHASE_BACKUP_SESSION_UPDATE:		_ControlBackupSessionUpdate();	break;
		case _PHASE_BACKUP_RESULT:				_ControlBackupResult();	break;
		case _PHASE_AGREEMENT:		_ControlAgreement();			break;
		case _PHASE_CONTACT:		_ControlContact();				break;
		case _PHASE_ACCOUNT_LOGIN:		_ControlAccountLogin();			break;
		case _PHASE_OUT:			_ControlOut();					break;
		case _PHASE_EXIT:			_ControlExit();					break;
		};
		
		// Dialog windows are ticked after the phase handler whatever the phase, because the
		// cache-clear and social-failure dialogs open while the screen stays in _PHASE_SELECT.
		if (_confirmWnd != null) {
			_confirmWnd.control();
		}
		if (_cacheClearWindow != null) {
			_cacheClearWindow.control();
		}
		if (_cacheClearExecutedWindow != null) {
			_cacheClearExecutedWindow.control();
		}
	}

	//##############################################################################
	/*!
	* @brief Loading
	*/
	//------------------------------------------------------------------------------
	private void _StepLoading()
	{
		// 必要なリソースをロードします
		ResourceManager.getInstance().load("Title/Title.swf");
		ResourceManager.getInstance().load("UserInterface/UI_AccountAuthentication.swf");
		// The title BGM that _StepSelect later plays.
		AsSoundManager.getInstance().loadBgmResource((int)MR2.BgmList.R_BGM_003);
		AsSoundManager.getInstance().loadBgmResource((int)MR2.BgmList.R_BGM_003);
	}

	//------------------------------------------------------------------------------
	private void _ControlLoading()
	{
		// Waits until every queued resource has loaded; the _Step calls at the end change the
		// phase, so this body builds the screen only once.
		if( ResourceManager.getInstance().isLoaded() ) {
			
			_titleMc		= ResourceManager.getInstance().createResource("titleMc", "Title/Title.swf");
			_titleMc.x		= 512;
			_titleMc.y		= 288;
			addChild(_titleMc);
			
			// マスクを掛ける
			_titleMc.getChildByTree("logoSetMc.titleMc.titleLight").setMask(_titleMc.getChildByTree("logoSetMc.titleMc.maskMc"));

			// バージョン表示
			TextControl.setText( _titleMc.getChildByTree("versionMc.textDt"), MessageManager.getInstance().getMessage(2122) + BundleVersion.getClientVersion() );

			ButtonManager	btnMng			= ButtonManager.getInstance();

			//==================================================
			// ゲーム開始ボタンの作成
			_gameStartBtn = btnMng.createButton(
				_titleMc.getChildByName("playBtn") as pumpkin.display.MovieClip,
				_cbGameStartButton
			);
			btnMng.addButton(_gameStartBtn);

			pumpkin.display.MovieClip	btnOtherMc	= _titleMc.getChildByName("btnOtherMc") as pumpkin.display.MovieClip;
			
			//==================================================
			// プレイヤーのユーザID(inquiryId)を指定
			string	txt	= string.Empty;
			// The inquiry id is shown only for a returning player with a nonzero id; otherwise the
			// text field is set to an empty string.
			if( ProfileSystem.m_profileUser.m_bNewGame == false && ProfileSystem.getInstance().m_inquiryId != 0 ) {
				txt	= MessageManager.getInstance().getMessage(2123)+ProfileSystem.getInstance().m_inquiryId;
			}
			TextControl.setText( btnOtherMc.getChildByTree("idTextMc.textDt"), txt );

			//==================================================
			// キャッシュ削除ボタン
			pumpkin.display.MovieClip	cleanCacheBtnMc = btnOtherMc.getChildByTree("clearCacheBtn") as pumpkin.display.MovieClip;
			// These three buttons are kept only in _aButton, which release() and _setButtonEnable
			// walk.
			_aButton.Add(btnMng.createButton(
				cleanCacheBtnMc,
				_cbCleanCache
			));

			//==================================================
			// 問い合わせボタン
			pumpkin.display.MovieClip	contactBtnMc = btnOtherMc.getChildByTree("inquiryBtn") as pumpkin.display.MovieClip;
			_aButton.Add(btnMng.createButton(
				contactBtnMc,
				_cbInquiry
			));

			//==================================================
			// アカウントログインボタンの作成
			pumpkin.display.MovieClip	accountLoginBtnMc	= btnOtherMc.getChildByTree("accountLoginButton") as pumpkin.display.MovieClip;
			_aButton.Add(btnMng.createButton(
				accountLoginBtnMc,
				_onPressAccountLoginButton
			));


			//==================================================
			// Googleボタンの作成
			pumpkin.display.MovieClip	googleBtnMc	= btnOtherMc.getChildByTree("googlePlayBtn") as pumpkin.display.MovieClip;
			// ボタンの表示状態を設定
			ZnUtils.StopLabel( googleBtnMc.getChildByName("googlePlayIconMc"), SocialWrapper.getInstance().isAuthenticated ? _LABEL_GOOGLE_LOGON : _LABEL_GOOGLE_LOGOFF);
			// The Google button is held in its own field so _cbGoogle and _cbSocial can change its
			// icon label later.
			_googleBtn = new ButtonBase(googleBtnMc, _cbGoogle);
			btnMng.addButton(_googleBtn);

			//==================================================

			_setButtonEnable(false);

			//==================================================
			// 次へ進む
			if( _bResume ) {
				// All buttons were just disabled; _StepSelect enables them, whether it is reached
				// now on resume or later after the intro.
				_Step( _PHASE_SELECT );
			}
			else {
				_Step( _PHASE_TITLE );
			}
		}
	}
	
	//##############################################################################
	/*!
	* @brief タイトル
	*/
	//------------------------------------------------------------------------------
	private void _StepTitle()
	{
		// The entry work runs only while the clip sits on its "stop" label, which is the case on
		// first entry. When _ControlTitleSkip re-enters this phase the clip is on another label,
		// so the fade and the skip button are not set up twice.
		if( AScomp.currentFrameLabel(_titleMc) == "stop" ) {
			// フェードを終える
			ProcessMain.getInstance().fadeIn( 0 );

			// タイトルを開始
			ZnUtils.playLabel(_titleMc, "in");
			
			// アニメ割り込み用ウォールボタン
			if( _SKIP_ENABLE ) {
			    // Inside this branch ButtonManager is also switched on globally, so taps reach the
			    // wall while the other buttons are still disabled.
			    _buttonSkip = new ButtonWall(_cbSkipTitle);
			    _buttonSkip.m_bSe = false;
				ButtonManager.getInstance().addButton( _buttonSkip, 0 );
				ButtonManager.getInstance().enable(true);
				_buttonSkip.enable(true);
			}
		}
	}

	//------------------------------------------------------------------------------
	private void _ControlTitle()
	{
		// Ends the intro only when the clip has reached "stay" and no fade is running, so a skip
		// to "stay" with its black fade must finish first.
		if( AScomp.currentFrameLabel(_titleMc) == "stay" && ProcessMain.getInstance().isFadeStop() ) {
			// アニメ割り込み用ウォールボタンを削除
			if( _buttonSkip != null ) {
				ButtonManager.getInstance().delButton(_buttonSkip, true);
				_buttonSkip.release();
				_buttonSkip	= null;
			}
			_Step( _PHASE_SELECT );
		}
	}
	
	//------------------------------------------------------------------------------
	/**
	 * アニメーションスキップ
	 */
	//------------------------------------------------------------------------------
	private void _cbSkipTitle(ButtonBase btn, AsPoint pt)
	{
		// The wall button can still fire during _PHASE_TITLE_SKIP; this check stops a second skip
		// until the first jump completes.
		if( _phase != _PHASE_TITLE ) {
			return;
		}
		// フェード中はスキップしない
		if( ProcessMain.getInstance().isFadeStop() == false ) {
			return;
		}
		
		// Current frame and the frame of the "stay" label; if the clip has no "stay" label
		// frameStay stays 0 and the check below always returns.
		int	now		= (_titleMc as pumpkin.swf.MovieClipPlayer).currentFrame;
		int	frameStay	= 0;
		foreach( pumpkin.swf.FrameLabel label in (_titleMc as pumpkin.swf.MovieClipPlayer).currentLabels ) {
			if( label.name == "stay" ) {
				frameStay	= label.frame;
				break;
			}
		}
		// 残りのスキップフレームが2以下だったらスキップ処理はいらない
		if( now+2  >= frameStay ) {
			return;
		}
		
		string	labelPre	= string.Empty;
		// Walks the labels in array order and keeps the name of the first one whose frame is more
		// than two frames ahead, or the last label if none is. Example: labels logo1Stay 50,
		// logo2Stay 120, stay 200 with now 60: 60 < 48 fails, 60 < 118 holds, so labelPre is
		// logo2Stay.
		for( int i = 0 ; i < (_titleMc as pumpkin.swf.MovieClipPlayer).currentLabels.Length ; ++i ) {
			pumpkin.swf.FrameLabel	label	= (_titleMc as pumpkin.swf.MovieClipPlayer).currentLabels[i];
			labelPre	= label.name;
			if( now < label.frame-2 ) {
				break;
			}
		}
		
		// Only these four labels are jump targets; any other name leaves the animation running
		// unchanged.
		if( labelPre == "logo1Stay" || labelPre == "logo2Stay" || labelPre == "logo3Stay" || labelPre == "stay" ) {
			_skipLabel	= labelPre;
			_Step(_PHASE_TITLE_SKIP);
		}
	}
	
	//------------------------------------------------------------------------------
	/**
	 * アニメーションスキップ
	 */
	//------------------------------------------------------------------------------
	private void _StepTitleSkip()
	{
		// Only the jump to the final "stay" pose is hidden behind a fade to black; the logo jumps
		// cut directly.
		if( _skipLabel == "stay" ) {
			ProcessMain.getInstance().fadeOut( 2, Fade.FadeType.Black );
		}
	}
	
	//------------------------------------------------------------------------------
	/**
	 * アニメーションスキップ
	 */
	//------------------------------------------------------------------------------
	private void _ControlTitleSkip()
	{
		// Waits for any fade to stop, so for "stay" the jump happens while the screen is fully
		// black and is then faded back in.
		if( ProcessMain.getInstance().isFadeStop() ) {
			if( _skipLabel == "stay" ) {
				ProcessMain.getInstance().fadeIn( 2 );
			}
			// Clearing the label after the jump lets a later tap choose a new target.
			if( _skipLabel != string.Empty ) {
				ZnUtils.playLabel(_titleMc, _skipLabel);
				_skipLabel	= string.Empty;
			}
			// Returning to _PHASE_TITLE lets _ControlTitle detect "stay" and move on to selection.
			_Step(_PHASE_TITLE);
		}
	}

	//##############################################################################
	/*!
	* @brief 選択
	*/
	//------------------------------------------------------------------------------
	private void _StepSelect()
	{
		// フェード画像が表示されているときはセットして
		if( ProcessMain.getInstance().isFadeShow() ) {
			// Covers the resume path, where the screen may still be faded out because _StepTitle
			// never ran its fadeIn.
			ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);
		}

		// セキュリティ表示
		ProcessMain.getInstance().visibleDeviceStatus(true);
		// Starts the title BGM that was preloaded in _StepLoading.
		AsSoundManager.getInstance().playBgm((int)MR2.BgmList.R_BGM_003, 1000);

		// Freezes the main clip on its "stay" pose; the logo sub-clips keep animating on their
		// own.
		ZnUtils.StopLabel(_titleMc, "stay");
		if( !_bTitleAnmRun ) {
			ZnUtils.playLabel(_titleMc.getChildByTree("logoSetMc.titleMc"), "roop");
			ZnUtils.playLabel(_titleMc.getChildByTree("logoSetMc.titleSabMc"), "in");
			_bTitleAnmRun	= true;
		}

		// Every path that returns to selection re-enables the buttons that the dialog phases
		// disabled.
		_setButtonEnable(true);
	}

	//------------------------------------------------------------------------------
	private void _ControlSelect()
	{
	}
	
	//##############################################################################
	/*!
	* @brief ユーザ情報の紐付け確認開始
	*/
	//------------------------------------------------------------------------------
	private void _StepBackupPreLogin()
	{
		// First of three chained requests (prelogin, session create, session update); each
		// response callback starts the next step and the last one shows the result.
		NetMediator.getInstance().request( new NetTaskPrelogin(_cbRecievePrelogin));
	}

	//------------------------------------------------------------------------------
	private void _ControlBackupPreLogin()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecievePrelogin(NetResult res)
	{
		// The NetResult is not inspected, so the chain advances whatever the response.
		_Step(_PHASE_BACKUP_SESSION_CREATE);
	}

	
	//##############################################################################
	/*!
	* @brief セッション作成
	*/
	//------------------------------------------------------------------------------
	private void _StepBackupSessionCreate()
	{
		NetMediator.getInstance().request( new NetTaskNativeSessionCreate(_cbRecieveSessionCreate));
	}
	
	//------------------------------------------------------------------------------
	private void _ControlBackupSessionCreate()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecieveSessionCreate(NetResult res)
	{
		_Step(_PHASE_BACKUP_SESSION_UPDATE);
	}

	//##############################################################################
	/*!
	* @brief セッション更新
	*/
	//------------------------------------------------------------------------------
	private void _StepBackupSessionUpdate()
	{
		NetMediator.getInstance().request( new NetTaskNativeSessionUpdate(_cbRecieveSessionUpdate));
	}
	
	//------------------------------------------------------------------------------
	private void _ControlBackupSessionUpdate()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecieveSessionUpdate(NetResult res)
	{
		_Step(_PHASE_BACKUP_RESULT);
	}
	
	//------------------------------------------------------------------------------
	private void _StepBackupResult()
	{
		WindowYesNoWindowConfig	cfg	= new WindowYesNoWindowConfig();
		cfg.addCloseButton( MessageManager.getInstance().getMessage(_PHASE_AGREEMENT) );

		// 引き継ぐアカウントが見つからなかった
		if( ProfileSystem.m_profileUser.m_bNewGame == true )
		{
			// A player still flagged as new means no account was found to take over; closing the
			// message returns to selection.
			cfg.addClosedCallback(_cbBackupFailed);
			cfg.addTexts( new int[1]{1992} );
		}
		// バックアップを引き継いだ
		else
		{
			// 再開データを削除
			ProfileSystem.getInstance().m_battleResumData.clear();
			// The resume data of both battle kinds is cleared after a takeover.
			ProfileSystem.getInstance().m_multiBattleResumeData.clear();
			// ここにメンバー名の許諾判定を入れ込む
			GameStartMain.MemberNamePref	memberNamePref	= new GameStartMain.MemberNamePref();
			// Records the member-name approval so a later start-button press does not open the
			// agreement view.
			memberNamePref.confirmed();
			cfg.addClosedCallback(_cbBackupSuccess);
			cfg.addTexts( new int[1]{1991} );
		}
		
		// The window is ticked by control() and calls back the chosen handler when it is closed.
		_confirmWnd	= new WindowYesNoWindow(cfg);
	}
	
	//------------------------------------------------------------------------------
	private void _ControlBackupResult()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbBackupSuccess(WindowYesNoWindow wnd)
	{
		_confirmWnd.release();
		_confirmWnd	= null;
		// Taking over succeeded, so the game starts without going back to selection.
		_setGameStart(SELECT_PHASE_GAMESTART);
	}
	
	//------------------------------------------------------------------------------
	private void _cbBackupFailed(WindowYesNoWindow wnd)
	{
		_confirmWnd.release();
		_confirmWnd	= null;
		// Going back to _PHASE_SELECT re-enables the buttons through _StepSelect.
		_Step( _PHASE_SELECT );
	}
	//------------------------------------------------------------------------------
	protected void _cbSocialFailed(WindowYesNoWindow wnd)
	{
		_confirmWnd.release();
		_confirmWnd	= null;
		// Unlike the backup handlers this leaves the phase as it is and only re-enables the
		// buttons that _cbGoogle disabled.
		_setButtonEnable(true);
	}
	
	//##############################################################################
	/*!
	* @brief 利用規約開始
	*/
	//------------------------------------------------------------------------------
	private void _StepAgreement()
	{
		_setButtonEnable(false);
		// The view gets this sprite as its owner; _ControlAgreement ticks it and reads its result.
		_agreementView	= new AgreementView(this);
	}
	
	//------------------------------------------------------------------------------
	private void _ControlAgreement()
	{
		 if(_agreementView != null) {
			_agreementView.control();
			if( _agreementView.m_bEnd == true ) {
				// The approval flag is read before release() so the result survives tearing the
				// view down.
				bool	bAgreement	= _agreementView.m_bApproval;
				_agreementView.release();
				_agreementView	= null;
				
				if( bAgreement == true ) {
					// ここにメンバー名の許諾判定を入れ込む
					GameStartMain.MemberNamePref	memberNamePref	= new GameStartMain.MemberNamePref();
					// Approval is persisted, so _cbGameStartButton skips the agreement next time.
					memberNamePref.confirmed();

					_setGameStart(SELECT_PHASE_GAMESTART);
				}
				else {
					_Step( _PHASE_SELECT );
				}
			}
		}
	}
	
	//##############################################################################
	private void _StepContact()
	{
		// ボタンを無効化
		_setButtonEnable(false);

		// 問い合わせメールの送信確認
		string	confirmMsg = MessageManager.getInstance().getMessage(2774);
		// Inserts the stored inquiry mail address into the confirmation message through
		// string.Format.
		string	confirmTxt = string.Format(confirmMsg, ProfileSystem.getInstance().m_inquiryMailAddress);
		
		WindowYesNoWindowConfig	cfg	= new WindowYesNoWindowConfig();
		cfg.addTitle(2773);
		cfg.addTexts( new string[1]{confirmTxt} );
		cfg.addYesNoButton(1831, _PHASE_AGREEMENT);
		cfg.addClosedCallback(_onClosedInquiryWindow);
		// Kept in a field so the close callback and release() can release it.
		_inquiryWindow	= new WindowYesNoWindow(cfg);
	}
	
	//------------------------------------------------------------------------------
	private void _ControlContact()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _onClosedInquiryWindow(WindowYesNoWindow window)
	{
		if(window.m_bWasYes) {
			// Only a Yes answer opens the mail client; either answer returns to selection.
			sendInquiryMail();
		}
		_inquiryWindow.release();
		_inquiryWindow = null;

		// 選択画面へ戻る
		_Step( _PHASE_SELECT );
	}
	
	//------------------------------------------------------------------------------
	private void sendInquiryMail() {
		string	mailAddress = ProfileSystem.getInstance().m_inquiryMailAddress;
		// A "mailto:" URL hands the address to the device's mail handler.
		UnityEngine.Application.OpenURL("mailto:" + mailAddress);
	}
	
	//##############################################################################
	private void _StepAccountLogin()
	{
		// ボタンを無効化
		_setButtonEnable(false);

		// The window is built on this sprite's parent rather than on the sprite, and reports back
		// through _onClosedAccountLoginWindow.
		_accountLoginWindow	= new AccountLoginAuthentication(parent, _onClosedAccountLoginWindow);

	}
	
	//------------------------------------------------------------------------------
	private void _ControlAccountLogin()
	{
		// Ticked only during this phase; the close callback nulls the field and changes the phase.
		_accountLoginWindow.control();
	}
	
	//------------------------------------------------------------------------------
	private void _onClosedAccountLoginWindow(AccountLoginAuthentication.Button selectedButton, string mailAddress, string password)
	{
		// The entered credentials are stored on ProcessMain whichever button closed the window.
		ProcessMain.getInstance().m_inputMailAddress = mailAddress;
		ProcessMain.getInstance().m_inputPassword = password;

		_accountLoginWindow.release();
		_accountLoginWindow = null;
		
		if( selectedButton == AccountLoginAuthentication.Button.Login ) {
			// Login continues into the game, and later code can read the credentials from
			// ProcessMain.
			_setGameStart(SELECT_PHASE_GAMESTART);
		} else {
			// 選択画面へ戻る
			_Step( _PHASE_SELECT );
		}
	}
	
	//##############################################################################
	/*!
	* @brief 退場開始
	*/
	//------------------------------------------------------------------------------
	private void _StepOut()
	{
		AsSoundManager.getInstance().fadeOutBgm(_PHASE_BACKUP_PRELOGIN);
		// Plays the exit animation with all buttons disabled, so no further input changes
		// _selectPhase.
		ZnUtils.playLabel(_titleMc, "out");
		_setButtonEnable(false);
	}
	
	//------------------------------------------------------------------------------
	private void _ControlOut()
	{
		if( AScomp.currentFrameLabel(_titleMc) == "end" ) {
			// Once the clip reaches "end", m_bExit turns true for the owner.
			_Step( _PHASE_EXIT );
		}
	}
	
	//##############################################################################
	/*!
	* @brief 退場終了
	*/
	//------------------------------------------------------------------------------
	private void _StepExit()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _ControlExit()
	{
	}
	
	//==============================================================================
	/*!
	 * ゲーム開始ボタン押下
	 */
	//------------------------------------------------------------------------------
	private void _cbGameStartButton(ButtonBase buttonMc, AsPoint pt)
	{
		// ここにメンバー名の許諾判定を入れ込む
		GameStartMain.MemberNamePref	memberNamePref	= new GameStartMain.MemberNamePref();
		// The agreement view is shown until approval has been saved once; after that the start
		// button starts the game directly.
		if (memberNamePref.isConfirmed()) {
			_setGameStart(SELECT_PHASE_GAMESTART);
		} else {
			_Step( _PHASE_AGREEMENT );
		}
	}
	//------------------------------------------------------------------------------
	/**
	* ゲームスタートボタン
	*/
	private void _setGameStart(int nextPhase)
	{
		// _selectPhase is set before the exit phase starts, so it is valid by the time m_bExit
		// becomes true.
		_selectPhase	= nextPhase;
		_Step( _PHASE_OUT );
	}
	
	//------------------------------------------------------------------------------
	/**
	 * キャッシュクリア
	 */
	private void _cbCleanCache(ButtonBase btn, AsPoint pt)
	{
		WindowYesNoWindowConfig	cfg		= new WindowYesNoWindowConfig();
		cfg.addTexts(new int[1] { 2124 } );
		cfg.addYesNoButton(1, 2);
		cfg.addClosedCallback(_cbClearCacheYesNo);
		// The phase does not change; control() ticks this window and _cbClearCacheYesNo handles
		// its close.
		_cacheClearWindow = new WindowYesNoWindow(cfg);
	}
	
	//------------------------------------------------------------------------------
	/**
	 * キャッシュクリア
	 */
	private void _cbClearCacheYesNo(WindowYesNoWindow wnd)
	{
		// The answer is read before release() frees the window.
		bool bWasYes = _cacheClearWindow.m_bWasYes;
		_cacheClearWindow.release();
		_cacheClearWindow = null;
		if (bWasYes) {
			Patcher						patcher = ResourceManager.getInstance().m_patcher;
			// The cache is cleared right away and a confirmation window follows; the "No" answer
			// only closes the dialog.
			patcher.clearCache();

			// キャッシュクリアの完了メッセージ
			WindowYesNoWindowConfig	cfg		= new WindowYesNoWindowConfig();
			cfg.addTexts( new int[1] { 2125 } );
			cfg.addCloseButton(10);
			cfg.addClosedCallback(_cbClearCacheExecuted);
			// Also ticked by control() until _cbClearCacheExecuted releases it.
			_cacheClearExecutedWindow = new WindowYesNoWindow(cfg);
		}
	}
	
	//------------------------------------------------------------------------------
	/**
	 * キャッシュ消去完了
	 */
	private void _cbClearCacheExecuted(WindowYesNoWindow wnd)
	{
		_cacheClearExecutedWindow.release();
		_cacheClearExecutedWindow = null;
	}
	
	//------------------------------------------------------------------------------
	/**
	 * 問い合わせ
	 */
	private void _cbInquiry(ButtonBase btn, AsPoint pt)
	{
		// Entering _PHASE_CONTACT disables the buttons and opens the mail confirmation.
		_Step(_PHASE_CONTACT);
	}

	//------------------------------------------------------------------------------
	private void _onPressAccountLoginButton(ButtonBase btn, AsPoint pt) {
		// The account-login entry handler disables the buttons again, which has no further effect.
		_setButtonEnable(false);
		_Step(_PHASE_ACCOUNT_LOGIN);
	}
	
	//------------------------------------------------------------------------------
	/**
	 * googleボタン
	 */
	private void _cbGoogle(ButtonBase btn, AsPoint pt)
	{
		// ログイン済みなのか
		if( SocialWrapper.getInstance().isAuthenticated ) {
			// ログアウト処理かけて終り
			SocialWrapper.getInstance().SignOut();
			// Sign-out is immediate: the icon switches to "off" and the buttons stay enabled.
			ZnUtils.StopLabel( _googleBtn.getMc().getChildByName("googlePlayIconMc"), _LABEL_GOOGLE_LOGOFF);
		}
		// ログインしていなかった場合はログイン処理をかける
		else {
			// Buttons stay disabled until _cbSocial runs, via a success re-enable or the failure
			// window's close callback.
			_setButtonEnable(false);
			SocialWrapper.getInstance().Authenticate(_cbSocial);
		}
	}
	
	
	//------------------------------------------------------------------------------
	protected void _cbSocial(bool success)
	{
		//ボタンの表示を更新
		ZnUtils.StopLabel( _googleBtn.getMc().getChildByName("googlePlayIconMc"), SocialWrapper.getInstance().isAuthenticated ? _LABEL_GOOGLE_LOGON : _LABEL_GOOGLE_LOGOFF);
		
		// The success flag is not used; the decision rests on SocialWrapper.isAuthenticated after
		// the attempt.
		if( SocialWrapper.getInstance().isAuthenticated ) {
			//ボタンの有効化を戻す.
			_setButtonEnable(true);
		} else {
			
			WindowYesNoWindowConfig	cfg	= new WindowYesNoWindowConfig();
			cfg.addCloseButton( MessageManager.getInstance().getMessage(_PHASE_AGREEMENT) );
			cfg.addClosedCallback(_cbSocialFailed);
			cfg.addTexts( new int[1]{1994} );
			// Its close callback _cbSocialFailed re-enables the buttons.
			_confirmWnd	= new WindowYesNoWindow(cfg);
		}
	}
	
	//------------------------------------------------------------------------------
	private void _setButtonEnable(bool bEnable) {
		// ボタンの有効化
		_gameStartBtn.enable(bEnable);
		// Needs the start and Google buttons to exist, so it may only run after _ControlLoading
		// has built them.
		foreach(ButtonBase button in _aButton) {
			button.enable(bEnable);
		}
		_googleBtn.enable(bEnable);
	}

	//==============================================================================
	private class MemberNamePref
	{
		//------------------------------------------------------------------------------
		private	const string	_FILE_NAME	= "membername";

		//------------------------------------------------------------------------------
		public MemberNamePref()
		{
		}

		//------------------------------------------------------------------------------
		public void confirmed()
		{
			// Saves a table holding only bApproval = 1 under the "membername" file.
			TemporaryFile	file	= new TemporaryFile(_FILE_NAME, false);
			Hashtable	table	= new Hashtable();
			table["bApproval"]	= 1;
			file.save(table);
		}
		
		//------------------------------------------------------------------------------
		public bool isConfirmed()
		{
			TemporaryFile	file	= new TemporaryFile(_FILE_NAME, false);
			Hashtable	table	= file.load();
			// A missing key, which is what a never-approved player has, counts as not confirmed.
			if( table.ContainsKey("bApproval") == false ) {
				return false;
			}
			int	n	= AScomp.toInt(table["bApproval"]);
			// Any stored value of 1 or more counts as approved.
			return 1 <= n ? true : false;
		}
	}
}public class InitialLoadingProcess : ProcessBase
{
	/// <summary>
	/// Boot loading process: the constructor starts at _PHASE_LOAD_RES_FONT and each phase advances
	/// through _setPhase when its wait ends or its network callback fires, ending at _PHASE_END.
	/// </summary>
	protected const int	_PHASE_NONE					= 0;
	protected const int	_PHASE_WAIT_END				= 8;
	protected const int	_PHASE_END					= 9;
	protected const int	_PHASE_SOCIAL				= 10;
	protected const int	_PHASE_CAUTION				= 99;
	protected const int	_PHASE_LOAD_RES_FONT		= 100;
	protected const int	_PHASE_LOAD_URL				= 101;
	protected const int	_PHASE_LOAD_PRELOGIN		= 102;
	protected const int	_PHASE_PLUGINS_INITIAL_SEND	= 103;
	protected const int	_PHASE_SESSION_CREATE		= 104;
	protected const int	_PHASE_SESSION_UPDATE		= 105;
	protected const int	_PHASE_LOAD_LOADING			= 106;
	protected const int	_PHASE_BOOT_PATCH			= 107;
	protected const int	_PHASE_LOAD_DEBUG			= 109;
	protected const int	_PHASE_LOAD_SKILL			= 110;
	protected const int	_PHASE_LOAD_SPECIES			= 111;
	protected const int	_PHASE_LOAD_ICON			= 112;
	protected const int	_PHASE_LOAD_PLAYERPROFILE	= 113;
	/// <summary>
	/// Lower bound for the progress formula, one below the first loading phase, so the font phase
	/// already shows a nonzero fraction.
	/// </summary>
	protected const int	_PHASE_LOAD_MIN				= 99;
	/// <summary>
	/// With _PHASE_LOAD_MIN 99 the divisor is 113 - 99 + 1 = 15, so raising the maximum slows the
	/// reported progress.
	/// </summary>
	protected const int	_PHASE_LOAD_MAX				= 113;	// ここの数値が読み込みの割合に関わる
	//------------------------------------------------------------------------------
	protected static int	_MIN_LOADING_FRAME			= 30;
	//------------------------------------------------------------------------------
	protected int	_phase;
	protected int	_dispCautionFrame			= 90;
	//------------------------------------------------------------------------------
	protected int	_loadFrameCount;
	//------------------------------------------------------------------------------
	public override int m_processId
	{
		get {
			return 1;
		}
	}
	
	//------------------------------------------------------------------------------
	public override int m_nextProcessId
	{
		get {
			return 30;
		}
	}
	
	//------------------------------------------------------------------------------
	private PatcherMain	_patcherMain;

	//##############################################################################
	/*!
	* @brief コンストラクタ
	*/
	//------------------------------------------------------------------------------
	public InitialLoadingProcess()
	{
		// Minimum number of control() calls, counted from construction, before _controlWaitEnd
		// lets the process finish.
		_loadFrameCount	= _MIN_LOADING_FRAME;
		// Resetting to _PHASE_NONE makes the next _setPhase a real change so its entry handler
		// runs.
		_phase			= _PHASE_NONE;
		//=========================================================
		// 最初に言語リソースを読み込んでおく
		_setPhase(_PHASE_LOAD_RES_FONT);
	}

	//==============================================================================
	/*!
	* @brief 開放
	*/
	//------------------------------------------------------------------------------
	public override void release()
	{
		// Tells AsMain that initial loading has finished whenever this process is released.
		AsMain.m_bEndInitialLoading	= true;

		if( _patcherMain != null ) {
			_patcherMain.release();
		}
		_patcherMain	= null;

		base.release();
	}

	//==============================================================================
	/*!
	 * コントロール
	 */
	//------------------------------------------------------------------------------
	public override bool control()
	{
		// Phases with no case here wait for a network callback or move on inside their entry
		// handler.
		switch( _phase ) {
		case _PHASE_LOAD_RES_FONT:			_controlLoadResFont();				break;
		case _PHASE_LOAD_URL:				_controlLoadingURL();				break;
		case _PHASE_LOAD_PRELOGIN:			_controlLoadingPrelogin();			break;
		case _PHASE_SESSION_CREATE:			_controlSessionCreate();			break;
		case _PHASE_SESSION_UPDATE:			_controlSessionUpdate();			break;
		case _PHASE_LOAD_LOADING:			_controlLoadLoading();				break;
		case _PHASE_BOOT_PATCH:				_controlBootPatch();				break;
		case _PHASE_LOAD_DEBUG:				_controlLoadDebug();				break;
		case _PHASE_WAIT_END:				_controlWaitEnd();					break;
		case _PHASE_SOCIAL:					_controlSocial();					break;
		// Returning false tells the owner that the process is done; the frame counter is not
		// decremented on this call.
		case _PHASE_END:					return false;
		}

		// Counts down once per control() call and stops at 0; loading that takes longer than 30
		// calls passes _controlWaitEnd at once.
		if (_loadFrameCount > 0) {
			--_loadFrameCount;
		}

		return true;
	}

	//==============================================================================
	/**
	 * フェーズ切り替え
	 */
	//------------------------------------------------------------------------------
	protected void _setPhase(int nextPhase)
	{
		if (_phase != nextPhase) {
			// _phase is set before the entry handler, so handlers that call _setPhase again, like
			// _changePluginsInitialSend and _changeBootPatch, chain correctly.
			_phase = nextPhase;
			// Progress is published before the entry handler runs, so each phase in a chain
			// reports its own fraction.
			_updateInitialLoadingProgress();
			switch (_phase) {
			case _PHASE_LOAD_RES_FONT:			_changeLoadResFont();				break;
			case _PHASE_LOAD_URL:				_changeLoadingURL();				break;
			case _PHASE_LOAD_PRELOGIN:			_changeLoadingPrelogin();			break;
			case _PHASE_PLUGINS_INITIAL_SEND:	_changePluginsInitialSend();		break;
			case _PHASE_SESSION_CREATE:			_changeSessionCreate();				break;
			case _PHASE_SESSION_UPDATE:			_changeSessionUpdate();				break;
			case _PHASE_BOOT_PATCH:				_changeBootPatch();					break;
			case _PHASE_LOAD_LOADING:			_changeLoadLoading();					break;
			case _PHASE_LOAD_DEBUG:				_changeLoadDebug();					break;
			case _PHASE_WAIT_END:				_changeWaitEnd();					break;
			case _PHASE_SOCIAL:					_changeSocial();					break;
			default:
				break;
			}
		}
	}

	//------------------------------------------------------------------------------
	protected void _updateInitialLoadingProgress()
	{
		float	progress	= -1;
		if( _phase >= _PHASE_LOAD_MIN && _phase <= _PHASE_LOAD_MAX ) {
			// Example: _PHASE_BOOT_PATCH 107 gives (107 - 99) / 15 ≈ 0.533, and _PHASE_LOAD_DEBUG
			// 109 gives 10 / 15 ≈ 0.667; the 1f makes the division floating-point.
			progress	= (_phase-_PHASE_LOAD_MIN)/(_PHASE_LOAD_MAX-_PHASE_LOAD_MIN+1f);
		}
		else if( _phase == _PHASE_WAIT_END ) {
			// _PHASE_WAIT_END reports full progress; later phases such as _PHASE_SOCIAL give -1,
			// so the value stays at 1.
			progress	= 1;
		}
		if( progress >= 0 ) {
			AsMain.m_initialLoadingProgress	= progress;
		}
	}

	//------------------------------------------------------------------------------
	private void _changeLoadResFont()
	{
	}

	//------------------------------------------------------------------------------
	private void _controlLoadResFont()
	{
		// Messages must be available before any later step, because the title screen and dialogs
		// read their text from MessageManager.
		if (MessageManager.getInstance().Isloaded())
			_setPhase(_PHASE_LOAD_URL);
	}
	
	//------------------------------------------------------------------------------
	private void _changeLoadingURL()
	{
		//=====================
		// URLリストを取得
		NetMediator.getInstance().request( new NetTaskGetURL(_cbRecieveGetURL) );
	}
	
	//------------------------------------------------------------------------------
	private void _controlLoadingURL()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecieveGetURL(NetResult res)
	{
		// The NetResult is not inspected; every network callback in this chain advances
		// unconditionally.
		_setPhase(_PHASE_LOAD_PRELOGIN);
	}
	//------------------------------------------------------------------------------
	private void _changeLoadingPrelogin()
	{
		NetMediator.getInstance().request( new NetTaskPrelogin(_cbRecievePrelogin));
	}

	//------------------------------------------------------------------------------
	private void _controlLoadingPrelogin()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecievePrelogin(NetResult res)
	{
		_setPhase(_PHASE_PLUGINS_INITIAL_SEND);
	}
	
	//------------------------------------------------------------------------------
	private void _changePluginsInitialSend()
	{
		Partytrack.start( 0, "YOUR_PARTYTRACK_APP_KEY" );

		// FB.Init completes asynchronously; its callback logs the app id and activates the app,
		// while loading continues without waiting for it.
		FB.Init
		(
			delegate ()
			{
				DebugUtil.printf("FB.Init Complete: " + FB.AppId);
				FB.ActivateApp();
			}
		);

		AdWordsConversionReporter.Init (
										"YOUR_CONVERSION_ID",
										true,
										"YOUR_CONVERSION_ID",
										"YOUR_CONVERSION_LABEL",
										"150.00");

		// This phase moves on within the same call, which is why control() has no case for
		// _PHASE_PLUGINS_INITIAL_SEND.
		_setPhase(_PHASE_SESSION_CREATE);
	}

	//==============================================================================
	/*!
	* @brief セッション作成
	*/
	//------------------------------------------------------------------------------
	private void _changeSessionCreate()
	{
		// Creates the native session; its callback moves on to updating that session.
		NetMediator.getInstance().request( new NetTaskNativeSessionCreate(_cbRecieveSessionCreate));
	}
	
	//------------------------------------------------------------------------------
	private void _controlSessionCreate()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecieveSessionCreate(NetResult res)
	{
		// The create response is not checked before the update request is sent.
		_setPhase(_PHASE_SESSION_UPDATE);
	}
	
	//==============================================================================
	/*!
	* @brief セッションアップデート
	*/
	//------------------------------------------------------------------------------
	private void _changeSessionUpdate()
	{
		// The update response leads into loading the data shown on loading screens.
		NetMediator.getInstance().request( new NetTaskNativeSessionUpdate(_cbRecieveSessionUpdate));
	}
	
	//------------------------------------------------------------------------------
	private void _controlSessionUpdate()
	{
	}
	
	//------------------------------------------------------------------------------
	private void _cbRecieveSessionUpdate(NetResult res)
	{
		// Session setup ends here; the next phase loads tips and sound data.
		_setPhase(_PHASE_LOAD_LOADING);
	}

	//------------------------------------------------------------------------------
	protected void _changeLoadLoading()
	{
		// Runs ProcessMain's post-initial-load setup before the tips and the level-up ME are
		// queued.
		ProcessMain.getInstance().initializeAftInitialLoad();


		// ロード中に表示する情報を読み込む
		LoadingTipsManager.getInstance().loadData();
		//======================================================
		AsSoundManager.getInstance().loadMeResource((int)MR2.MeList.PLAYER_LV_UP);
	}

	//------------------------------------------------------------------------------
	protected void _controlLoadLoading()
	{
		// All three loaders must report done, including LoadingDisp, which is not started in this
		// class.
		if (
			LoadingDisp.getInstance().m_bLoaded &&
			LoadingTipsManager.getInstance().m_bEndLoad &&
			AsSoundManager.getInstance().isLoaded()
		) {
			_setPhase(_PHASE_BOOT_PATCH);
		}
	}

	//==============================================================================
	/*!
	* @brief パッチ修正開始
	*/
	//------------------------------------------------------------------------------
	protected void _changeBootPatch()
	{
// Feeds the first patch version from the profile to the patcher, which then decides whether an
// update is needed.
ResourceManager.getInstance().m_patcher.insertPatchInfo(ProfileSystem.getInstance().m_firstPatchVersion);
		if (ResourceManager.getInstance().m_patcher.isUpdate()) {
			// Only the update path creates a PatcherMain; the other path leaves the phase at once,
			// so _controlBootPatch never runs with a null _patcherMain.
			_patcherMain	= new PatcherMain(false);
		}
		else {
			_setPhase(_PHASE_LOAD_DEBUG);
		}
	}
	
	//------------------------------------------------------------------------------
	protected void _controlBootPatch()
	{
		// PatcherMain.control() returning false means the patch attempt ended; its success flag is
		// read before release.
		if( _patcherMain.control() == false ) {
			bool	bSuccessed	= _patcherMain.m_bSuccessed;
			_patcherMain.release();
			_patcherMain	= null;
			
			if( bSuccessed == false ) {
				// A failed attempt is retried with a new PatcherMain while the phase stays the
				// same, so loading only continues after a successful patch.
				_patcherMain	= new PatcherMain(false);
			}
			else {
				_setPhase(_PHASE_LOAD_DEBUG);
			}
		}
	}
	
	//##############################################################################
	/*!
	* @brief サウンドリソース
	*/
	//------------------------------------------------------------------------------
	protected void _changeLoadSound()
	{
	}

	//------------------------------------------------------------------------------
	protected void _controlLoadSound()
	{
		if( AsSoundManager.getInstance().isLoaded() ) {
			_setPhase(_PHASE_LOAD_DEBUG);
		}
	}

	//##############################################################################
	/*!
	* @brief デバックロード
	*/
	//------------------------------------------------------------------------------
	protected void _changeLoadDebug()
	{
	}

	//------------------------------------------------------------------------------
	protected void _controlLoadDebug()
	{
		// Nothing is loaded here; the process moves straight to waiting for the minimum frame
		// count.
		_setPhase(_PHASE_WAIT_END);
	}

	//##############################################################################
	/*!
	* @brief 終了待ち
	*/
	//------------------------------------------------------------------------------
	protected void _changeWaitEnd()
	{
	}

	//------------------------------------------------------------------------------
	protected void _controlWaitEnd()
	{
		// Example: if loading reached this phase after 12 control() calls, the counter still holds
		// 18 and this phase waits 18 more calls.
		if (_loadFrameCount <= 0) {
			_setPhase(_PHASE_SOCIAL);
		}
	}

	//##############################################################################
	/*!
	* @brief ソーシャル
	*/
	//------------------------------------------------------------------------------
	protected void _changeSocial()
	{
		// Sign-in is attempted silently with no callback, so the result is not awaited; the title
		// screen reads isAuthenticated later.
		SocialWrapper.getInstance().Init();
		SocialWrapper.getInstance().AuthenticateSilent();
		
		// プッシュ設定ファイルがあった場合は登録処理をかけておく
		if( PersistentFile.hasKey("PushNotice") )
		{
			// コールバックはなしで良い
			PushNotificationPlugin.RegisterForNotification();
		}
	}

	//------------------------------------------------------------------------------
	protected void _controlSocial()
	{
		// Finishes on the next control() call, which then returns false.
		_setPhase( _PHASE_END );
	}
}
