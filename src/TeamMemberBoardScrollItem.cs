/*
 * Builds one row of a team bulletin board scroll list from a TeamBoardMessage. The row becomes one
 * of five kinds: the player's own post, another member's post, a recruit post from either, or a
 * system notice. The kind is chosen from the message's system type and from whether its inquiry id
 * matches the local profile. The constructor only classifies the message and sets a placeholder
 * height. The real movie clip is built the first time the row scrolls into range, and later range
 * entries or updateMessage calls refresh that clip through _updateDisplay. Join and delete buttons
 * are wired from the clip and report to the callbacks passed to the constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class TeamMemberBoardScrollItem : ScrollViewItemBase
{
	public delegate void ItemButtonCallBack( TeamMemberBoardScrollItem item );
	
	/// <summary>
	/// MINE and MY_RECRUIT are the local player's own posts, OTHERS and RECRUIT come from other
	/// members, and SYSTEM is a server notice.
	/// </summary>
	enum _TYPE
	{
		MINE,
		OTHERS,
		SYSTEM,
		RECRUIT,
		MY_RECRUIT,
	}
	/// <summary>
	/// Line limit passed to TeamUtils.checkMessageLine for system notices; user posts use
	/// TEXT_LINE_MAX.
	/// </summary>
	public static int	TEXT_LINE_MAX_SYSTEM = 30;
	/// <summary>
	/// Count of fixed text fields, textline1Dt and textline2Dt, that a recruit post fills.
	/// </summary>
	const int		_RECRUIT_MSG_LINE = 2;
	private const int TEXT_LINE_MAX = 18;

	private TeamBoardMessage		_message;
	private PngImageLoader			_icon;
	private ButtonBase				_deleteBtn;
	private ItemButtonCallBack		_cbDeleteBtn;
	
	/// <summary>
	/// Requested join button state, kept so it can be applied again each time the row comes back
	/// into range.
	/// </summary>
	private bool					_bIsEnableJoinBtn;
	private ButtonBase				_joinBtn;
	private ItemButtonCallBack		_cbJoinBtn;
	
	_TYPE			_type;
	String			_label;
	
	MovieClip		_baseMc;
	/// <summary>
	/// Scroll size reported for the row. It starts as the caller's placeholder height and is
	/// replaced by the clip height only for system notices.
	/// </summary>
	float			_height;
	
	/// <summary>
	/// Icon id last loaded; _updateDisplay compares it with the message to avoid reloading an
	/// unchanged icon.
	/// </summary>
	int				_iconId;
	int				_lineMax;
	
	public float	m_height { get{ return _height; } }
	public TeamBoardMessage	m_message {  get { return _message; } }
	public bool		m_bIsRecruitOthers{ get { return _type == _TYPE.RECRUIT; } }
	
	/// <summary>
	/// Loads no resources. The empty MovieClip gives the row a display object until
	/// _updateUserMessage builds the real clip on first entry into range.
	/// </summary>
	public TeamMemberBoardScrollItem( TeamBoardMessage msg, ItemButtonCallBack cbDeleteBtn, ItemButtonCallBack cbJoinBtn, float dummyHeight )
	{
		_message = msg;
		_cbDeleteBtn = cbDeleteBtn;
		_cbJoinBtn = cbJoinBtn;
		
		if( _message.m_systemType == TeamBoardMessage.SERV_TYPE_NO_MESSAGE ||
		   	_message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_MAX2 ||
		   	_message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_RECRUIT )
		{
			_lineMax = TEXT_LINE_MAX;

			// A post whose inquiry id equals the local player's uses the own-post layout, so the
			// player's own recruit post becomes MY_RECRUIT with BoardPlayerListBtnMc.
			if( _message.m_inquiryId == ProfileSystem.getInstance().m_inquiryId )
			{
				_label = "BoardPlayerListBtnMc";
				_type = ((_message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_RECRUIT)? _TYPE.MY_RECRUIT : _TYPE.MINE );
			}
			else
			{
				_label = "BoardOthersListBtnMc";
				_type = ((_message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_RECRUIT)? _TYPE.RECRUIT : _TYPE.OTHERS );
			}
		}
		else if(_message.m_systemType == TeamBoardMessage.SERV_TYPE_SYSTEM_INFORMATION)
		{
			_type = _TYPE.SYSTEM;
			_lineMax = TEXT_LINE_MAX_SYSTEM;
			_label = "boardSystemMessageMc";
		}
		
		_baseMc = null;
		
		_height = dummyHeight;
		
		construct( new MovieClip() );
	}
	
	/// <summary>
	/// After the base release, frees the loaded icon and clears both owner callbacks.
	/// </summary>
	public override void release()
	{
		base.release();
		if( _icon != null )
		{
			_icon.release();
		}
		_icon = null;
		_cbDeleteBtn = null;
		_cbJoinBtn = null;
	}
	
	public override void enable( bool bEnable )
	{
		if( _deleteBtn != null )
		{
			_deleteBtn.enable( bEnable );
		}
		base.enable( bEnable );
	}
	
	/// <summary>
	/// The state is stored first so _inRange can apply it again; the button itself is touched now
	/// only while the row is displayed.
	/// </summary>
	public void invokeEnableJoinButton( bool bEnable )
	{
		_bIsEnableJoinBtn = bEnable;
		if( _bDesplayed )
		{
			_enableJoinButton( _bIsEnableJoinBtn );
		}
	}
	
	/// <summary>
	/// visibleAndEnable shows or hides the button. A shown button is then disabled again when
	/// joining is not currently possible, so it stays visible but inactive.
	/// </summary>
	private void _enableJoinButton( bool bEnable )
	{
		if( _joinBtn != null )
		{
			_joinBtn.visibleAndEnable( bEnable );
			
			if( _joinBtn.isVisible() && !_isCanEnableJoinButton() )
			{
				_joinBtn.enable( false );
			}
		}
	}
	
	/// <summary>
	/// In a multi lobby the lobby's m_bCanJoinRoom decides. Elsewhere joining needs tutorial
	/// resources not loaded and a current process that is neither a battle nor a scout resume.
	/// </summary>
	private bool _isCanEnableJoinButton()
	{
		MultiLobbyProcessMain prcMulti = ProcessMain.getInstance().m_currentProcess as MultiLobbyProcessMain;
		if( prcMulti != null )
		{
			return prcMulti.m_bCanJoinRoom;
		}
		return ResourceManager.getInstance().m_bTutorialResourceLoad == false
			   && !( ProcessMain.getInstance().m_currentProcess is BattleBase )
			   && !( ProcessMain.getInstance().m_currentProcess is ScoutResumeProcess );
	}
	
	
	/// <summary>
	/// The first call clears the placeholder graphics and children, loads the labeled resource,
	/// constructs on it and fills user or system content. Once _baseMc is set, later calls only
	/// refresh through _updateDisplay.
	/// </summary>
	protected void _updateUserMessage()
	{
		if( _baseMc == null )
		{
			_mc.graphics.clear();
			m_sprite.removeAllChildren();
			_baseMc = ResourceManager.getInstance().createResource( _label, "Team/UI_bulletinBoard.swf" );
			if( _message.m_systemType == TeamBoardMessage.SERV_TYPE_NO_MESSAGE ||
			   _message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_MAX2)
			{
				_baseMc = ResourceManager.getInstance().createResource( _label, "Team/UI_bulletinBoard.swf" );
			}
			
			construct( _baseMc );
			
			if( _message.m_systemType == TeamBoardMessage.SERV_TYPE_NO_MESSAGE ||
			    _message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_MAX2 ||
			    _message.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_RECRUIT )
			{
				setUserMessage();
				
				CharacterIconBase icon = CharacterIconTable.GetCharacterIcon( _message.m_iconId );
				
				// アイコンの設定
				if( icon != null )
				{
					_createIcon();
					if( _mc.getChildByTreeNullable( "noImageMc" ) != null )
					{
						_mc.getChildByTree( "noImageMc" ).visible = false;
					}
				}
			}
			else if( _message.m_systemType == TeamBoardMessage.SERV_TYPE_SYSTEM_INFORMATION )
			{
				List<string> messages;
				messages = TeamUtils.checkMessageLine( _message.m_message, _lineMax );
				// The frame label is picked by line count, so a notice split into three lines
				// stops on "line3". The row height is then read from the resized clip so the list
				// spaces the row correctly.
				ZnUtils.StopLabel( _baseMc, "line" + messages.Count );
				setSystemMessage();
				_height = _baseMc.height;
			}
		}
		else
		{
			_updateDisplay( _message );
		}
	}
	
	/// <summary>
	/// On each entry into view the content is built or refreshed and the stored join state is
	/// applied again; _outOfRange hides the join button.
	/// </summary>
	protected override void _inRange()
	{
		base._inRange();
		
		_updateUserMessage();
		_enableJoinButton( _bIsEnableJoinBtn );	
	}
	
	protected override void _outOfRange()
	{
		base._outOfRange();
		_enableJoinButton( false );
	}
	
	protected override float _getScrollSize()
	{
		return _height;
	}
	
	public void	updateMessage( TeamBoardMessage	msg )
	{
		_updateDisplay( msg );
	}
	
	/// <summary>
	/// Does nothing to the display until the clip exists and has a parent, but stores the message
	/// so the next build or refresh uses it. Body text and frame labels are rewritten only for
	/// deleted posts, which switch to the deleted-message layout.
	/// </summary>
	public void _updateDisplay( TeamBoardMessage	msg )
	{
		_message = msg;
		
		if( _baseMc != null && m_sprite.parent != null )
		{
			if( msg.m_systemType == TeamBoardMessage.SERV_TYPE_NO_MESSAGE ||
				msg.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_MAX2 ||
				msg.m_systemType == TeamBoardMessage.SERV_TYPE_PLAYER_RECRUIT )
			{
				_setUserExecutiveLevel( msg.m_inquiryId );
				if( msg.m_bDelete == true )
				{
					_changeLabel( _mc, msg, _type );
					_setMessage( msg, _mc.getChildByName("textMc") as MovieClip, _type );
					_updateMultiInviteMc( _message, _type );
				}
				
				// Removing an icon releases the loaded one and shows the no-image placeholder; a
				// changed icon id reloads the icon.
				if( msg.m_iconId == CharacterIconTable.NO_CHARACTER_ICON_ID )
				{
					if( _icon != null )
					{
						_icon.release();
						_icon = null;
					}
					if( _mc.getChildByTreeNullable( "noImageMc" ) != null )
					{
						_mc.getChildByTree( "noImageMc" ).visible = true;
					}
				}
				else if( _iconId != msg.m_iconId )
				{
					_createIcon();
				}
				
				TextControl.setText( _mc.getChildByTree( "timeMc.textDt" ), TeamUtils.createSendDateText( _message.m_time ), false, true );
				
				_updateDeleteButton();
			}
		}
	}
	
	/// <summary>
	/// Picks the leader or sub leader badge frame from the team's ids. For a plain member nothing
	/// is set, so the clip keeps its current frame.
	/// </summary>
	private void _setUserExecutiveLevel( uint inquiryId )
	{
		ProfileTeamInfo team = ProfileSystem.m_profileUser.m_team;
		if( inquiryId == team.m_leaderInquiryId )
		{
			TextControl.setIdText( _mc.getChildByTree( "leaderSymbolMc.leaderMc.textDt" ), GameMessageConvert.LEADER_TXT, false, true);
			ZnUtils.StopLabel( _mc.getChildByTree( "leaderSymbolMc" ), "leader" );
		}
		else if( team.m_aSubLeaderInquiryId.IndexOf( inquiryId ) >= 0 )
		{
			TextControl.setIdText( _mc.getChildByTree( "leaderSymbolMc.subLeaderMc.textDt" ), GameMessageConvert.SUB_LEADER_TXT, false, true);
			ZnUtils.StopLabel( _mc.getChildByTree( "leaderSymbolMc" ), "sub" );
		}
	}
	
	/// <summary>
	/// Fills a freshly built user post. The join button is wired only once and only for another
	/// member's live recruit post; otherwise the joinBtn clip, if present, is hidden.
	/// </summary>
	void setUserMessage()
	{
		_changeLabel( _mc, _message, _type );
		_setMessage( _message, _mc.getChildByName("textMc") as MovieClip, _type );

		TextControl.setText( _mc.getChildByTree( "nameMc.nameMc.textDt" ), _message.m_name, false, true);
		_setUserExecutiveLevel( _message.m_inquiryId );
		TextControl.setText( _mc.getChildByTree( "timeMc.textDt" ), TeamUtils.createSendDateText( _message.m_time ), false, true );
		
		_deleteBtn = new ButtonBase( _mc.getChildByTree("deleteBtn"), cbDeleteButton );
		_updateDeleteButton();
		_addButton( _deleteBtn );
		
		if( _type == _TYPE.RECRUIT && _message.m_bDelete == false )
		{
			if( _joinBtn == null )
			{
				_joinBtn = new ButtonBase( _mc.getChildByName( "joinBtn" ), _cbJoinButton );
				TextControl.setIdText( _joinBtn.movie.getChildByTree( "textMc.textDt" ), GameMessageConvert.TEAM_JOIN_REQUEST, false, true );
				_addButton( _joinBtn );
			}
		}
		else
		{
			DisplayObject joinBtnMc = _mc.getChildByNameNullable( "joinBtn" );
			if( joinBtnMc != null )
			{
				joinBtnMc.visible = false;
			}
		}
		
		_updateMultiInviteMc( _message, _type );
	}
	
	/// <summary>
	/// Live recruit posts show the multiInvite frames. Otherwise textMc goes to normal, and seatMc
	/// is reset to normal only for another member's recruit post.
	/// </summary>
	void _changeLabel( MovieClip mc, TeamBoardMessage msg, _TYPE type )
	{
		if( type == _TYPE.RECRUIT ||  type == _TYPE.MY_RECRUIT )
		{
			if( !msg.m_bDelete )
			{
				ZnUtils.StopLabel( mc.getChildByName( "seatMc" ), "multiInvite" );
				ZnUtils.StopLabel( mc.getChildByName( "textMc" ), "multiInvite" );
				return;
			}
		}
		
		if( type == _TYPE.RECRUIT )
		{
			ZnUtils.StopLabel( mc.getChildByName( "seatMc" ), "normal" );
		}
		ZnUtils.StopLabel( mc.getChildByName( "textMc" ), "normal" );
	}
	
	/// <summary>
	/// Recruit posts are split on newlines and padded to _RECRUIT_MSG_LINE entries. A one-line
	/// "Join us" gives ["Join us", ""], which clears textline2Dt; a third or later line is not
	/// shown.
	/// </summary>
	void _setMessage( TeamBoardMessage msg, MovieClip textMc, _TYPE type )
	{
		if( msg.m_bDelete == true )
		{
			TextControl.setIdText( textMc.getChildByName( "textDt" ), GameMessageConvert.BOARD_MESSAGE_DELETE_MESSAGE, false, true );
		}
		else if( type != _TYPE.RECRUIT && type != _TYPE.MY_RECRUIT )
		{ 
			TextControl.setText( textMc.getChildByName( "textDt" ), TeamUtils.checkTextLength( _message.m_message, TEXT_LINE_MAX, 2 ), false, true );
		}
		else
		{
			List<string> splitMessage = new List<string>( msg.m_message.Split( new char[]{ '\n' } ) );
			while( splitMessage.Count < _RECRUIT_MSG_LINE )
			{
				splitMessage.Add( String.Empty );
			}
			for( int i = 0; i < _RECRUIT_MSG_LINE; i++ )
			{
				TextControl.setText( textMc.getChildByName( "textline" + ( i + 1 ) + "Dt"), splitMessage[i], false, true );
			}
		}
	}
	
	private void _updateMultiInviteMc( TeamBoardMessage msg, _TYPE type )
	{
		DisplayObject multiMc = _mc.getChildByNameNullable( "multiInviteMc" );
		if( multiMc != null )
		{
			bool visible = ( msg.m_bDelete == false && ( type == _TYPE.RECRUIT || type == _TYPE.MY_RECRUIT ) );
			multiMc.visible = visible;
		}
	}
	
	/// <summary>
	/// Starts hidden and disabled. It is shown only for a live post when the player's BBS authority
	/// equals the post's kind and the post is the player's own, or when the authority is greater.
	/// With authority 2, any kind 1 post can be deleted, but only the player's own kind 2 posts.
	/// </summary>
	private void _updateDeleteButton()
	{
		_deleteBtn.enable( false );
		_deleteBtn.visible( false );
		if( _message.m_bDelete == false )
		{
			int leaderAuthIn = ProfileSystem.m_profileUser.m_team.getLeaderAuthInBBS( ProfileSystem.getInstance().m_inquiryId );
			bool myDlt = ( leaderAuthIn == _message.m_kind && _message.m_inquiryId == ProfileSystem.getInstance().m_inquiryId )  
								  || ( leaderAuthIn > _message.m_kind );
			if( myDlt == true )
			{
				_deleteBtn.enable( true );
				_deleteBtn.visible( true );
			}
		}
	}
	
	/// <summary>
	/// The old icon is released first, so a message without an icon leaves none. With the
	/// TEAM_USER_OUTBASE_ICON switch on, the local profile's icon is shown, while _iconId still
	/// records the message's id.
	/// </summary>
	private void _createIcon()
	{
		if( _icon != null )
		{
			_icon.release();
			_icon = null;
		}

		if( _message == null || ( _message != null && _message.m_iconId == CharacterIconTable.NO_CHARACTER_ICON_ID ) )
		{
			return;
		}
		
		CharacterIconBase icon = null;
		
		// 基地外にアイコンセットされていたら、そのIconを表示させる
		if(ProfileSystem.getInstance().isSystemSwitch(SystemSwitchTable.eType.TEAM_USER_OUTBASE_ICON))
		{
			icon = CharacterIconTable.GetCharacterIcon( ProfileSystem.m_profileUser.m_characterIconId );
		}
		else
		{
			icon = CharacterIconTable.GetCharacterIcon( _message.m_iconId );
		}
		
		if( icon != null )
		{
			_iconId = _message.m_iconId;
			_icon = new PngImageLoader( CharacterIconTable.m_characterBigIconPath + icon.m_fileName );
			DisplayObjectContainer monsMc = _mc.getChildByName( "monsNull" ) as DisplayObjectContainer;
			monsMc.addChild( _icon );
		}
	}
	
	/// <summary>
	/// Each line from checkMessageLine is joined with a trailing newline, so the text breaks where
	/// the same split counted lines for the frame label.
	/// </summary>
	private void setSystemMessage()
	{
	     string sendMessage = String.Empty;
		List<string> leaderMessages;
		leaderMessages = TeamUtils.checkMessageLine( _message.m_message, _lineMax );
		for( int i = 0; i < leaderMessages.Count; i++ )
		{
			sendMessage += leaderMessages[i] + "\n";
		}
	
		TextControl.setText( _mc.getChildByTree( "textMc.textDt" ), sendMessage, false, true ); 
	}
	
	private void cbDeleteButton( ButtonBase btn, AsPoint pos )
	{
		btn.enable( false );//一人NG連投防止
		// The owner receives the row itself and can read m_message to identify the post.
		_cbDeleteBtn( this );
	}
	
	private void _cbJoinButton( ButtonBase btn, AsPoint pos )
	{
		btn.enable( false );//一人NG連投防止
		_cbJoinBtn( this );
	}
	
	/// <summary>
	/// Only presses that hit a button are tracked. The pressed button is kept so _offMouseItem can
	/// release it.
	/// </summary>
	protected override void _onMouseItem( AsPoint pos )
	{
		ButtonBase button = _getHitButton( pos );
		if( button != null )
		{
			button.onButton( pos );
			_onButton = button;
			_bOnBUtton = true;
		}
	}
	
    protected override void _offMouseItem()
    {
		if( _onButton != null )
		{
			_onButton.offButton( null );
		}
		
		_onButton = null;
		_bOnBUtton = false;
    }
    
    /// <summary>
    /// The base sprite's rect is extended downward by the row height, so hit testing covers the
    /// whole row.
    /// </summary>
    protected override Rectangle _getRect()
    {
    	Rectangle rect = AScomp.getRect( _baseSpr, ProcessMain.getInstance().getPriority( AScomp.BUTTON_ATLAS ) );
    	rect.height += _height;
    	return rect;
    }
    
    /// <summary>
    /// Row-level touch, long touch and touch down all return false; button input arrives through
    /// _onMouseItem and _offMouseItem.
    /// </summary>
    protected override bool _touch(){ return false; }

    protected override bool _longTouch(){ return false; }

    protected override bool _touchDown(){ return false; }
}
