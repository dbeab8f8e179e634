/*
 * Two IBlackList implementations for the end of a multiplayer battle. BlackListResult shows one
 * auto-closing yes/no window whose text embeds a count supplied by its subscriber, and raises
 * m_blackListResultEnded when that window closes. BlackListSelect builds a panel of up to three
 * other room players, each with a check button, a monster icon, a name and a player-number label.
 * Players the subscriber reports as already sent are dropped from the selection and lose their
 * check button. Decide or cancel then plays the exit animation and raises the matching event.
 * Callers run open, then control each frame, then release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.events;
using pumpkin.display;

//-------------------------------------------------------------------------------
public class BlackListResult : IBlackList
{
	/// <summary>
	/// The no-op default lets the close callback invoke the event without a null check when nobody
	/// has subscribed.
	/// </summary>
	public event Action m_blackListResultEnded = () => { return; };
	/// <summary>
	/// Supplies the number written into message 2542 when open builds its text. The default handler
	/// yields 0.
	/// </summary>
	public event Func<int> m_getSendBlackListUserCount = () => { return 0; };

	public BlackListResult( DisplayObjectContainer parent )
	{
		_parent = parent;
	}

	/// <summary>
	/// Drops both subscribers and releases the window. This also works before open, because
	/// _ynWindow starts as null.
	/// </summary>
	public void release()
	{
		m_blackListResultEnded = null;
		m_getSendBlackListUserCount = null;

		if ( _ynWindow != null ) { _ynWindow.release(); }
		_ynWindow = null;
	}

	/// <summary>
	/// Forwards the per-frame update to the window. It does nothing until open has created it.
	/// </summary>
	public void control()
	{
		if ( _ynWindow != null ) { _ynWindow.control(); }
	}

	/// <summary>
	/// Fetches message 2542 and fills its placeholder through Printf with the subscriber's count.
	/// It then builds a yes/no window under _parent with auto-close on, button push off and close
	/// button setting 10. The window's closed callback ends the flow.
	/// </summary>
	public void open()
	{
		string message = MessageManager.getInstance().getMessage( 2542 );
		message = Printf.printf( message, m_getSendBlackListUserCount() );
		_ynWindow = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
			.addParent( _parent )
			.addAutoClose( true )
			.addButtonPush( false )
			.addCloseButton( 10 )
			.addTexts( new string[] { message } )
			.addClosedCallback( _cbYesNoWindowClosed )
		);
	}

	//-------------------------------------------------------------------------------

	private void _cbYesNoWindowClosed( WindowYesNoWindow ynWindow )
	{
		// The callback receives the closing window but does not inspect it, so every way of
		// closing ends the result flow the same way.
		m_blackListResultEnded();
	}

	//-------------------------------------------------------------------------------

	private WindowYesNoWindow	_ynWindow = null;
	/// <summary>
	/// Container from the constructor, handed to the window config as its parent.
	/// </summary>
	private DisplayObjectContainer	_parent = null;

}
//-------------------------------------------------------------------------------


public class BlackListSelect : IBlackList
{
	/// <summary>
	/// Receives the _selectPlayerList instance itself when Decide is pressed.
	/// </summary>
	public event Action<List<MultiRoomPlayer>> m_blackListSelectDecided = ( a )=>{ return; };
	public event Action m_blackListSelectCanceled = ()=>{ return; };
	/// <summary>
	/// Asked on every open for the players already handled. _sendedUserButton removes them from the
	/// selection and deletes their check buttons.
	/// </summary>
	public event Func<List<MultiRoomPlayer>> m_blackListSelectSendedRoomPlayer = ()=>{ return new List<MultiRoomPlayer>(); };

	/// <summary>
	/// Ids for the decide and cancel buttons. Check buttons use player ids instead and go to a
	/// separate callback, so the two id ranges are never compared with each other.
	/// </summary>
	private enum _BUTTON
	{
		DECIDE = 0,	//	決定
		CANCEL,		//	キャンセル
	}

	/// <summary>
	/// playerMonsterList is searched by m_uniqId against each player's m_battleUniqueId to choose
	/// the monster shown for that player.
	/// </summary>
	public BlackListSelect( DisplayObjectContainer parent, List<MultiBattleMonster> playerMonsterList )
	{
		_parent = parent;
		_playerMonsterList = playerMonsterList;
	}

	/// <summary>
	/// Deletes the check and cancel buttons from ButtonManager, then releases the in/stay/out clip
	/// and every monster icon.
	/// </summary>
	public void release()
	{
		m_blackListSelectDecided = null;
		m_blackListSelectCanceled = null;
		m_blackListSelectSendedRoomPlayer = null;

		if ( _buttonList != null )
		{
			_buttonList.ForEach( (btn)=>{
				ButtonManager.getInstance().delButton( btn, true ); } );
		}
		_buttonList = null;
		if ( _cancelButton != null )
        {
			ButtonManager.getInstance().delButton( _cancelButton, true );
        }
		_cancelButton = null;
		if ( _iso != null ) { _iso.release(); }
		if ( _monsterImageList != null ) { _monsterImageList.ForEach( (image)=>{ image.release(); } ); }
		_monsterImageList = null;
	}

	public void control()
	{
	}

	public void open()
	{
		// The panel is built only on the first open, because _selectMc stays set afterward. The
		// sent-player pass and the intro animation run on every open.
		if ( _selectMc == null ) { _init(); }

		_sendedUserButton();
		// Buttons are registered and enabled only when the intro callback fires, so presses during
		// the animation are not handled.
		_iso.startIn( (a)=>{ _buttonEnable( true ); _decideButtonEnable( true ); }, false );
	}

	private void _init()
	{
		_selectMc = ResourceManager.getInstance().createResource( "BlackListPlayerSelectMc", MultiBattleResult.m_swfPath ) as MovieClip;
		_parent.addChild( _selectMc );
		_selectMc.x = 512;
		_selectMc.y = 288;
		_iso = new InStayOutClip( _selectMc, false );

		MovieClip window = _selectMc.getChildByTree( "selectWindowMc" ) as MovieClip;
		TextControl.setIdText( window.getChildByTree("textMc.textDt"), 2540, false, true );

		_roomData = MultiNetworkManager.getInstance().m_roomData;
		// Keeps every room player except the local user, in room order. The loop below shows at
		// most three of them.
		List<MultiRoomPlayer> playerList = _roomData.m_aPlayerData.Where( p => p.m_userId != ProfileSystem.m_profileUser.m_userId ).ToList();
		for ( int i = 0; i < 3; i++ )	// 3人以下固定（4人戦の場合は自分以外）
		{
			MovieClip playerMc = window.getChildByName( "player" + (i + 1) + "Mc") as MovieClip;
			// Slots beyond the number of other players are hidden. For example, with two
			// opponents, player1Mc and player2Mc are filled and player3Mc is hidden.
			if ( playerList.Count <= i ) { playerMc.visible = false; continue; }
			MultiRoomPlayer player = playerList[ i ];
			MultiBattleMonster battleMonster = _playerMonsterList.Where( p => p.m_uniqId == player.m_battleUniqueId ).FirstOrDefault();
			// Labels are 1-based: m_playerId 0 gives "1p", which is used as the frame label for
			// the player-number icon.
			string playerNum = string.Format( "{0}p", player.m_playerId + 1 );

			// Each check starts ticked, and the player is added to _selectPlayerList at the end of
			// the iteration, so every shown player starts selected. The button id is the player
			// id, which _cbCheckButtonClicked uses to look the player up.
			ButtonBase checkButton = new ButtonBase( playerMc.getChildByName( "checkBtn" ), _cbCheckButtonClicked );
			( checkButton.movie as MovieClip ).getChildByName( "checkIcon" ).visible = true;
			checkButton.setId( player.m_playerId );
			_buttonList.Add( checkButton );
			TextControl.setIdText( checkButton.movie.getChildByTree("textMc.textDt"), 2538, false, true );

			MonsterImageIcon monsterImage = new MonsterImageIcon( battleMonster.m_profMons.m_speciesId );
			// Icon size follows the height of the "monsters" clip, and the icon is clipped by its
			// mask child.
			monsterImage.setIconSize( (int)playerMc.getChildByName("monsters").height );
			monsterImage.setPosition( 0, 0 );
			monsterImage.setParent( playerMc.getChildByName( "monsters" ) as MovieClip, -1 );
			monsterImage.setMask( playerMc.getChildByTree( "monsters.monstersMask" ) );
			_monsterImageList.Add( monsterImage );

			TextControl.setText( playerMc.getChildByTree( "playerNameMc.textDt" ), player.m_name );
			ZnUtils.StopLabel( playerMc.getChildByName( "playerNumIconMc" ), playerNum );
			_selectPlayerList.Add( player );
		}

		_decideButton = new ButtonBase( window.getChildByTree( "btn1" ), _cbButtonClicked );
		TextControl.setIdText( _decideButton.movie.getChildByTree("textMc.textDt"), 9, false, true );
		_decideButton.setId( (int)_BUTTON.DECIDE );

		_cancelButton = new ButtonBase( window.getChildByName( "btn2" ), _cbButtonClicked );
		TextControl.setIdText( _cancelButton.movie.getChildByTree("textMc.textDt"), 5, false, true );
		_cancelButton.setId( (int)_BUTTON.CANCEL );
	}

	/// <summary>
	/// For each already-sent player, removes them from the selection. If their check button still
	/// exists, it is disabled, relabelled with text 2539, removed from _buttonList and deleted. On
	/// later opens the button is already gone, so only the selection removal happens.
	/// </summary>
	private void _sendedUserButton()
	{
		List<MultiRoomPlayer> sendedPlayerList = m_blackListSelectSendedRoomPlayer();
		for ( int i = 0; i < sendedPlayerList.Count; ++i )
		{
			MultiRoomPlayer player = sendedPlayerList[ i ];
			int playerId = player.m_playerId;
			ButtonBase checkButton = _buttonList.Where( checkBtn => checkBtn.m_id == playerId ).FirstOrDefault();
			if ( _selectPlayerList.Contains(player) ) { _selectPlayerList.Remove( player ); }
			if ( checkButton == null ) { continue; }
			checkButton.enable( false );
			TextControl.setIdText( checkButton.movie.getChildByTree("textMc.textDt"), 2539, false, true );
			_buttonList.Remove( checkButton );
			ButtonManager.getInstance().delButton( checkButton, true );
		}
	}

	/// <summary>
	/// Registers or unregisters the check and cancel buttons with ButtonManager under their own ids
	/// and sets their enabled state. Decide is handled separately because its state also depends on
	/// the selection.
	/// </summary>
	private void _buttonEnable( bool bEnable )
	{
		if ( _buttonList == null ) { return; }
		if ( bEnable )
		{
			_buttonList.ForEach( (btn)=>{ ButtonManager.getInstance().addButton( btn, btn.m_id, false ); } );
			if ( _cancelButton != null ) { ButtonManager.getInstance().addButton( _cancelButton, _cancelButton.m_id, false ); }
		}
		else
		{
			_buttonList.ForEach( (btn)=>{ ButtonManager.getInstance().delButton( btn, false ); } );
			if ( _cancelButton != null ) { ButtonManager.getInstance().delButton( _cancelButton, false ); }
		}
		_buttonList.ForEach( (btn)=>{ btn.enable( bEnable ); } );
		if ( _cancelButton != null ) { _cancelButton.enable( bEnable ); }
	}

	private void _decideButtonEnable( bool bEnable )
	{
		if ( _decideButton == null ) { return; }
		if ( bEnable ) { ButtonManager.getInstance().addButton( _decideButton, _decideButton.m_id, false ); }
		else { ButtonManager.getInstance().delButton( _decideButton, false ); }
		// Decide stays disabled while nothing is selected, for example after every player has been
		// unticked.
		_decideButton.enable( _selectPlayerList.Count > 0 && bEnable );
	}

	/// <summary>
	/// Disables every button and starts the exit animation before notifying, so no second press is
	/// handled during the exit.
	/// </summary>
	private void _cbButtonClicked( ButtonBase btn, AsPoint pos )
	{
		_buttonEnable( false );
		_decideButtonEnable( false );
		_iso.startOut( null, false );

		if ( btn.m_id == (int)_BUTTON.DECIDE ) { m_blackListSelectDecided( _selectPlayerList ); }
		else { m_blackListSelectCanceled(); }
	}

	private void _cbCheckButtonClicked( ButtonBase btn, AsPoint pos )
	{
		// Finds the room player by the button's id, which is the player id, then toggles that
		// player's selection and tick icon.
		MultiRoomPlayer roomPlayer = _roomData.getRoomPlayerData( btn.m_id );
		if ( _selectPlayerList.Contains(roomPlayer) )
		{
			_selectPlayerList.Remove( roomPlayer );
			( btn.movie as MovieClip ).getChildByName( "checkIcon" ).visible = false;
		}
		else
		{
			_selectPlayerList.Add( roomPlayer );
			( btn.movie as MovieClip ).getChildByName( "checkIcon" ).visible = true;
		}
		// Re-evaluates decide against the new selection count.
		_decideButtonEnable( true );
	}

	//-------------------------------------------------------------------------------

	private List<MultiRoomPlayer> _selectPlayerList = new List<MultiRoomPlayer>();
	private List<MonsterImageIcon> _monsterImageList = new List<MonsterImageIcon>();
	private List<MultiBattleMonster> _playerMonsterList = new List<MultiBattleMonster>();
	/// <summary>
	/// Live check buttons only. Entries for already-sent players are removed.
	/// </summary>
	private List<ButtonBase> _buttonList = new List<ButtonBase>();
	private DisplayObjectContainer	_parent = null;
	private MovieClip	_selectMc		= null;
	private InStayOutClip _iso = null;
	private MultiRoomData _roomData;
	private ButtonBase _decideButton = null;
	private ButtonBase _cancelButton = null;
}
//-------------------------------------------------------------------------------
