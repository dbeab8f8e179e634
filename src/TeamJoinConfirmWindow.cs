/*
 * Shows a team's details and lets the user ask to join it, asking first for a password when the
 * team requires one. The caller passes the team info and the user's join state to open(), which
 * fills the window and computes a warning before the base class opens it; control(), called each
 * frame, runs child dialogs and refreshes the wait-time warning. The join button leads to a yes/no
 * confirm, then either password input or a direct NetTaskTeamJoin request, whose result goes
 * through TeamReceiveErrorNotifier. On success a dialog is shown, and closing it records the
 * membership locally. The outcome reaches the caller through m_resultId, whose setter calls the
 * result callback.
 */
using pumpkin.display;


// チームに加入する確認画面.
// 加入する前にパスワード式ならパスワード入力.
public class TeamJoinConfirmWindow : TeamSelectMenuWindowBase, ITeamWindowComponent
{
	public const int RESULT_ID_JOIN_SUCCESS = 0;
	public const int RESULT_ID_JOIN_FAILED = 1;

	/// <summary>
	/// Assigning any value other than -1 calls the result callback at once, so setting this
	/// property is how the caller is notified; it starts at -1.
	/// </summary>
	public int		m_resultId{
		get{ return _resultId; }
		private set{
			_resultId = value;
			if( _cbResult != null && _resultId != -1 ) _cbResult( _resultId );
		}
	}

	protected TeamBasicInfo				_teamInfo;
	protected PngImageLoader			_leaderIcon;
	protected ButtonBase				_joinBtn;
	protected TeamReceiveErrorNotifier	_errorNotifier;
	protected WindowYesNoWindow			_confirmWindow;
	protected TeamInputSimple			_inputSymple;
	private string						_myTeamId;
	/// <summary>
	/// Epoch time until which joining stays blocked; -1 means there is no wait.
	/// </summary>
	private int							_joinWaitTime;
	private int							_mailId;
	private bool						_bAlreadyAccept;

	private ZnCallback.IntCallback		_cbResult;

	private AndroidBackKey				_backkey;

	private ButtonManager				_buttonManager;
	private int							_resultId = -1;

	protected override ButtonManager	m_buttonManager
	{
		get
		{
			return _buttonManager;
		}
	}
	
	public TeamJoinConfirmWindow(
		DisplayObjectContainer parent,
		ZnCallback.IntCallback cbResult,
		ZnCallback.DefaultCallback cbClosed= null,
		ButtonManager bm = null
	)
	:
	base( parent, cbClosed )
	{
		_cbResult = cbResult;
		// Without an explicit manager the shared ButtonManager instance is used.
		_buttonManager = ( bm == null ) ? ButtonManager.getInstance() : bm;
	}

	//
	public override void release()
	{
		// The result callback is cleared first, so nothing during release can report a result.
		_cbResult = null;

		if( _leaderIcon != null ){
			ZnUtils.removeParent( _leaderIcon );
			_leaderIcon.release();
			_leaderIcon = null;
		}

		if( _errorNotifier != null ){
			_errorNotifier.release();
			_errorNotifier = null;
		}

		if( _confirmWindow != null ){
			_confirmWindow.release();
			_confirmWindow = null;
		}

		if( _inputSymple != null ){
			_inputSymple.release();
			_inputSymple = null;
		}

		_teamInfo = null;
		_joinBtn = null;

		if( _backkey != null ){
			_backkey.release();
			_backkey = null;
		}

		base.release();
	}

	//
	public void open( TeamBasicInfo teamInfo, int joinWaitTime, string myTeamId = "", bool bAlreadyAccept = false, int mailId = -1 )
	{
		if( !_bClosed ) return;

		// All fields are stored before _setWarningMessage, which reads the accept type, wait time,
		// team id and already-accepted flag.
		_teamInfo = teamInfo;
		_setupTeamInfo( teamInfo );

		_joinWaitTime = joinWaitTime;
		_myTeamId = myTeamId;
		_bAlreadyAccept = bAlreadyAccept;
		_mailId = mailId;

		_setWarningMessage();

		base.open();
	}

	//
	public override void control()
	{
		if( _errorNotifier != null ) _errorNotifier.control();
		if( _inputSymple != null ) _inputSymple.control();
		// A closed dialog is released here right after its own control call.
		if( _confirmWindow != null ){
			_confirmWindow.control();

			if( _confirmWindow.m_bClosed ){
				_confirmWindow.release();
				_confirmWindow = null;
			}
		}

		_updateJoinWaitTime();
	}

	//
	protected void _updateJoinWaitTime()
	{
		if( _bClosed ) return;	// 開いてない.
		if( _joinWaitTime == -1 ) return;	// 加入可能.

		// Refreshed every frame while a wait is pending, so the remaining-time text stays current.
		_setWarningMessage();

		// 加入可能になった？
		if( ProfileSystem.getInstance().getNowEpochTime() > _joinWaitTime ){
			_joinWaitTime = -1;	// 発動しないようにする.

			// 実行中にボタンが有効になってしまったので、元に戻す.
			enable( _bEnable );
		}
	}


//--------------------------------
// 内部使用.
//--------------------------------
	// 必要なセットアップをする.
	protected override void _setup()
	{
		var wndMc = ResourceManager.getInstance().createResource( "teamDetailMc", "Team/UI_teamCommon.swf" );
		_setWndMc( wndMc );

		TextControl.setIdText( wndMc.getChildByTree( "windowMc.leaderSymbolMc.leaderMc.textDt" ), 2167, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.memberTextMc.textDt" ), 2244, false, true );
	}

	//
	protected void _setupTeamInfo( TeamBasicInfo teamInfo )
	{
		var msgMan = MessageManager.getInstance();

		var windowMc = _wndMc.getChildByName( "windowMc" ) as MovieClip;

		// チュートリアルの場合、情報を入れない.
		bool bTutorial = ResourceManager.getInstance().m_bTutorialResourceLoad;
		// In tutorial mode the window jumps to its tutorial label and the leader icon is skipped;
		// the text fields are still filled.
		if( bTutorial ){
			ZnUtils.StopLabel( windowMc, "confirmationTutorial" );
		}

		TextControl.setText( windowMc.getChildByTree( "teamNameTextMc.teamNameDt" ), teamInfo.m_teamName );
		TextControl.setText( windowMc.getChildByTree( "teamNameTextMc.teamIdDt" ), msgMan.getMessage( 2123 ) + teamInfo.m_teamId );

		string str1 = msgMan.getMessage( 2178 ) + msgMan.getMessage( 2163 );
		TextControl.setText( windowMc.getChildByTree( "teamLevelMc.textDt" ), str1 + ZnUtils.int2zen( teamInfo.m_level ) );

		TextControl.setText( windowMc.getChildByTree( "memberTextMc.numDt" ), ZnUtils.str2zenkaku(
			Printf.printf( msgMan.getMessage( 2274 ), teamInfo.m_memberNum, teamInfo.m_memberMax ) ) );


		// スローガン.
		var sloganMc = windowMc.getChildByTree( "sloganPosMc.sloganTextMc" ) as MovieClip;
		TextControl.setText(
			sloganMc.getChildByName( "titleDt" ),
			MessageManager.getInstance().getMessage( 2184 ) + MessageManager.getInstance().getMessage( 2163 )
		);
		TextControl.setText(
			sloganMc.getChildByName( "textDt" ),
			TeamUtils.getSloganTypeString( teamInfo.m_sloganType )
		);
		// Centers the slogan horizontally: a width of 200 gives x = -100.
		sloganMc.x = -( sloganMc.width * 0.5f );


		// 結成日.
		var createdDate = teamInfo.m_createdDate;
		string strDate = msgMan.getMessage( 2187 );
		strDate = AScomp.replace( strDate, new RegexPack( "/year/", "g" ), createdDate.fullYear );
		// The month is offset by one, so a stored 0 is shown as 1.
		strDate = AScomp.replace( strDate, new RegexPack( "/month/", "g" ), ( createdDate.month + 1 ) );
		strDate = AScomp.replace( strDate, new RegexPack( "/day/", "g" ), createdDate.date );
		TextControl.setText( windowMc.getChildByTree( "makingDayTextMc.textDt" ), strDate );


		// リーダーアイコンセット.
		if( _leaderIcon == null && !bTutorial ){
			var leaderCharaIcon = CharacterIconTable.GetCharacterIcon( teamInfo.m_leaderIconId );
			if( leaderCharaIcon != null ){
				_leaderIcon = new PngImageLoader( CharacterIconTable.m_characterBigIconPath + leaderCharaIcon.m_fileName );
				( windowMc.getChildByName( "monsNullMc" ) as DisplayObjectContainer ).addChild( _leaderIcon );
			}
		}

		// リーダー称号.
		var titleInfo = PlayerProfileManager.getInstance().getTitleInfoById( teamInfo.m_leaderTitleId );
		if( titleInfo != null && titleInfo.m_id != -1 ){
			TextControl.setText( windowMc.getChildByTree( "leaderTextMc.titleDt" ), titleInfo.m_title );
		} else{
			// Without a valid title, the leader clip is stopped at its notitle label instead of
			// showing text.
			ZnUtils.StopLabel( windowMc.getChildByTree( "leaderTextMc" ), "notitle" );
		}

		// メッセージ.
		TextControl.setIdText( _wndMc.getChildByTree( "windowMc.messageMc.titleTextMc.textDt" ), 2215, false, true );


		// leader.
		TextControl.setText( windowMc.getChildByTree( "leaderTextMc.nameDt" ), teamInfo.m_leaderName );

		TextControl.setText( _wndMc.getChildByTree( "windowMc.messageMc.textMc.textDt" ),
			TeamUtils.checkTextLength( teamInfo.m_introduction, 15, 2 ) );	// テキストは15文字以内に丸める(1行15文字で2行まで)
	}

	//
	protected void _setWarningMessage()
	{
		string warningMsg = string.Empty;

		// Only the first matching condition sets the text, in the same order _isEnableJoin checks.
		// For example, a user who is still waiting and already in a team sees the wait message,
		// and the join button is disabled either way.
		if( _bAlreadyAccept ){
			warningMsg = MessageManager.getInstance().getMessage( 2310 );
		} else if( ProfileSystem.getInstance().getNowEpochTime() <= _joinWaitTime ){
			string str = TeamUtils.getJoinLimitTimeString( _joinWaitTime );
			warningMsg = MessageManager.getInstance().getMessage( 2309 );
			warningMsg = Printf.printf( warningMsg, str );
		} else if( _myTeamId.Length > 0 ){
			warningMsg = MessageManager.getInstance().getMessage( 2308 );
		} else if( _teamInfo.m_acceptType == ( int )TeamBasicInfo.AcceptType.NO_JOIN ){
			warningMsg = MessageManager.getInstance().getMessage( 2307 );
		}

		TextControl.setText( _wndMc.getChildByTree( "windowMc.warningTextMc.textDt" ), warningMsg );
	}

	//
	protected override void _createBtn()
	{
		var windowMc = _wndMc.getChildByName( "windowMc" ) as MovieClip;

		var okMc = windowMc.getChildByTree( "decideBtn" );
		TextControl.setIdText( okMc.getChildByTree( "textMc.textDt" ), 2185, false, true );
		_joinBtn = _addBtn( okMc, _cbClickJoinBtn );

		var backMc = windowMc.getChildByTree( "cancelBtn" );
		TextControl.setIdText( backMc.getChildByTree( "textMc.textDt" ), 10, false, true );
		var backBtn = _addBtn( backMc, _cbCancelBtn );


		// 端末の戻るキーへの対応
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( backBtn );
		// Applies the join rule right after the buttons are created.
		enable( true );
	}

	//
	public override void enable( bool bEnable )
	{
		base.enable( bEnable );

		// The join button is usable only when enabling is requested and _isEnableJoin also allows
		// it; the other buttons follow the base class.
		if( _joinBtn != null ) _joinBtn.enable( ( bEnable && _isEnableJoin() ) );
	}
	
	protected bool _isEnableJoin()
	{
		bool bEnable = true;
		if( _bAlreadyAccept ){
			bEnable = false;
		} else if( ProfileSystem.getInstance().getNowEpochTime() <= _joinWaitTime ){
			bEnable = false;
		} else if( _myTeamId.Length > 0 ){
			bEnable = false;
		} else if( _teamInfo.m_acceptType == ( int )TeamBasicInfo.AcceptType.NO_JOIN ){
			bEnable = false;
		}
		return bEnable;
	}

	//
	protected void _cbCancelBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		close();
	}

	//
	protected void _cbClickJoinBtn( ButtonBase btn, AsPoint pos )
	{
		// Buttons stay disabled until the confirm, the password input or the request ends.
		enable( false );

		string msg = Printf.printf(
			MessageManager.getInstance().getMessage( 2278 ),
			_teamInfo.m_teamName
		);

		var config = new WindowYesNoWindowConfig();
		config.addParent( _parent );
		config.addTexts( new string[]{ msg } );
		config.addYesNoButton( 1, 2 );
		config.addClosedCallback( _cbConfirm );
		_confirmWindow = new WindowYesNoWindow( config );
	}

	//
	protected void _cbConfirm( WindowYesNoWindow window )
	{
		if( window.m_bWasYes ){
			// パスワード式ならパスワード入力.
			if( _teamInfo.m_acceptType == ( int )TeamBasicInfo.AcceptType.PASSWORD ){
				// Password teams get an input dialog first; the last argument is true only when no
				// mail id was given.
				_inputSymple = new TeamInputSimple( _parent, 3, string.Empty, _cbInputPassword, ( _mailId == -1 ) );
			} else{	// 誰でも参加.
				InputManager.getInstance().inputEnable( false );

				NetMediator.getInstance().request( new NetTaskTeamJoin(
					new ZnCallback.NetResultCallback( _cbReceiveJoin ),
					_teamInfo.m_teamId, _mailId,
					string.Empty	// password.
				) );
			}
		} else{
			// Answering No simply restores the buttons.
			enable( true );
		}
	}

	//
	protected void _cbInputPassword()
	{
		// A request is sent only for non-cancelled, non-empty input; otherwise the buttons come
		// back. The input dialog is released in both cases, after its text has been read.
		if( !_inputSymple.m_bCancel && _inputSymple.m_setText != null && _inputSymple.m_setText.Length > 0 ){
			InputManager.getInstance().inputEnable( false );

			NetMediator.getInstance().request( new NetTaskTeamJoin(
				new ZnCallback.NetResultCallback( _cbReceiveJoin ),
				_teamInfo.m_teamId, _mailId,
				_inputSymple.m_setText		// password.
			) );
		} else {
			enable( true );
		}
		_inputSymple.release();
		_inputSymple = null;
	}

	//
	protected void _cbReceiveJoin( NetResult res )
	{
		// Input was disabled when the request was sent; it is restored before the result is
		// handled.
		InputManager.getInstance().inputEnable( true );

		int result = AScomp.toInt( res.data[ "result" ] );

		_errorNotifier = new TeamReceiveErrorNotifier(
			result,
			_parent,
			new ZnCallback.DefaultCallback( _cbNotifyJoinSuccess ),
			new ZnCallback.IntCallback( _cbNotifyError )
		);
	}

	//
	protected void _cbNotifyJoinSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// 完了表示
		string msg = Printf.printf( MessageManager.getInstance().getMessage( 2279 ), _teamInfo.m_teamName );
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig().addParent( _parent )
															 .addTexts( new string[]{msg} )
															 .addCloseButton( 10 )
															 .addClosedCallback( _cbSuccessConfirmClose ) );

	}

	//
	protected void _cbSuccessConfirmClose( WindowYesNoWindow window )
	{
		// Local membership is updated only once the user closes the success dialog, and the
		// success result is reported right after.
		ProfileSystem.m_profileUser.m_team.joinTeam( _teamInfo.m_teamId, _teamInfo.m_teamName );
		m_resultId = RESULT_ID_JOIN_SUCCESS;
	}

	//
	protected void _cbNotifyError( int result )
	{
		enable( true );

		_errorNotifier.release();
		_errorNotifier = null;


		// Results 6 and 12 leave the window open with the buttons re-enabled and no result
		// reported; any other error reports a join failure.
		bool bClose = ( result != 6 &&
						  result != 12 );

		if( bClose ){
			m_resultId = RESULT_ID_JOIN_FAILED;
		}
	}
}
