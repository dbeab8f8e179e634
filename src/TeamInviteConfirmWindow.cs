/*
 * Shows another player's profile in a window built from a SWF and lets the user send that player a
 * team invitation. An integer phase drives the flow: open() starts loading, _step runs a phase's
 * entry handler once when the phase changes, and control(), called each frame, runs the current
 * phase's handler. After loading, _setup fills in the profile and the open phase starts the base
 * open animation, which attaches the window and creates the buttons. The invite button leads to a
 * yes/no confirm, then a network request whose result goes through TeamReceiveErrorNotifier to
 * either a success dialog followed by closing, or back to the idle phase. m_bClosed turns true
 * only in the end phase, and m_bTeamOut reports when an error ended the window there.
 */
using System;
using System.Collections.Generic;

using pumpkin.geom;
using pumpkin.display;


//
// チーム
// チームに招待する確認画面
//
public class TeamInviteConfirmWindow : WindowInStayOut, ITeamWindowComponent
{
	/// <summary>
	/// True only at _PHASE_END, which is reached either after the close animation finishes or
	/// straight from _cbNotifyError when the notifier reports team-out.
	/// </summary>
	public override bool m_bClosed{ get{ return _phase == _PHASE_END; } }
	public bool m_bTeamOut{ get{ return _bTeamOut; } }
	/// <summary>
	/// Set as soon as the invite request is sent, before any reply, so it stays true even if the
	/// server then returns an error.
	/// </summary>
	public bool m_bInvited{ get; private set; }


	/// <summary>
	/// The declaration order is the on-screen row order: _setup walks these values and binds the
	/// first to profileTextMc1, colonMc1 and profileNumMc1, the next to the ...2 clips, and so on.
	/// </summary>
	private enum _PROF_ITEM
	{
		CARAVAN_LEVEL,
		CARAVAN_EXP,
		CARAVAN_EXP_NEXT,
		FAME,
		COST,
		GOLD,
		MULTI_LEVEL,
		MULTI_EXP,
		MULTI_EXP_NEXT,
	}

	/// <summary>
	/// Signature of the local lambda in _setup that fills one row of the three text maps.
	/// </summary>
	private delegate void setProfItem( _PROF_ITEM key, string title, string num, bool bColon );
	
	public const string	SWF_RESOURCE_PATH = "Profile/UI_Profile.swf";

	/// <summary>
	/// Phases are consecutive integers and both _step and control switch over them, so a new phase
	/// needs a case in each.
	/// </summary>
	private const int	_PHASE_NONE = 0;
	private const int	_PHASE_LOADING = _PHASE_NONE + 1;
	private const int	_PHASE_OPEN = _PHASE_LOADING + 1;
	private const int	_PHASE_STAY = _PHASE_OPEN + 1;
	private const int	_PHASE_CONFIRM = _PHASE_STAY + 1;
	private const int	_PHASE_INVITE_RECEIVE = _PHASE_CONFIRM + 1;
	private const int	_PHASE_INVITE_RESULT = _PHASE_INVITE_RECEIVE + 1;
	private const int	_PHASE_CLOSE = _PHASE_INVITE_RESULT + 1;
	private const int	_PHASE_END = _PHASE_CLOSE + 1;

	private int			_phase = _PHASE_NONE;
	private TeamInvitePlayerProfileInfo	_playerProfile = null;
	private DisplayObjectContainer		_parent;
	private PngImageLoader				_charcterIcon = null;
	private TeamReceiveErrorNotifier	_errorNotifier = null;
	private WindowYesNoWindow			_confirmWindow = null;
	private ButtonBase					_inviteBtn;
	private ButtonBase					_backBtn;

	/// <summary>
	/// Copied from the error notifier in _cbNotifyError before it is released, and exposed through
	/// m_bTeamOut.
	/// </summary>
	private bool						_bTeamOut = false;
	private AndroidBackKey				_backkey = null;


	//
	public TeamInviteConfirmWindow( DisplayObjectContainer parent, TeamInvitePlayerProfileInfo playerProfile )
	:base( 0 )
	{
		_parent = parent;
		_playerProfile = playerProfile;
	}

	//
	public override void release()
	{
		_playerProfile = null;

		if( _charcterIcon != null ){
			ZnUtils.removeParent( _charcterIcon );
			_charcterIcon.release();
			_charcterIcon = null;
		}

		if( _errorNotifier != null ){
			_errorNotifier.release();
			_errorNotifier = null;
		}

		if( _confirmWindow != null ){
			_confirmWindow.release();
			_confirmWindow = null;
		}

		if( _inviteBtn != null ){
			ButtonManager.getInstance().delButton( _inviteBtn );
			_inviteBtn = null;
		}

		if( _backBtn != null ){
			ButtonManager.getInstance().delButton( _backBtn );
			_backBtn = null;
		}

		if( _backkey != null ){
			_backkey.release();
			_backkey = null;
		}
		base.release();
	}

	//
	public void open()
	{
		// Only acts while the base reports the window as closed, so calling it again while open is
		// ignored.
		if( !_bClosed ) return;

		_step( _PHASE_LOADING );
	}

	//
	public override void close()
	{
		// Routed through _step, so a second close while already in the close phase does not start
		// the close animation again.
		_step( _PHASE_CLOSE );
	}

	//
	public void enable( bool bEnable )
	{
		if( _inviteBtn != null ) _inviteBtn.enable( bEnable );
		if( _backBtn != null ) _backBtn.enable( bEnable );
	}

	//
	private void _step( int phase )
	{
		// Re-entering the current phase does nothing, so each entry handler runs once per change;
		// _PHASE_END has no entry handler, only the value changes.
		if( _phase != phase ){
			_phase = phase;
			switch( phase ){
				case _PHASE_LOADING:	_stepLoading();		break;
				case _PHASE_OPEN:		_stepOpen();		break;
				case _PHASE_STAY:		_stepStay();		break;
				case _PHASE_CONFIRM:	_stepConfirm();		break;
				case _PHASE_INVITE_RECEIVE: _stepInviteReceive(); break;
				case _PHASE_INVITE_RESULT: _stepInviteResult(); break;
				case _PHASE_CLOSE:		_stepClose();		break;
			}
		}
	}

	//
	public override void control()
	{
		switch( _phase ){
			case _PHASE_LOADING:	_controlLoading();		break;
			case _PHASE_OPEN:		_controlOpen();			break;
			case _PHASE_STAY:		_controlStay();			break;
			case _PHASE_CONFIRM:	_controlConfirm();		break;
			case _PHASE_INVITE_RECEIVE: _controlInviteReceive(); break;
			case _PHASE_INVITE_RESULT: _controlInviteResult(); break;
			case _PHASE_CLOSE:		_controlClose();		break;
		}

		// Child dialogs are updated after the phase handler, so a dialog that closes during this
		// call is noticed by _controlConfirm or _controlInviteResult on the next frame.
		if( _errorNotifier != null ) _errorNotifier.control();
		if( _confirmWindow != null ) _confirmWindow.control();


		base.control();
	}

	//
	private void _stepLoading()
	{
		ResourceManager.getInstance().load( SWF_RESOURCE_PATH, null, null, false );
	}

	//
	private void _controlLoading()
	{
		// The window clip must exist before _PHASE_OPEN, because the open animation's start hook
		// adds _wndMc to the parent.
		if( ResourceManager.getInstance().isLoaded( string.Empty ) ){
			_setup();
			_step( _PHASE_OPEN );
		}
	}

	//
	private void _stepOpen()
	{
		_openCore();
	}

	//
	private void _controlOpen()
	{
	}

	//
	protected override void _procStartOpen()
	{
		// Buttons are created here rather than in _setup, so they exist only once the window is
		// attached to the parent.
		_parent.addChild( _wndMc );

		_createBtn();

		base._procStartOpen();
	}

	// オープン終了.
	protected override void _procEndOpen()
	{
		_step( _PHASE_STAY );

		base._procEndOpen();
	}


	//
	private void _stepStay()
	{
	}

	//
	private void _controlStay()
	{
	}

	//
	private void _stepConfirm()
	{
		// Buttons stay disabled while the dialog is up; they are re-enabled on No, or after an
		// error that does not end the window.
		enable( false );

		string msg = MessageManager.getInstance().getMessage( 2303 );
		msg = Printf.printf( msg, _playerProfile.m_name );
		var config = new WindowYesNoWindowConfig()
			.addParent( _parent )
			.addTexts( new string[]{ msg } )
			.addYesNoButton( 1, 2 );

		_confirmWindow = new WindowYesNoWindow( config );
	}

	//
	private void _controlConfirm()
	{
		// The answer is read before release, since the dialog is dropped right after.
		if( _confirmWindow.m_bClosed ){
			bool bYes = _confirmWindow.m_bWasYes;

			_confirmWindow.release();
			_confirmWindow = null;

			if( bYes ){
				_step( _PHASE_INVITE_RECEIVE );
			} else {
				enable( true );
				_step( _PHASE_STAY );
			}
		}
	}

	//
	private void _stepInviteReceive()
	{
		// Input stays off for the whole request; _cbReceive turns it back on when the reply
		// arrives.
		InputManager.getInstance().inputEnable( false );

		NetMediator.getInstance().request( new NetTaskTeamInvite(
			new ZnCallback.NetResultCallback( _cbReceive ),
			AScomp.toInt( _playerProfile.m_inquiryId )
		) );

		// The request is asynchronous; this phase just waits until _cbReceive runs.
		m_bInvited = true;
	}

	//
	private void _controlInviteReceive()
	{
	}

	//
	private void _cbReceive( NetResult res )
	{
		InputManager.getInstance().inputEnable( true );

		// The server's result code goes to TeamReceiveErrorNotifier, which later calls either the
		// success or the error callback.
		int result = AScomp.toInt( res.data[ "result" ] );

		_errorNotifier = new TeamReceiveErrorNotifier(
			result,
			_parent,
			new ZnCallback.DefaultCallback( _cbNotifyReceiveSuccess ),
			new ZnCallback.IntCallback( _cbNotifyError ),
			bDialogInvite : true
		);
	}

	//
	private void _cbNotifyReceiveSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;


		_step( _PHASE_INVITE_RESULT );
	}


	//
	private void _cbNotifyError( int result )
	{
		// m_bTeamOut must be read before the notifier is released.
		_bTeamOut = _errorNotifier.m_bTeamOut;

		_errorNotifier.release();
		_errorNotifier = null;


		// Team-out jumps directly to _PHASE_END without a close animation; otherwise the window
		// goes back to idle with buttons usable again.
		if( _bTeamOut ){
			_step( _PHASE_END );
		} else {
			enable( true );

			_step( _PHASE_STAY );
		}
	}

	//
	private void _stepInviteResult()
	{
		// Success dialog with only a close button; once closed, _controlInviteResult moves to the
		// close phase.
		string msg = MessageManager.getInstance().getMessage( 2304 );
		msg = Printf.printf( msg, _playerProfile.m_name );
		var config = new WindowYesNoWindowConfig()
			.addParent( _parent )
			.addTexts( new string[]{ msg } )
			.addCloseButton( 10 );

		_confirmWindow = new WindowYesNoWindow( config );
	}

	//
	private void _controlInviteResult()
	{
		if( _confirmWindow.m_bClosed ){
			_confirmWindow.release();
			_confirmWindow = null;

			_step( _PHASE_CLOSE );
		}
	}

	//
	protected void _stepClose()
	{
		_startCloseAnim();
	}

	//
	protected void _controlClose()
	{
	}

	// 閉じるアニメ終了.
	protected override void _procEndClose()
	{
		// _PHASE_END is set before the base hook runs, so m_bClosed already reads true there.
		_step( _PHASE_END );

		base._procEndClose();
	}

	//
	private void _setup()
	{
		var wndMc = ResourceManager.getInstance().createResource( "teamInvitwinMc", SWF_RESOURCE_PATH );
		_setWndMc( wndMc );

		var baseMc = wndMc.getChildByName( "baseMc" ) as MovieClip;



		// プロフィール表示
		Dictionary<_PROF_ITEM,string>	titleMap = new Dictionary<_PROF_ITEM, string>();
		Dictionary<_PROF_ITEM,string>	colonMap = new Dictionary<_PROF_ITEM, string>();
		Dictionary<_PROF_ITEM,string>	numMap = new Dictionary<_PROF_ITEM, string>();

		// Every key is pre-filled with an empty string so that later lookups by key always find an
		// entry, even for rows never set below.
		foreach( _PROF_ITEM val in Enum.GetValues( typeof(_PROF_ITEM) ) ){
			titleMap.Add( val, string.Empty );
			colonMap.Add( val, string.Empty );
			numMap.Add( val, string.Empty );
		}

		// Writes title and number for one row; bColon picks the separator message text or an empty
		// string.
		setProfItem	funcSetProfItem = ( _PROF_ITEM key, string title, string num, bool bColon )=> {
			titleMap[ key ] = title;
			numMap[ key ] = num;
			colonMap[ key ] = bColon ? MessageManager.getInstance().getMessage( 2163 ) : string.Empty;
		};


		var msgMan = MessageManager.getInstance();

		TextControl.setText( baseMc.getChildByTree( "playerNameMc.textDt" ), _playerProfile.m_name );
		{
			var textMc = baseMc.getChildByTree( "idMc.textDt" );
			string str = MessageManager.getInstance().getMessage( 928 );
			// The id row is the label text followed directly by the inquiry id.
			TextControl.setText( textMc, str + _playerProfile.m_inquiryId.ToString() );
		}


		// キャラのアイコン表示
		var charaIconData = CharacterIconTable.GetCharacterIcon( _playerProfile.m_characterIconId );
		// With no icon entry no loader is created, and release skips the icon.
		if( charaIconData != null ){
			_charcterIcon = new PngImageLoader( CharacterIconTable.m_characterBigIconPath + charaIconData.m_fileName );
			( baseMc.getChildByName( "charaIcon_L_Null" ) as DisplayObjectContainer ).addChild( _charcterIcon );
		}


		// 称号表示
		var titleInfo = PlayerProfileManager.getInstance().getTitleInfoById( _playerProfile.m_titleId );
		// A missing title or an id of -1 is treated as no title and falls back to fixed message
		// text.
		if( titleInfo != null && titleInfo.m_id != -1 ){
			TextControl.setText( baseMc.getChildByTree( "playerTitleMc.textDt" ), titleInfo.m_title );
		} else{
			TextControl.setIdText( baseMc.getChildByTree( "playerTitleMc.textDt" ), 962 );
		}

		funcSetProfItem( _PROF_ITEM.CARAVAN_LEVEL,		msgMan.getMessage( 1812 ),	ZnUtils.int2zen( _playerProfile.m_level ),		true );
		funcSetProfItem( _PROF_ITEM.CARAVAN_EXP,		msgMan.getMessage( 931 ),		ZnUtils.int2zen( _playerProfile.m_exp ),		true );
		// Shows the experience still needed: for m_nextExp 1500 and m_exp 1200 the row shows 300.
		funcSetProfItem( _PROF_ITEM.CARAVAN_EXP_NEXT,	msgMan.getMessage( 932 ),		ZnUtils.int2zen( _playerProfile.m_nextExp - _playerProfile.m_exp ),		true );
		funcSetProfItem( _PROF_ITEM.FAME,				msgMan.getMessage( 933 ),		ZnUtils.int2zen( _playerProfile.m_honor ),		true );
		funcSetProfItem( _PROF_ITEM.COST,				msgMan.getMessage( 53 ),		Printf.printf( msgMan.getMessage( 934 ), _playerProfile.m_nowCost, _playerProfile.m_maxCost ),		true );
		funcSetProfItem( _PROF_ITEM.GOLD,				msgMan.getMessage( 935 ),		ZnUtils.int2zen( _playerProfile.m_gold ),		true );
		// An m_nextExp of -1 marks the top caravan level: the level and exp numbers get a color
		// tag prepended, and the next-exp row is replaced by colored text with no number and no
		// colon. This has to run after the rows above are set, since it prefixes their text.
		if( _playerProfile.m_nextExp == -1 ){
			numMap[ _PROF_ITEM.CARAVAN_LEVEL ] = TextControl.createColorTag( 0xFFE600u ) + numMap[ _PROF_ITEM.CARAVAN_LEVEL ];
			numMap[ _PROF_ITEM.CARAVAN_EXP ] = TextControl.createColorTag( 0xFFE600u ) + numMap[ _PROF_ITEM.CARAVAN_EXP ];
			funcSetProfItem( _PROF_ITEM.CARAVAN_EXP_NEXT,	TextControl.createColorTag( 0xFFE600u ) + msgMan.getMessage( 221 ),		string.Empty,			false );
		}
		funcSetProfItem( _PROF_ITEM.MULTI_LEVEL,		msgMan.getMessage( 937 ),		_playerProfile.m_multiLevel.ToString(),	true );
		funcSetProfItem( _PROF_ITEM.MULTI_EXP,			msgMan.getMessage( 938 ),		_playerProfile.m_multiExp.ToString(),	true );
		funcSetProfItem( _PROF_ITEM.MULTI_EXP_NEXT,		msgMan.getMessage( 939 ),		( _playerProfile.m_multiExpNext - _playerProfile.m_multiExp ).ToString(),				true );
		// Same treatment for the multi rows once the multi level reaches or passes its limit.
		if( _playerProfile.m_multiLevel >= _playerProfile.m_multiLevelLimit ){
			numMap[ _PROF_ITEM.MULTI_LEVEL ] = TextControl.createColorTag( 0xFFE600u ) + numMap[ _PROF_ITEM.MULTI_LEVEL ];
			numMap[ _PROF_ITEM.MULTI_EXP ] = TextControl.createColorTag( 0xFFE600u ) + numMap[ _PROF_ITEM.MULTI_EXP ];
			funcSetProfItem( _PROF_ITEM.MULTI_EXP_NEXT,		TextControl.createColorTag( 0xFFE600u ) + msgMan.getMessage( 221 ),		string.Empty,			false );
		}

		// Rows are numbered from 1. The loop stops at the first missing profileTextMcN, so the SWF
		// may hold fewer rows than the enum; the colon and number clips are looked up before that
		// check.
		int no = 1;
		foreach( _PROF_ITEM val in Enum.GetValues( typeof(_PROF_ITEM) ) ){
			var profMc = baseMc.getChildByTreeNullable( string.Format( "profileTextMc{0}", no ) ) as MovieClip;
			var colonMc = baseMc.getChildByTree( string.Format( "colonMc{0}", no ) ) as MovieClip;
			var profNumMc = baseMc.getChildByTree( string.Format( "profileNumMc{0}", no ) ) as MovieClip;

			if( profMc == null ) break;

			TextControl.setText( profMc.getChildByName( "textDt" ), titleMap[ val ] );
			TextControl.setText( colonMc.getChildByName( "textDt" ), colonMap[ val ] );
			TextControl.setText( profNumMc.getChildByTree( "textDt" ), numMap[ val ] );

			++no;
		}
	}

	//
	private void _createBtn()
	{
		var okMc = _wndMc.getChildByTree( "baseMc.decideBtn" );
		TextControl.setIdText( okMc.getChildByTree( "textMc.textDt" ), 2211, false, true );
		// Both buttons are registered with the shared ButtonManager, and release removes them from
		// it.
		_inviteBtn = new ButtonBase( okMc, _cbClickInviteBtn );
		ButtonManager.getInstance().addButton( _inviteBtn, 0, false );

		var backMc = _wndMc.getChildByTree( "baseMc.cancelBtn" );
		TextControl.setIdText( backMc.getChildByTree( "textMc.textDt" ), 10, false, true );
		_backBtn = new ButtonBase( backMc, _cbClickBackBtn );
		ButtonManager.getInstance().addButton( _backBtn, 0, false );

		// 端末の戻るキーへの対応
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( _backBtn );
	}


	//
	private void _cbClickInviteBtn( ButtonBase btn, AsPoint pos )
	{
		_step( _PHASE_CONFIRM );
	}

	//
	private void _cbClickBackBtn( ButtonBase btn, AsPoint pos )
	{
		close();
	}
}
