/*
 * Runs one multiplayer lobby room screen: it creates or joins a network room, shows up to four
 * seats, and lets players pick monsters and mark themselves ready. It then runs the start
 * handshake until the room either ends in a cancel or every player has acknowledged the start. The
 * constructor picks the CREATE or JOIN phase. _setPhase runs the old phase's exit handler and then
 * the new phase's entry handler. control() is called every frame; it calls the current phase's
 * control handler, then updates timers, players and join/leave popups. Room messages arrive from
 * MultiNetworkManager as Hashtables, and _updateResponse hands each one to handlers that update
 * the MultiLobbyRoomPlayer objects in _aPlayer. The owner polls isEnd, reads m_bCancel for the
 * outcome, and then calls release once.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;

//============================================================
// MultiLobbyRoom.
// LobbyèIì‡Ç◊ÇÃÉãÅ[ÉÄ
//============================================================
public class MultiLobbyRoom : EventDispatcherEx
{
  /// <summary>
  /// Each value is an index into _aButton, so the Add calls in _initialize must follow this order.
  /// LOCK, TWEET and START are added only for the host, so every use of those indexes sits behind
  /// an m_bHost check or inside host-only code.
  /// </summary>
  public enum BUTTON
  {
    BACK,
    DETAIL,
    READY,
    INFO,
    LOCK,
    TWEET,
    START,
  };

  //------------------------------------------------------------
  // ÉåÉCÉÑÅ[

  private class RoomLayer
  {
    /// <summary>
    /// The base layer holds the room clip and the player objects. The front layer is added after
    /// it, so the tweet sub-menu placed there draws above the room.
    /// </summary>
    public Sprite m_baseLayer { get; private set; }
    public Sprite m_frontLayer { get; private set; }

    /// <summary>
    /// After release() both sprites are null; this flag makes a later setParant call do nothing.
    /// </summary>
    private bool _bReleased = false;

    //------------------------------------------------------------

    public RoomLayer()
    {
      this.m_baseLayer = new Sprite();
      this.m_frontLayer = new Sprite();
    }

    /// <summary>
    /// The base layer is added before the front layer, which keeps the front layer on top in the
    /// parent's display order.
    /// </summary>
    public void setParant( DisplayObjectContainer parant )
    {
      if ( this._bReleased ) {
        return;
      }

      parant.addChild( this.m_baseLayer );
      parant.addChild( this.m_frontLayer );
    }
    
    /// <summary>
    /// Each sprite is detached from its parent and nulled. A second call finds both null and only
    /// sets the flag again.
    /// </summary>
    public void release()
    {
      if ( this.m_baseLayer != null ) {
        ZnUtils.removeParent( this.m_baseLayer );
        this.m_baseLayer = null;
      }
      if ( this.m_frontLayer != null ) {
        ZnUtils.removeParent( this.m_frontLayer );
        this.m_frontLayer = null;
      }

      this._bReleased = true;
    }
  }

  //------------------------------------------------------------

  private RoomLayer _layer = new RoomLayer();

  //------------------------------------------------------------
  // MultiUI ÉCÉxÉìÉgÉgÉäÉKÅ[

  private class MultiUIEventTrigger : MultiUIEvent.IMultiUIEventTrigger
  {
    public event System.Action<MultiUIEvent.IMultiUIEvent> m_event;

    /// <summary>
    /// The event is invoked directly with e, so attached handlers run synchronously in the order
    /// they were added.
    /// </summary>
    public void
    fire( MultiUIEvent.IMultiUIEvent e )
    {
      this.m_event( e );
    }
  }

  //------------------------------------------------------------

  private enum _PHASE
  {
    /// <summary>
    /// NONE is the default value of the _phase field, so the constructor's first _setPhase call
    /// runs no exit handler.
    /// </summary>
    NONE,
    CREATE,
    JOIN,
    IN,
    SELECT,
    MONSTER,
    STATUS,
    DETAIL,
    TWEET,
    TWEET_CONFIRM,
    BBS,
    CONFIRM,
    START,
    OUT,
    WAIT,
    /// <summary>
    /// RELEASE is set first in release() so that any exit handler for the phase being left runs
    /// once. It is not among the entry cases, so entering it builds nothing and no later control()
    /// call matches a phase.
    /// </summary>
    RELEASE,      // âúï˙à»ç~ÇÕphaseïœçXÇë“ÇΩÇ»Ç¢
    /// <summary>
    /// END has no entry, exit or control handler. It is reached from OUT when the room is
    /// cancelled, or from WAIT when P_FORCESTART arrives, and isEnd reports it.
    /// </summary>
    END,
  };

  public enum TYPE
  {
    DETAIL,
    CREATE,
    JOIN,
  };

  //------------------------------------------------------------

  private const string _ICON_PATH_LINE = "logo/logoLine.png";

  //------------------------------------------------------------
  // PlayerÇÃògÇðçÏÇ¡ÇƒèoÇ∑É`ÉÉÉbÉg

  private class _PlayerMessage
  {
    /// <summary>
    /// This stays null when the message concerns the local user, so isEnd is true at once and the
    /// entry is dropped on the next frame.
    /// </summary>
    private MovieClip _baseMc = null;
    /// <summary>
    /// This counts the control() calls spent on the "stay" label before "out" is played; at one
    /// call per frame it is 90 frames.
    /// </summary>
    private int _count = 90;

    //------------------------------------------------------------

    public _PlayerMessage(
      MovieClip parentMc,
      MultiLobbyRoomPlayer player,
      bool bIn
      )
    {
      // The local user never gets a join or leave popup about themselves.
      if ( player.m_userId != ProfileSystem.m_profileUser.m_userId ) {
        // The seat marker is found from the zero-based position plus one. For example, position 0
        // gives "roomMc.player1Mc.emotesIconNull".
        MovieClip emoteMc = parentMc.getChildByTree( "roomMc.player"
                                                     +( player.m_position
                                                        + 1 ).ToString()
                                                     +"Mc.emotesIconNull" )
                                                    as MovieClip;
        // Text 2521 is used when the player joins and 2522 when they leave; the player's name is
        // formatted into either one.
        string message = Printf.printf(
          MessageManager.getInstance().getMessage( bIn
                                                   ? 2521 : 2522 ),
                                                     player.m_name );
        this._baseMc
          = ResourceManager.getInstance()
                           .createResource( "PlayerMessageMc",
                                            MultiLobbyProcessMain
                                            .m_swfName );
        TextControl.setText( this._baseMc.getChildByTree( "messageMc.textMc.textDt" ),
                             message );
        ZnUtils.playLabel( this._baseMc, "in" );
        // The marker's origin is converted to stage coordinates, and that point is used directly
        // as the popup's x and y.
        Vector2 vec = emoteMc.localToGlobal( Vector2.zero );
        this._baseMc.x = vec.x;
        this._baseMc.y = vec.y;
        parentMc.addChild( this._baseMc );
      }
    }

    public bool
    isEnd()
    {
      // A message is finished once it has no clip, or once its clip has played through to the
      // "end" label.
      return ( this._baseMc == null
               || this._baseMc.currentLabel == "end" );
    }

    public void
    release()
    {
      // The clip is detached only if it still has a parent. The reference is cleared either way,
      // so isEnd then reports true.
      if ( this._baseMc != null
           && this._baseMc.parent != null ) { 
        this._baseMc.parent.removeChild( this._baseMc );
      }
      this._baseMc = null;
    }

    public void
    control()
    {
      // The countdown runs only while the clip sits on "stay". The count reaches 0 just once, so
      // "out" is started a single time.
      if ( this._baseMc != null
           && this._baseMc.currentLabel == "stay" ) {
        this._count--;
        if ( this._count == 0 ) {
          ZnUtils.playLabel( this._baseMc, "out" );
        }
      }
    }
  }
  
  //------------------------------------------------------------
  // ÉÅÉìÉoÅ[ïœêî

  private _PHASE _phase;
  /// <summary>
  /// One detail tab is shared by every player panel. It starts on VISUAL, so the first tap of the
  /// info button moves it to STATUS.
  /// </summary>
  private MultiLobbyRoomPlayer.DETAIL_TYPE _dispDetailType
    = MultiLobbyRoomPlayer.DETAIL_TYPE.VISUAL;

  //------------------------------------------------------------

  private Sprite _parentMc;
  /// <summary>
  /// The room clip stays null until the IN phase builds it. Several response handlers check it, so
  /// they report a redraw or add popups only once the UI exists.
  /// </summary>
  private MovieClip _baseMc;
  /// <summary>
  /// Indexed by (int)BUTTON; see the order rule on the BUTTON enum.
  /// </summary>
  private List<ButtonBase> _aButton;
  /// <summary>
  /// Holds the buttons that _enableButton has registered with the ButtonManager, so the next call
  /// can remove exactly those.
  /// </summary>
  private List<ButtonBase> _aEnableButton;
  /// <summary>
  /// This sprite is created only for banner type 1, where it is passed to the banner loader as its
  /// loading indicator.
  /// </summary>
  private Sprite _pngAccessSpr;
  private PngImageLoader _banner;
  private MultiQuestEventData _profile;
  /// <summary>
  /// This value is sent with the create request. It also sets the starting lock state and picks the
  /// lock label text in _updateLock.
  /// </summary>
  private int _makeRoomOrder;
  private ParadeEventDispTime _dispTime;
  /// <summary>
  /// This is exposed through m_bCancel. It is true when the room closes without starting and false
  /// when it ends through the start handshake.
  /// </summary>
  private bool _bCancel;
  private string _roomIdName;
  private MultiRoomData _roomData;
  /// <summary>
  /// This list is replaced on every entry list response; the player objects are reused by user id.
  /// </summary>
  private List<MultiLobbyRoomPlayer> _aPlayer;
  private FestivalCostCounter _staminaCounter;
  private bool _bLock;
  /// <summary>
  /// Set by a mouse-down on a player's monster, then read by the STATUS phase and the shortcut menu
  /// callback.
  /// </summary>
  private MultiLobbyRoomPlayer _selectPlayer;
  private MultiLobbyRoomMonsterSelect _monsterSelect;
  private MultiLobbyQuestList.RESULT _resultMode;
  private MonsterShortCutMenu _monsterMenu;
  private MultiLobbyRoomEmote _emote;
  private MultiEmoteBitmapManager _emoteBmpManager;
  private List<_PlayerMessage> _aMessage;
  /// <summary>
  /// Set by _forceLeaveRoom. After that, every room response is ignored, and entering SELECT opens
  /// the cancel dialog.
  /// </summary>
  private bool _bCancelRoom;
  private PngImageLoader _loader;

  protected AndroidBackKey _backkey;

  private bool _bExitWait;
  /// <summary>
  /// This becomes true only after the create API call succeeds. Until then, the CREATE phase reads
  /// no room responses.
  /// </summary>
  private bool _bAPICreate;
  /// <summary>
  /// Records whether P_JOIN has been sent during the current join attempt.
  /// </summary>
  private bool _bJoin;
  private MultiLobbyQuestDetail _detail;
  private MonsterStatusWindow _statusWindow;

  /// <summary>
  /// Set when a team board post is chosen in the tweet menu. _controlTweet then goes to
  /// TWEET_CONFIRM instead of SELECT.
  /// </summary>
  private bool _bTeamRecruit;
  private MovieClip _tweetMc;
  private List<ButtonBaseResult> _aTweetBtn;
  private List<PngImageLoader> _aTweetIcon;

  private WindowYesNoWindow _tweetConfirmWindow;

  /// <summary>
  /// _cbStartParade sets this on success. It is the only way CONFIRM moves on to START.
  /// </summary>
  private bool _bConfirmOut;
  private WindowYesNoWindow _yesNoWindow;

  //------------------------------------------------------------

  private enum POSTTYPE
  {
    /// <summary>
    /// Each value is stored as the result of one tweet menu button and cast back in _cbTweetSub.
    /// </summary>
    LOBI,
    LINE,
    BBS,
  };

  //------------------------------------------------------------

  public
  MultiLobbyRoom( Sprite parentMc,
                  string roomIdName,
                  MultiQuestEventData profile,
                  int makeRoomOrder,
                  MultiLobbyQuestList.RESULT resultMode
                  )
  {
    this._parentMc = parentMc;
    this._profile = profile;
    this._makeRoomOrder = makeRoomOrder;
    this._roomIdName = roomIdName;
    this._resultMode = resultMode;
    this._bCancel = false;
    // Any non-zero make-room order starts the room locked. _updateLock later picks the lock label
    // from this same value, using text 2515 for order 2 and 2514 for anything else.
    this._bLock = ( makeRoomOrder != 0 );
    this._aPlayer = new List<MultiLobbyRoomPlayer>();
    this._aMessage = new List<_PlayerMessage>();
    this._emoteBmpManager = new MultiEmoteBitmapManager();

    // This saves the current button set so that pop() in release() can restore it. Buttons stay
    // disabled until the room UI finishes its "in" animation.
    ButtonManager.getInstance().push();
    ButtonManager.getInstance().enable( false );

    // Only the CREATE result creates a room; every other result mode joins an existing one.
    if ( this._resultMode == MultiLobbyQuestList.RESULT.CREATE ) {
      this._setPhase( _PHASE.CREATE );
    } else {
      this._setPhase( _PHASE.JOIN );
    }

    // The mouse-up and mouse-down callbacks registered here drive the tweet menu and the monster
    // shortcut menu. release() removes them.
    InputManager.getInstance().addMouseCallback(
      this, 0, null, null,
      this._cbMouseUp, this._cbMouseDown
      );

    // The grand menu stays disabled for the room's whole lifetime, and release() enables it again.
    ProcessMain.getInstance().m_grandmenu.enable( false );
  }

  /// <summary>
  /// This is meaningful once isEnd() is true. The owner uses it to tell a cancelled room from one
  /// that started.
  /// </summary>
  public bool m_bCancel { get { return this._bCancel; } }

  public override void
  release()
  {
    // This must come first so that the exit handler of the active phase runs before its resources
    // are released below.
    this._setPhase( _PHASE.RELEASE );

    // This undoes the grand menu disable done in the constructor.
    ProcessMain.getInstance().m_grandmenu.enable( true );

    InputManager.getInstance().delMouseCallback( this );

    // Any open error or confirm window is released before the screens under it are torn down.
    this._releaseYesNoWindow();
    this._releaseStaminaCounter();

    if ( this._statusWindow != null ) {
      this._statusWindow.release();
    }
    this._statusWindow = null;

    if ( this._emote != null ) {
      this._emote.release();
    }

    if ( this._banner != null ) {
      this._banner.release();
    }

    if ( this._monsterMenu != null ) {
      this._monsterMenu.release();
    }

    if ( this._dispTime != null ) {
      this._dispTime.release();
    }
    if ( this._baseMc != null
         && this._baseMc.parent != null ) {
      this._baseMc.parent.removeChild( this._baseMc );
    }

    if ( this._loader != null ) {
      this._loader.release();
    }
    this._loader = null;
    
    if ( this._layer != null ) {
      this._layer.release();
      this._layer = null;
    }

    if ( this._emoteBmpManager != null ) {
      this._emoteBmpManager.release();
    }
    this._emoteBmpManager = null;

    // Each player releases its own display objects, and the list is then emptied.
    this._aPlayer.ForEach( ( player ) => {
      player.release();
    });
    this._aPlayer.Clear();

    // Every room button is deleted from the button manager before the list is cleared.
    if ( this._aButton != null ) {
      this._aButton.ForEach( ( a ) => {
        ButtonManager.getInstance().delButton( a, true );
      });
      this._aButton.Clear();
    }

    // This list holds the same button objects as _aButton, which were already deleted above, so
    // clearing the list is enough.
    if ( this._aEnableButton != null ) {
      this._aEnableButton.Clear();
    }

    if ( this._backkey != null ) {
      this._backkey.release();
    }
    this._backkey = null;

    this._pngAccessSpr = null;

    // This balances the push() in the constructor. Skipping it, or calling release() twice, would
    // leave the button manager stack unbalanced.
    ButtonManager.getInstance().pop();

    base.release();
  }
  
  //------------------------------------------------------------

  public bool
  isEnd()
  {
    return this._phase == _PHASE.END;
  }

  public bool
  isDisableExit()
  {
    // This is true only while the monster picker is open.
    return ( this._phase == _PHASE.MONSTER );
  }

  private void
  _setPhase( _PHASE phase )
  {
    // Setting the current phase again is a no-op. Neither the exit handler nor the entry handler
    // runs, so an entry handler cannot be re-triggered by requesting the same phase.
    if ( this._phase != phase ) {
      
      // NONE, RELEASE and END match no case, so leaving them runs no exit handler.
      switch ( this._phase ) {
        case _PHASE.CREATE:       { this._exitCreate(); }       break;
        case _PHASE.JOIN:         { this._exitJoin(); }         break;
        case _PHASE.IN:           { this._exitIn(); }           break;
        case _PHASE.SELECT:       { this._exitSelect(); }       break;
        case _PHASE.DETAIL:       { this._exitDetail(); }       break;
        case _PHASE.MONSTER:      { this._exitMonster(); }      break;
        case _PHASE.STATUS:       { this._exitStatus(); }       break;
        case _PHASE.TWEET:        { this._exitTweet(); }        break;
        case _PHASE.TWEET_CONFIRM:{ this._exitTweetConfirm(); } break;
        case _PHASE.BBS:          { this._exitBBS(); }          break;
        case _PHASE.CONFIRM:      { this._exitConfirm(); }      break;
        case _PHASE.START:        { this._exitStart(); }        break;
        case _PHASE.OUT:          { this._exitOut(); }          break;
        case _PHASE.WAIT:         { this._exitWait(); }         break;
      }

      // The exit handler runs against the old phase and the entry handler against the new one. An
      // entry handler that calls _setPhase itself therefore nests cleanly, because _phase has
      // already been updated.
      this._phase = phase;

      switch ( this._phase ) {
        case _PHASE.CREATE:       { this._phaseCreate(); }       break;
        case _PHASE.JOIN:         { this._phaseJoin(); }         break;
        case _PHASE.IN:           { this._phaseIn(); }           break;
        case _PHASE.SELECT:       { this._phaseSelect(); }       break;
        case _PHASE.DETAIL:       { this._phaseDetail(); }       break;
        case _PHASE.MONSTER:      { this._phaseMonster(); }      break;
        case _PHASE.STATUS:       { this._phaseStatus(); }       break;
        case _PHASE.TWEET:        { this._phaseTweet(); }        break;
        case _PHASE.TWEET_CONFIRM:{ this._phaseTweetConfirm(); } break;
        case _PHASE.BBS:          { this._phaseBBS(); }          break;
        case _PHASE.CONFIRM:      { this._phaseConfirm(); }      break;
        case _PHASE.START:        { this._phaseStart(); }        break;
        case _PHASE.OUT:          { this._phaseOut(); }          break;
        case _PHASE.WAIT:         { this._phaseWait(); }         break;
      }
    }
  }
  
  public void
  control()
  {
    // NONE, RELEASE and END have no control handler. In those phases only the shared updates below
    // run each frame.
    switch ( this._phase ) {
      case _PHASE.CREATE:       { this._controlCreate(); }       break;
      case _PHASE.JOIN:         { this._controlJoin(); }         break;
      case _PHASE.IN:           { this._controlIn(); }           break;
      case _PHASE.SELECT:       { this._controlSelect(); }       break;
      case _PHASE.MONSTER:      { this._controlMonster(); }      break;
      case _PHASE.DETAIL:       { this._controlDetail(); }       break;
      case _PHASE.STATUS:       { this._controlStatus(); }       break;
      case _PHASE.TWEET:        { this._controlTweet(); }        break;
      case _PHASE.TWEET_CONFIRM:{ this._controlTweetConfirm(); } break;
      case _PHASE.BBS:          { this._controlBBS(); }          break;
      case _PHASE.CONFIRM:      { this._controlConfirm(); }      break;
      case _PHASE.START:        { this._controlStart(); }        break;
      case _PHASE.OUT:          { this._controlOut(); }          break;
      case _PHASE.WAIT:         { this._controlWait(); }         break;
    }

    // The display timer exists only after _initialize, so nothing is updated here during CREATE or
    // JOIN.
    if ( this._dispTime != null ) {
      this._dispTime.updateTime();
    }

    if ( this._staminaCounter != null ) {
      this._staminaCounter.control();
    }
    if ( this._monsterMenu != null ) {
      this._monsterMenu.control();
    }

    // Players and join/leave popups are animated in every phase, including OUT.
    this._controlPlayer();
  }

  private void
  _controlPlayer()
  {
    foreach ( var a in this._aPlayer ) {
      a.control();
    }

    // Finished messages are released and dropped. The list is rebuilt rather than modified inside
    // the foreach, so iteration is never disturbed.
    var keepMessage = new List<_PlayerMessage>();
    foreach ( var a in this._aMessage ) {
      a.control();
      if ( !a.isEnd() ) {
        keepMessage.Add( a );
      } else {
        a.release();
      }
    }
    this._aMessage = keepMessage;
  }
  
  //------------------------------------------------------------
  // ìèíË

  private void
  _phaseCreate()
  {
    // The flag is reset before the request, so _controlCreate keeps waiting until _cbResultCreate
    // reports success.
    this._bAPICreate = false;
    // The request sends the event id and the make-room order. Its result arrives in
    // _cbResultCreate.
    NetMediator.getInstance().request( new NetTaskMultiCreateRoom(
      this._cbResultCreate, this._profile.m_eventId, this._makeRoomOrder
    ));
  }

  private void
  _controlCreate()
  {
    // The room response is read only after the create request succeeded and the network room was
    // created.
    if ( this._bAPICreate ) {
      // The access indicator stays hidden while an error window is open, so the indicator never
      // sits on top of the error.
      if ( this._yesNoWindow == null ) {
        NetAccessDisp.getInstance().show();
      }

      // If the local user is not yet in this response's entry list, _startIn does nothing and a
      // later response tries again.
      var response = this._getResponse();
      if ( response != null ) {
        this._updateResponse( response );
        this._startIn();
      }
    }
  }

  private void
  _exitCreate()
  {
    // This hides the network access indicator that _controlCreate kept showing.
    NetAccessDisp.getInstance().hide();
  }

  private void
  _cbResultCreate( NetResult res )
  {
    // A result of 0 means success. Any other value shows error 2480 and leaves the room as
    // cancelled.
    if ( AScomp.toInt( res.data[ ROOM_PROTOCOL.M_RESULT ] ) == 0 ) {
      this._bAPICreate = true;

      // The exit callback is registered before the room is created, so a host departure is caught
      // from the start.
      MultiNetworkManager.getInstance().setExitPlayerCallback(
        this._cbExitPlayer
        );

      // Failures of the network room creation are reported through _cbCreateError, which shows
      // message 2478.
      MultiNetworkManager.getInstance().createRoom(
        this._createRoomData(),
        this._cbCreateError
        );

    } else {
      this._openErrorWindow( 2480,
       () => {
         this._bCancel = true;
         this._setPhase( _PHASE.OUT );
       });
    }
  }
  
  //------------------------------------------------------------
  // join/createé¿çså„ÇÃÉåÉXÉ|ÉìÉX

  private MultiRoomData
  _createRoomData()
  {
    // Create and join both build the room data from the room id name and the event id.
    return new MultiRoomData(
    ).setup(
        this._roomIdName,
        this._profile.m_eventId
    );
  }

  private void
  _startIn()
  {
    // This is null when the entry list does not contain the local user yet; nothing happens in
    // that case.
    var player = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    if ( player != null ) {
      // Seat 0 reached without creating the room is treated the same as the host leaving, so the
      // player gets error 2479 and is sent out.
      if ( player.m_position == 0
           && this._resultMode != MultiLobbyQuestList.RESULT.CREATE ) {
        //É|ÉWÉVÉáÉìÇ©ÇËìVÇÇ¢âÊñ Ç÷ÇÃëJà⁄ÇÕûSòaé¿çsåÂÇÃÉåÉXÉ|ÉìÉXÇ©ÇÁçsÇÌÇÍÇÈÇÃÇ≈
        //Ç±ÇÍÇÕÇ¢ÇÁÇ»Ç¢ÅiÉãÅ[ÉÄÇ‡Ç±Ç±ÇÕÇ¢ÇÁÇÒÇ∆Ç‡Ç¢Ç§ÇÁÇµÇ¢Ç™Å`Å`Å|Å|Å|Å_Å`Å`Åj
        this._cbExitPlayer( player.m_userId, true );     
      } else {
        // é©ï™ÇÃëIëâÒ
        if ( ProfileSystem.m_profileUser.m_multiMonsterId != -1 ) {
          // A previously chosen monster (any id other than -1) is restored as a full-health copy
          // and broadcast before entering IN, so the other players see it immediately.
          player.setMonster( this._getMonsterProfile(
            ProfileSystem.m_profileUser
                         .m_multiMonsterId
            ));
          player.sendMonster();
        }
        this._setPhase( _PHASE.IN );
      }
    }
  }

  private ProfileMonster
  _getMonsterProfile( int id )
  {
    // This returns a copy restored to full HP and MP and marked alive, so the stored profile is
    // never changed.
    ProfileMonster src = ProfileSystem.m_profileUser
                                      .getMonsterProfile( id );

    ProfileMonster dst = new ProfileMonster();
    dst.copy( src );

    dst.m_bDead = false;
    // For example, with a total HP of 500 the copy starts at 500 HP, whatever HP the stored
    // profile holds.
    dst.setNowHp( src.m_totalHp );
    dst.setNowMp( src.m_totalMp );

    return dst;
  }

  //------------------------------------------------------------

  private void
  _phaseJoin()
  {
      // The exit callback is set before joining, so losing the host during the join also ends in
      // error 2479.
      MultiNetworkManager.getInstance().setExitPlayerCallback(
        this._cbExitPlayer
        );
    // Join failures are reported through _cbJoinError, which shows message 2475.
    MultiNetworkManager.getInstance().joinRoom(
      this._createRoomData(),
      this._cbJoinError
    );
    // Resetting this here lets a new join attempt send P_JOIN once again.
    this._bJoin = false;
  }

  private void
  _controlJoin()
  {
    // The access indicator is shown every frame unless an error window is open.
    if ( this._yesNoWindow == null ) {
      NetAccessDisp.getInstance().show();
    }

    var response = this._getResponse();
    if ( response != null ) {
      // Join handling waits until the entry list contains the local user.
      if ( this._getPlayer( ProfileSystem.m_profileUser.m_userId ) != null ) {
        // _startIn runs only when this response carries P_ACCEPT naming the local user.
        if ( this._responseAccept( response ) ) {
          this._startIn();
        }
        // P_JOIN is sent only once per join attempt; _bJoin is reset in _phaseJoin.
        if ( !this._bJoin ) {
          var data = new Hashtable();
          data[ ROOM_PROTOCOL.M_USERID ]
            = ProfileSystem.m_profileUser.m_userId;
          MultiNetworkManager.getInstance()
                             .sendRoomData( ROOM_PROTOCOL.P_JOIN,
                                            data );
          this._bJoin = true;
        }
      }
      // The response is applied after the checks above, so the local user must already be in an
      // entry list from an earlier response before P_JOIN is sent.
      this._updateResponse( response );
    }
  }

  private void
  _exitJoin()
  {
    NetAccessDisp.getInstance().hide();
  }
  
  //------------------------------------------------------------

  private Hashtable
  _getResponse()
  {
    // No room response is taken while an HTTP request is in flight. Responses stay queued until it
    // finishes.
    if ( NetMediator.getInstance().isRequest() ) {
      return null;
    }
    return MultiNetworkManager.getInstance().getRoomResponse();
  }

  /// <summary>
  /// Phases that only need to know whether to redraw use this. It returns true only when some
  /// handler reported a change.
  /// </summary>
  private bool
  _recvResponse()
  {
    var response = this._getResponse();
    if ( response != null ) {
      return this._updateResponse( response );
    }
    return false;
  }

  private bool
  _updateResponse( Hashtable response )
  {
    bool bChange = false;

    // After a forced leave, every later response is ignored.
    if ( this._bCancelRoom ) {
      return false;
    }

    // A lock-out aimed at this user stops all other handling of the same response.
    if ( this._responseLockRoom( response ) ) {
      return false;
    }

    // The OR without short-circuit is deliberate: every handler runs even once an earlier one has
    // reported a change.
    bChange |= this._responseEntryList( response );
    bChange |= this._responseJoin( response );
    bChange |= this._responseSelectMonsterStart( response );
    bChange |= this._responseSelectMonsterExec( response );
    bChange |= this._responseEmote( response );
    bChange |= this._responseReady( response );
    bChange |= this._responseStart( response );
    bChange |= this._responseStartOk( response );

    // Only the entry list, select-start and monster handlers can return true, and only once the
    // room clip exists.
    return bChange;
  }
  
  private bool
  _responseEntryList( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_LIST ] != null ) {
      // Each entry is a Hashtable describing one player. They are walked in the order the server
      // sent them.
      var dataList = response[ ROOM_PROTOCOL.P_LIST ] as ArrayList;

      // Players are rebuilt from the list, reusing existing objects by user id. Any cached players
      // left over afterwards have departed: each gets a leave message and is released.
      var cachePlayer = this._aPlayer;
      bool bCreate = false;

      this._aPlayer = new List<MultiLobbyRoomPlayer>();

      foreach ( Hashtable data in dataList ) {
        string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );

        MultiLobbyRoomPlayer cachePlayerDatum = null;
        foreach ( var chachePlayerCheck in cachePlayer ) {
          if ( chachePlayerCheck.m_userId == userId ) {
            cachePlayerDatum = chachePlayerCheck;
            break;
          }
        }
        if ( cachePlayerDatum == null ) {
          // A new player object is given its entry data, the shared emote bitmap manager, and the
          // base layer to draw into.
          cachePlayerDatum = new MultiLobbyRoomPlayer( data,
                                                       this._emoteBmpManager,
                                                       this._layer.m_baseLayer );
          // Join popups are added only once the room UI exists, so players already present in the
          // first list get no popup.
          if ( this._baseMc != null ) {
            this._aMessage.Add( new _PlayerMessage( this._baseMc,
                                                    cachePlayerDatum,
                                                    true ));
          }
          bCreate = true;
        } else {
          // Removing each matched player from the cache leaves only the players who have departed.
          // Worked example: cache {A, B} and list {A, C}. A is reused; C is created with a join
          // popup and bCreate is set; B gets a leave popup and is released.
          cachePlayer.Remove( cachePlayerDatum );
        }

        this._aPlayer.Add( cachePlayerDatum );
        // Every player, old or new, is set to the shared detail tab.
        cachePlayerDatum.updateDetailType( this._dispDetailType );
      }

      foreach ( var chachePlayerCheck in cachePlayer ) {
        if ( this._baseMc != null ) {
          this._aMessage.Add( new _PlayerMessage( this._baseMc,
                                                  chachePlayerCheck,
                                                  false ));
        }
        chachePlayerCheck.release();
      }

      // When anyone new appears, the local player re-sends its monster and ready state so the
      // newcomers receive them. If the local user is missing from the list, nothing is sent.
      if ( bCreate ) {
        var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
        if ( me != null ) {
          me.sendMonster();
          me.sendReady();
        }
      }

      // A change is reported only once the room UI exists. Before that, the entry list is stored
      // without any redraw.
      return this._baseMc != null;
    }
    return false;
  }

  private bool
  _responseJoin( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_JOIN ] != null ) {
      // Only the host answers join requests. A user who is already in the entry list is accepted;
      // anyone else gets P_LOCKROOM.
      if ( MultiNetworkManager.getInstance().m_bHost ) {
        var data = response[ ROOM_PROTOCOL.P_JOIN ] as Hashtable;
        string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
        // The sender counts as present when its user id is found in the host's current entry list.
        MultiLobbyRoomPlayer player = this._getPlayer( userId );     
        Hashtable sendValue = new Hashtable();
        sendValue[ "userId" ] = userId;
        MultiNetworkManager.getInstance()
                           .sendRoomData( ( player != null )
                                          ? ROOM_PROTOCOL.P_ACCEPT
                                          : ROOM_PROTOCOL.P_LOCKROOM,
                                          sendValue );
      }
    }
    return false;
  }

  private bool
  _responseAccept( Hashtable response )
  {
    // This is not part of _updateResponse; only _controlJoin calls it. It returns true only when
    // the accept names the local user.
    if ( response[ ROOM_PROTOCOL.P_ACCEPT ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_ACCEPT ] as Hashtable;
      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
      return userId == ProfileSystem.m_profileUser.m_userId;
    }
    return false;
  }

  private bool
  _responseSelectMonsterStart( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_SELECT ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_SELECT ]
                 as Hashtable;
      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ]);
      // Echoes of the local user's own messages are ignored.
      if ( userId != ProfileSystem.m_profileUser.m_userId ) {
        var player = this._getPlayer( userId );
        if ( player != null ) {
          // The player is marked as choosing a monster; _updateUser then shows the "setMonster"
          // recruit label for that seat.
          player.selectStart();
          return this._baseMc != null;
        }
      }
    }
    return false;
  }

  private bool
  _responseSelectMonsterExec( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_MONSTER ] != null ) {
      var desc = response[ ROOM_PROTOCOL.P_MONSTER ] as Hashtable;
      string userId = AScomp.toString( desc[ ROOM_PROTOCOL.M_USERID ]);
      if ( userId != ProfileSystem.m_profileUser.m_userId ) {
        var player = this._getPlayer( userId );
        if ( player != null ) {
          // The whole monster Hashtable from the message is handed to the player.
          player.setMonster( desc );
          return this._baseMc != null;
        }
      }
    }
    return false;
  }

  private bool
  _responseEmote( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_EMOTE ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_EMOTE ] as Hashtable;

      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
      var player = this._getPlayer( userId );

      if ( player != null ) {
        // Emotes are applied for any user, including the local one, and never trigger a seat
        // redraw.
        player.updateEmote( AScomp.toString( data[ ROOM_PROTOCOL.M_EMOTEFILENAME ] ));
      }
    }
    return false;
  }

  private bool
  _responseReady( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_READY ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_READY ] as Hashtable;
      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
      var player = this._getPlayer( userId );
      if ( player != null ) {
        // Ready flags are applied for any user, including the local one, and return false, so the
        // seat panels are not redrawn for them here.
        player.setReady( AScomp.toBoolean( data[ ROOM_PROTOCOL.M_FLAGREADY ] ) );
      }
    }
    return false;
  }

  private bool
  _responseStart( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_START ] != null ) {
      // Every client acknowledges a start. A client that is not ready then leaves the room.
      var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
      Hashtable sendValue = new Hashtable();
      sendValue[ ROOM_PROTOCOL.M_USERID ] = me.m_userId;
      MultiNetworkManager.getInstance().sendRoomData(
        ROOM_PROTOCOL.P_STARTOK, sendValue
      );

      if ( !me.m_bReady ) {
        this._forceLeaveRoom();
      } else {
        this._bCancel = false;
        // Because _bCancel is false, _phaseOut copies the ready players into the shared room data.
        this._setPhase( _PHASE.OUT );
      }
    }
    return false;
  }

  private bool
  _responseStartOk( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_STARTOK ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_STARTOK ] as Hashtable;
      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
      var player = this._getPlayer( userId );
      if ( player != null ) {
        // _controlOut waits until this flag is set on every player before moving to WAIT.
        player.m_bStart = true;
      }
    }
    return false;
  }

  private bool
  _responseLockRoom( Hashtable response )
  {
    if ( response[ ROOM_PROTOCOL.P_LOCKROOM ] != null ) {
      var data = response[ ROOM_PROTOCOL.P_LOCKROOM ] as Hashtable;
      string userId = AScomp.toString( data[ ROOM_PROTOCOL.M_USERID ] );
      // A lock-out addressed to another user is ignored.
      if ( userId == ProfileSystem.m_profileUser.m_userId ) {
        // The user leaves the network room first. Closing error 2481 then moves to OUT with the
        // room marked as cancelled.
        this._forceLeaveRoom();
        this._openErrorWindow( 2481,
         () => {
           this._bCancel = true;
           this._setPhase( _PHASE.OUT );
         });
        return true;
      }
    }

    return false;
  }
  
  private void
  _cbExitPlayer( string userId,
                 bool bHost )
  {
    // Only the host's departure ends the room. Other departures show up through the entry list.
    if ( bHost ) {
      this._openErrorWindow( 2479,
       () => {
         this._bCancel = true;
         this._setPhase( _PHASE.OUT );
       });
    }
  }

  private void _cbCreateError( int result )
  {
    this._openErrorWindow( 2478,
      () => {
        this._bCancel = true;
        this._setPhase( _PHASE.OUT );
      });
  }

  private void _cbJoinError( int result )
  {
    this._openErrorWindow( 2475,
      () => {
        this._bCancel = true;
        this._setPhase( _PHASE.OUT );
      });
  }

  private void
  _forceLeaveRoom()
  {
    // The network room is left at once, while the screen stays in its current phase until a dialog
    // sends it to OUT.
    MultiNetworkManager.getInstance().leave();

    // In SELECT the cancel dialog opens right away. In other phases it opens when SELECT is
    // entered, through _phaseSelect.
    if ( this._phase == _PHASE.SELECT ) {
      this._cancelStartRoom();
    }

    this._bCancelRoom = true;
  }
  
  //------------------------------------------------------------

  private void
  _phaseIn()
  {
    // _initialize builds the whole room UI, including buttons and seats, before the "in" animation
    // starts.
    this._initialize();
    ZnUtils.playLabel( this._baseMc, "in" );
  }

  private void _controlIn()
  {
    // The phase advances only after the "in" animation reaches "stay" and the pointer is released,
    // so the press that opened the room cannot also hit a room button.
    if ( this._baseMc.currentLabel == "stay"
         && !InputManager.getInstance().m_bMouseDown ) {
      ButtonManager.getInstance().enable( true );
      this._setPhase( _PHASE.SELECT );
    }
  }

  private void _exitIn()
  {
  }

  //------------------------------------------------------------

  private void
  _phaseSelect()
  {
    // After a forced leave, entering SELECT shows the cancel dialog instead of enabling the room
    // controls.
    if ( this._bCancelRoom ) {
      this._cancelStartRoom();
    } else {
      // The global button switch is turned back on here, because other phases such as CONFIRM or
      // the lock request turn it off.
      ButtonManager.getInstance().enable( true );
      this._updateUser();
      this._enableButton( true );
    }
  }

  private void
  _controlSelect()
  {
    // Seats are redrawn and buttons re-registered only when a handler reports a visible change.
    if ( this._recvResponse() ) {
      this._updateUser();
      this._enableButton( true );
    }
  }

  private void
  _exitSelect()
  {
    // Every phase other than SELECT runs with the room buttons deregistered and the emote panel
    // disabled.
    this._enableButton( false );
  }

  private void
  _cancelStartRoom()
  {
    // The cancel flag is set before the dialog opens. Closing the dialog then goes to OUT, which
    // leaves the network room.
    this._bCancel = true;
    this._openErrorWindow( 2482,
      () => {
        this._setPhase( _PHASE.OUT );
      });
  }

  private void
  _enableButton( bool bEnable )
  {
    // The team board follows the same enabled state as the room buttons.
    ProcessMain.getInstance().m_teamBBS.enable( bEnable );

    if ( this._monsterMenu != null ) {
      this._monsterMenu.setEnable( bEnable );
    }

    // Active buttons are always removed first and the emote panel is disabled. They are re-added
    // only when enabling in SELECT, so calling this twice never registers a button twice.
    foreach ( var a in this._aEnableButton ) {
      ButtonManager.getInstance().delButton( a, false );
    }
    this._emote.enable( false );

    if ( bEnable && this._phase == _PHASE.SELECT ) {
      // The local player is looked up here. In SELECT it is present, because IN is reached only
      // after _startIn found it.
      var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
      this._aEnableButton.Clear();
      this._aEnableButton.AddRange( this._aButton );
      foreach ( var a in this._aEnableButton ) {
        ButtonManager.getInstance().addButton( a, 0, false );
      }
      this._emote.enable( true );

      if ( me.m_button != null ) {
        ButtonManager.getInstance().addButton( me.m_button, 0, false );
        // The monster-change button can be used only while the player is not ready.
        me.m_button.enable( !me.m_bReady );
      }
      // The ready button is usable only after the profile has a chosen monster (id not -1). The
      // host's start button also needs the host to be ready.
      if ( ProfileSystem.m_profileUser.m_multiMonsterId != -1 ) {
        this._aButton[ (int)BUTTON.READY ].enable( true );
        if ( MultiNetworkManager.getInstance().m_bHost ) {
          this._aButton[ (int)BUTTON.START ].enable( me.m_bReady );
        }
      }
      this._aButton[ (int)BUTTON.INFO ].enable( true );
    }
  }

  //------------------------------------------------------------

  private void
  _phaseDetail()
  {
    // The detail window is built on the room's parent, so it draws over the room while the room
    // buttons stay deregistered.
    this._detail = new MultiLobbyQuestDetail(
      this._parentMc,
      this._profile,
      MultiLobbyQuestDetail.TYPE.DETAIL
    );
  }

  private void _controlDetail()
  {
    this._detail.control();
    if ( this._detail.isEnd() )
    {
      this._setPhase( _PHASE.SELECT );
    }
    // Responses are still applied while the details are open. Their result is ignored, so the
    // seats are redrawn only when SELECT is entered again.
    this._recvResponse();
  }

  private void _exitDetail()
  {
    if ( this._detail == null )
    {
      return;
    }

    // A detail view that is showing status is closed instead of released. _controlOut finishes it
    // later.
    if ( this._detail.isStatusView() )
    {
      this._detail.close();
    }
    else
    {
      this._detail.release();
      this._detail = null;
    }
  }

  //------------------------------------------------------------
  //ÉÇÉìÉXÉ^Å[ëIëâÒÇ÷
  private void
  _phaseMonster()
  {
    //èÕëJçLçêÊÇ≈ï‘ìöïKóvÇ»íNÇ‡Ç¢Ç»Ç¢ÇÃÇ≈ÇOÇÃÇ‹Ç‹Ç≈Ç¢Ç≥
    var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    // The monster-change button is disabled, and the other players are told the picker is open.
    me.m_button.enable( false );
    me.sendSelectStart();

    // The picker gets the profile's monster list and the monsters the other players have already
    // chosen.
    this._monsterSelect = new MultiLobbyRoomMonsterSelect(
      this._parentMc, this._profile
    );
    this._monsterSelect.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
    this._monsterSelect.setPlayerMonster( this._aPlayer );
    // The picker opens on the current multi monster id, which is -1 when none has been chosen.
    this._monsterSelect.open( ProfileSystem.m_profileUser.m_multiMonsterId );
  }

  private void _controlMonster()
  {
    this._monsterSelect.control();
    if ( this._monsterSelect.m_bClosed ) {

      //çXêVèàóù
      if ( this._monsterSelect.m_baseMonster != null ) {
        var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
        // The choice is stored on the local player, redrawn, and broadcast to the room.
        me.setMonster( this._monsterSelect.m_baseMonster );
        me.updateMonster();
        me.sendMonster();

        if ( MultiNetworkManager.getInstance().m_bHost ) {
          // The host's start button is enabled as soon as a monster is confirmed. Re-entering
          // SELECT then recalculates every button through _enableButton.
          this._aButton[ (int)BUTTON.START ].enable( true );
        }
      }
      this._monsterSelect.release();
      this._monsterSelect = null;
      this._setPhase( _PHASE.SELECT );
    }

    // _monsterSelect is null once the picker has closed in this same frame, so only the user
    // panels need a refresh in that case.
    if ( this._recvResponse() && this._monsterSelect != null ) {
      this._updateUser();
      this._monsterSelect.setPlayerMonster( this._aPlayer );
    }
  }

  private void
  _exitMonster()
  {
    // This releases the picker when MONSTER is left before it closed, for example through
    // release() or an error that moves to OUT.
    if ( this._monsterSelect != null ) {
      this._monsterSelect.release();
      this._monsterSelect = null;
    }
  }

  //------------------------------------------------------------
  //Plyaerï úóÒíÜÇÃÉÇÉìÉXÉ^Å[èÓïÒÇï\é¶
  private void
  _phaseStatus()
  {
    // Another player's monster profile is fetched on demand and cached on the player by
    // _cbMonsterProfile.
    if ( this._selectPlayer.m_monsterProfile == null ) {
      // The request names the player and the monster id; the answer arrives in _cbMonsterProfile.
      NetMediator.getInstance().request( new NetTaskMultiGetMonster(
        this._cbMonsterProfile,
        this._selectPlayer.m_userId,
        this._selectPlayer.m_monsterId
      ));
    } else {
      this._openStatus( this._selectPlayer );
    }
  }

  //ì¡ÇªÇÃÇƒÇ¢Ç»Ç¢
  private void _controlStatus()
  {
    // The window stays null until the profile is available, so this phase may wait here for
    // several frames.
    if ( this._statusWindow != null ) {
      this._statusWindow.control();
      if ( this._statusWindow.m_bClosed ) {
        this._setPhase( _PHASE.SELECT );
      }
    }
    this._recvResponse();
  }

  private void
  _exitStatus()
  {
    if ( this._statusWindow != null ) {
      if ( this._statusWindow.m_bClosed ) {
        this._statusWindow.release();
        this._statusWindow = null;
      } else {
        // The window is still animating, so it is flagged for a forced close and kept. _controlOut
        // releases it after m_bClosed is set.
        this._statusWindow.m_bForceClose = true;
      }
    }
  }

  private void
  _openStatus( MultiLobbyRoomPlayer player )
  {
    // The status window opens on the room's parent. bSelf sets three of its flags to true only for
    // the local user's own monster.
    this._statusWindow = new MonsterStatusWindow( this._parentMc, true );
    bool bSelf = player.m_userId
                 == ProfileSystem.m_profileUser.m_userId;
    this._statusWindow.open(
      player.m_monsterProfile,
      false,
      false,
      false,
      false,
      null,
      false,
      bSelf, bSelf, false, bSelf
    );
  }

  private void _cbMonsterProfile( NetResult res )
  {
    // Results that arrive after STATUS has been left are discarded.
    if ( this._phase == _PHASE.STATUS ) {
      // The reply carries the inquired user's id, the monster Hashtable and an optional equip item
      // table.
      var desc = res.data["monsInfo"] as Hashtable;

      // The inquiry id is converted to uint and then to a string so it compares equal to m_userId
      // strings.
      string userId = AScomp.toString( AScomp.toUint( desc["inquiryId"] ) );

      Hashtable monster = desc["monster"] as Hashtable;
      foreach ( var a in this._aPlayer ) {
        if ( userId == a.m_userId ) {
          ProfileMonster profile = new ProfileMonster();
          profile.setProfile( monster );
          if ( desc["equipItem"] != null ) {
            profile.setEquipItem( desc["equipItem"] as Hashtable );
          }
          a.m_monsterProfile = profile;
          break;
        }
      }

      // If the reply was for a different player than the selected one, no window opens.
      if ( this._selectPlayer.m_monsterProfile != null ) {
        this._openStatus( this._selectPlayer );
      }
    }
  }
  
  //------------------------------------------------------------

  private void
  _phaseTweet()
  {
    // The recruit flag is reset on every opening, so only a board post made in this menu leads to
    // TWEET_CONFIRM.
    this._bTeamRecruit = false;

    // The sub-menu clip goes on the front layer so it draws above the room clip.
    this._tweetMc = ResourceManager.getInstance()
      .createResource( "subMenuMc", MultiLobbyProcessMain.m_swfName );
    this._layer.m_frontLayer.addChild( this._tweetMc );

    MovieClip subMenuNullMc = this._baseMc.getChildByTree( "roomMc.subMenuNull" )
                                      as MovieClip;
    Vector2 subMenuGlobal = subMenuNullMc.localToGlobal( Vector2.zero );
    // The sub-menu is placed at the null marker's stage position, converted into the menu's own
    // coordinate space.
    Vector2 subMenuParent = this._tweetMc.stage.globalToLocal( subMenuGlobal );
    this._tweetMc.x = subMenuParent.x;
    this._tweetMc.y = subMenuParent.y;

    // "3btn" adds the team board entry and is used only for team members; the third button is
    // created below under the same condition.
    ZnUtils.StopLabel( this._tweetMc.getChildByName("windowMc"),
                       ( ProfileSystem.m_profileUser.m_team.m_bTeamJoined )
                       ? "3btn" : "2btn" );

    // The buttons are added as LOBI, LINE and then, for team members, BBS. The text calls below
    // use indexes 0, 1 and 2 in that order.
    this._aTweetBtn = new List<ButtonBaseResult>();
    this._aTweetBtn.Add( new ButtonBaseResult(
      this._tweetMc.getChildByTree( "windowMc.menu1Btn" ),
      POSTTYPE.LOBI,
      this._cbTweetSub, null, null));
    this._aTweetBtn.Add( new ButtonBaseResult(
      this._tweetMc.getChildByTree( "windowMc.menu2Btn" ),
      POSTTYPE.LINE,
      this._cbTweetSub, null, null));
    TextControl.setIdText( this._aTweetBtn[0].getMc()
                           .getChildByTree( "textMc.textDt"), 2770 );
    TextControl.setIdText( this._aTweetBtn[1].getMc()
                           .getChildByTree( "textMc.textDt"), 2502 );

    if ( ProfileSystem.m_profileUser.m_team.m_bTeamJoined ) {
      this._aTweetBtn.Add( new ButtonBaseResult(
            this._tweetMc.getChildByTree( "windowMc.menu3Btn" ),
            POSTTYPE.BBS,
            this._cbTweetSub, null, null));
      TextControl.setIdText( this._aTweetBtn[2].getMc()
                             .getChildByTree( "textMc.textDt"), 2503 );
    }

    foreach ( var a in this._aTweetBtn ) {
      ButtonManager.getInstance().addButton( a, 0, false );
    }

    // This turns the button manager back on globally, so the sub-menu buttons can be pressed while
    // the room buttons stay deregistered.
    ButtonManager.getInstance().enable( true );

    this._aTweetIcon = new List<PngImageLoader>();
    // Each icon goes into its own button's marker: LINE into menu2 and Lobi into menu1, matching
    // the button order.
    this._createTweetIcon( this._tweetMc
                           .getChildByTree( "windowMc.menu2Btn.iconNull" )
                           as MovieClip,
                           _ICON_PATH_LINE );
    this._createTweetIcon( this._tweetMc
                           .getChildByTree( "windowMc.menu1Btn.iconNull" )
                           as MovieClip,
                           "logo/logoLobi.png" );

    ZnUtils.playLabel( this._tweetMc, "in" );
  }

  private void
  _controlTweet()
  {
    // When the close animation ends, control goes to the confirm window if a board post was sent,
    // and back to SELECT otherwise.
    if ( this._tweetMc.currentLabel == "end" ) {
      if ( this._bTeamRecruit ) {
        this._setPhase( _PHASE.TWEET_CONFIRM );
      } else {
        this._setPhase( _PHASE.SELECT );
      }
    }
    // Room responses keep being applied while the menu is open or closing.
    this._recvResponse();
  }

  private void
  _outTweet()
  {
    // All buttons are switched off during the close animation, so a second choice cannot be made.
    ButtonManager.getInstance().enable( false );
    ZnUtils.playLabel( this._tweetMc, "out" );
  }

  private void _mouseUpTweet()
  {
    // A tap outside any button while the menu is idle closes it.
    if ( this._tweetMc.currentLabel == "stay" ) {
      if ( !ButtonManager.getInstance().isButton( 
                    InputManager.getInstance().getPos().x,
                    InputManager.getInstance().getPos().y )) {
        this._outTweet();
      }
    }
  }

  private void
  _exitTweet()
  {
    // The menu clip is detached before its buttons and icons are released.
    if ( this._tweetMc != null
         && this._tweetMc.parent != null ) {
      this._tweetMc.parent.removeChild( this._tweetMc );
    }

    foreach ( var a in this._aTweetBtn ) {
      ButtonManager.getInstance().delButton( a, true );
      // This clears the list during iteration. The foreach keeps its own enumerator, so only the
      // first button is guaranteed to be processed before the field becomes null.
      this._aTweetBtn = null;
    }

    // Each icon loader is released, and the list is dropped. The next TWEET entry builds a new
    // one.
    foreach ( var a in this._aTweetIcon ) {
      a.release();
    }
    this._aTweetIcon = null;
  }

  private void
  _cbTweetSub( ButtonBase button, AsPoint pt )
  {
    // The close animation starts before the chosen action runs. The phase itself changes later, in
    // _controlTweet, once "end" is reached.
    this._outTweet();

    var btn = button as ButtonBaseResult;
    // m_result holds the POSTTYPE that was given to the button when it was created.
    var postType = (POSTTYPE)(int) btn.m_result;

    switch ( postType ) {
      case POSTTYPE.LINE: {
        // The LINE post uses the invite text built by _makeInviteMessageLine.
        SocialPlugin.PostLINE( this._makeInviteMessageLine() );
      } break;
      case POSTTYPE.BBS: {
        if ( ProfileSystem.m_profileUser.m_team.m_bTeamJoined ) {
          this._bTeamRecruit = true;
          // The board text is message 2533 formatted with the quest title.
          string bbsMessege = Printf.printf( new object[] {
            MessageManager.getInstance().getMessage( 2533 ),
            this._profile.m_title
          });
          // The request has no callback, so its outcome is not observed. _bTeamRecruit alone sends
          // the flow to TWEET_CONFIRM.
          NetMediator.getInstance()
                     .request( new NetTaskTeamBoardInput( null, bbsMessege, 3 ) );
        }
      } break;
      case POSTTYPE.LOBI: {
        LobiUtil.OpenOfficialMultiGroup();
      } break;
      default: {
        DebugUtil.assert( false, "invalid POSTTYPE" );
      } break;
    }
  }

  protected string _makeInviteMessageLine()
  {
    // String.Replace swaps every occurrence of each placeholder. "/url/" becomes the launcher URL
    // with the room code appended, and "/time/" becomes the current date string.
    string message = MessageManager.getInstance().getMessage(2531)
      .Replace( "/eventName/", this._profile.m_title )
      .Replace( "/url/", MultiNetworkManager.getInstance().m_urlSchemeLauncherUrl
                + MultiNetworkManager.getInstance().m_code )
      .Replace( "/time/", ZnUtils.date2String() );

    return message;
  }

  // UIÇÃÉAÉCÉRÉì

  protected void
  _createTweetIcon( MovieClip parentMc, string fileName )
  {
    // Each loader is attached to its marker and tracked in _aTweetIcon, so _exitTweet can release
    // it.
    var pngLoader = new PngImageLoader( fileName, null, null );
    parentMc.addChild( pngLoader );
    this._aTweetIcon.Add( pngLoader );
  }
  
  //------------------------------------------------------------

  private void
  _phaseTweetConfirm()
  {
    // OKÇ¢ÇÁÇÒÇƒÅuï¬ÇøÇÈÅv
    this._tweetConfirmWindow = new WindowYesNoWindow(
        new WindowYesNoWindowConfig()
      .addTexts( new int[] { 2504 } )
      .addCloseButton( 10 )
      .addClosedCallback( ( _) => {
        // Closing the window returns to SELECT. That transition runs _exitTweetConfirm, which
        // releases this window.
        this._setPhase( _PHASE.SELECT );
      })
    );
  }

  private void
  _controlTweetConfirm()
  {
    // No room responses are read in this phase.
    if ( this._tweetConfirmWindow != null ) {
      this._tweetConfirmWindow.control();
    }
  }

  private void
  _exitTweetConfirm()
  {
    if ( this._tweetConfirmWindow != null ) {
      this._tweetConfirmWindow.release();
      this._tweetConfirmWindow = null;
    }
  }

  //------------------------------------------------------------

  private void _phaseBBS()
  {
  }

  private void _controlBBS()
  {
    // BBS is entered through the team board callback registered in _initialize. It ends when the
    // board reports that it is no longer open.
    if ( !ProcessMain.getInstance().m_teamBBS.m_bOpened ) {
      this._setPhase( _PHASE.SELECT );
    }
    this._recvResponse();
  }

  // BBSÇïÑï™ó£Ç∑ÇÈ
  private void _waitBBS()
  {
  }

  private void _exitBBS()
  {
  }

  //------------------------------------------------------------
  // çsÇ¢ä•ÇÇ©ÇØÇÈÉãÅ[é`ê¨
  private void
  _phaseConfirm()
  {
    // The room is locked while the host confirms. Choosing "no" unlocks it again.
    ButtonManager.getInstance().enable( false );
    // Locking here keeps new players out while the start is decided.
    MultiNetworkManager.getInstance().lockRoom( true );
    this._bConfirmOut = false;
    
    // ñ{ìñÇÕã≠êßìIÇ…çsÇ§Ç◊Ç´Ç»Ç∫Ç∆ÇÕÇ¢Ç¶ÇÈ
    int messageId = 2518;           // çsÇ§
    // The message shown depends on the checks below. A not-ready player (2520) takes priority over
    // fewer than 4 players (2519), and otherwise 2518 is shown.
    if ( this._aPlayer.Count < 4 )   { messageId = 2519; } // òlÇ¢Ç»Ç¢
    // Worked example: 3 players who are all ready get 2519; 4 players with one not ready get 2520;
    // 4 ready players get 2518.
    foreach ( var a in this._aPlayer ) {
      if ( !a.m_bReady ) { messageId = 2520; } // ê‹ÇÈ
    }
    var yesnoWindowConfig = new WindowYesNoWindowConfig();
    yesnoWindowConfig.addTexts( new [] {
      MessageManager.getInstance().getMessage( messageId )
    });
    // The yes and no buttons use text ids 1 and 2.
    yesnoWindowConfig.addYesNoButton(
      MessageManager.getInstance().getMessage( 1 ),
      MessageManager.getInstance().getMessage( 2 )
      );
    yesnoWindowConfig.addClosedCallback( ( window) => {
      // The answer is read before the window is released.
      bool wasYes = window.m_bWasYes;
      this._releaseYesNoWindow();
      if ( wasYes ) {
        // On "yes" the phase stays CONFIRM. _cbStartParade then either sets _bConfirmOut or opens
        // an error.
        NetMediator.getInstance().request( new NetTaskMultiPreStartParade(
              this._cbStartParade));
      } else {
        MultiNetworkManager.getInstance().lockRoom( false );
        this._setPhase( _PHASE.SELECT );
      }
    });
    this._yesNoWindow = new WindowYesNoWindow( yesnoWindowConfig );
  }

  private void
  _controlConfirm()
  {
    this._recvResponse();
    // _cbStartParade sets this flag when the pre-start request succeeds.
    if ( this._bConfirmOut ) {
      this._setPhase( _PHASE.START );
    }
  }

  private void
  _exitConfirm()
  {
  }

  private void
  _cbStartParade( NetResult res )
  {
    if ( AScomp.toInt( res.data[ "result" ] ) == 0 ) {
      // On success the stamina cost is taken from the local profile without waiting for a server
      // refresh.
      ProfileSystem.m_profileUser.m_move -= this._profile.m_stamina;

      this._bCancel = false;
      this._bConfirmOut = true;

    } else {
      // é∏îs
      this._bCancel = true;
      // A failed pre-start shows error 2480. Closing it goes to OUT with the room cancelled, which
      // leaves the network room.
      this._openErrorWindow( 2480,
       () => {
         this._setPhase( _PHASE.OUT );
       });
    }
  }

  //------------------------------------------------------------

  private void
  _phaseStart()
  {
    // Only the host can reach START, because CONFIRM is entered only through the host-only start
    // button.
    if ( MultiNetworkManager.getInstance().m_bHost ) {
      Hashtable data = new Hashtable();
      data[ ROOM_PROTOCOL.M_USERID ] = ProfileSystem.m_profileUser.m_userId;
      MultiNetworkManager.getInstance()
                         .sendRoomData( ROOM_PROTOCOL.P_START,
                                        data );
    }
  }

  private void
  _controlStart()
  {
    // Reading responses here lets _responseStart move this client to OUT.
    var response = this._getResponse();
    if ( response != null ) {
      this._updateResponse( response );
    }
  }

  private void
  _exitStart()
  {
  }

  //------------------------------------------------------------
  // OUTÇécÇËÇÃÉtÉFÅ[ÉYÅ@ÇªÇÃÇ†Ç∆Ç‡ëIëâÒÇ¬Ç∂ÇÈÉpÉ^Å[ÉìÇ‡Ç†ÇÈÅH

  private void
  _phaseOut()
  {
    // The indicator shows while leaving; _exitOut hides it again.
    NetAccessDisp.getInstance().show();
    ButtonManager.getInstance().enable( false );
    ProcessMain.getInstance().m_teamBBS.show( false );
    // The local player is looked up for its ready flag.
    var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    // Only ready players are copied into the shared room data for the quest. The exit callback is
    // cleared so later departures do not trigger the host-left error.
    if ( !this._bCancel && me.m_bReady ) {
      MultiNetworkManager.getInstance().setExitPlayerCallback( null );

      // The shared room data is rebuilt from scratch, so only the players ready at this moment are
      // carried into the quest.
      var roomData = MultiNetworkManager.getInstance().m_roomData;
      roomData.m_aPlayerData.Clear();
      foreach ( var p in this._aPlayer ) {
        if ( p.m_bReady ) {
          var data = new MultiRoomPlayer();
          data.setRoomPlayer( p );
          roomData.addPlayer( data );
        }
      }
    } else if ( this._bCancel ) {
      // On cancel the exit callback is cleared before leaving, so the host-left error cannot fire
      // during the exit.
      MultiNetworkManager.getInstance().setExitPlayerCallback( null );
      MultiNetworkManager.getInstance().leave();
    }

    // When OUT is entered before IN, for example after a create or join error, there is no clip,
    // and _controlOut continues at once.
    if ( this._baseMc != null ) {
      ZnUtils.playLabel( this._baseMc, "out" );
    }
  }

  private void _controlOut()
  {
    if ( this._baseMc == null
         || this._baseMc.currentLabel == "end" ) {
      bool bEnable = true;
      if ( this._statusWindow != null ) {
        this._statusWindow.control();
        if ( this._statusWindow.m_bClosed ) {
          // A status window that finished closing is released here, through the same exit handler
          // STATUS uses.
          this._exitStatus();
        } else {
          bEnable = false;
        }
      }
      if ( this._detail != null ) {
        this._detail.control();
        // A detail window that _exitDetail closed but kept is released here once it reports the
        // end.
        if ( this._detail.isEnd() ) {
          this._exitDetail();
        }
      }
      // Exit waits until any status window has finished closing.
      if ( bEnable ) {
        // A cancelled room ends straight away without waiting for start acknowledgements.
        if ( this._bCancel ) {
          this._setPhase( _PHASE.END );
        } else {
          // Responses are still applied so that incoming P_STARTOK messages mark players as
          // started.
          var response = this._getResponse();
          if ( response != null ) {
            this._updateResponse( response );
          }
          // The phase moves to WAIT only after every player has acknowledged the start with
          // P_STARTOK.
          foreach ( var player in this._aPlayer ) {
            // Example: with 3 players, 2 of them acknowledged, this returns, and the check repeats
            // on the next frame.
            if ( !player.m_bStart ) {
              return;
            }
          }
          this._setPhase( _PHASE.WAIT );
        }
      }
    }
  }
    
  private void
  _exitOut()
  {
    // This hides the indicator shown by _phaseOut.
    NetAccessDisp.getInstance().hide();
  }
  
  //------------------------------------------------------------
  // ÉHÉbÉLÇääÆÇ¢substreamÇìëÇÈÇ◊Ç´Ç≈Ç»Ç©Ç¡ÇΩÉåÉCÉÑÅ[ÇÇÕÇ∂Ç≠

  private void
  _phaseWait()
  {
    // Only the host forces the start. Every client finishes when P_FORCESTART arrives.
    if ( MultiNetworkManager.getInstance().m_bHost ) {
      MultiNetworkManager.getInstance().forceStart();
    }
  }

  private void
  _controlWait()
  {
    // A response without P_FORCESTART is not passed to _updateResponse in this phase.
    var response = this._getResponse();
    if ( response != null
         && response[ ROOM_PROTOCOL.P_FORCESTART ] != null) {
      this._bCancel = false;
      this._setPhase( _PHASE.END );
    }
  }

  private void
  _exitWait()
  {
  }

  //------------------------------------------------------------

  private void
  _initialize()
  {
    // The layers are attached to the parent first, so everything built below has a place in the
    // display list.
    this._layer.setParant( _parentMc );

    this._baseMc = ResourceManager.getInstance()
                   .createResource( "MultiParadeRoomMc",
                                    MultiLobbyProcessMain.m_swfName );
    this._layer.m_baseLayer.addChild( this._baseMc );
    var roomMc = this._baseMc.getChildByTree( "roomMc" ) as MovieClip;
    var questMc = roomMc.getChildByTree( "questInfoMc" )
                  as MovieClip;

    //---------
    //UIÇÃèâä˙âªÅiá°Ç∆óÖÇ»Ç±Ç∆ÅjÇ†Ç¡ÅAà¿íËÇµÇÐÇÒÅH
    this._dispTime = new ParadeEventDispTime( this._profile.m_startTime,
                                              this._profile.m_endTime,
                                              questMc
                                              );

    TextControl.setText( questMc.getChildByTree( "questTitleMc.textDt" ),
                         this._profile.m_title );
    
    TextControl.setIdText( questMc.getChildByTree( "staminaCostMc.titleMc.textDt" ),
                           2494 );

    // The stamina cost shown here is the same amount _cbStartParade later subtracts from the
    // profile.
    TextControl.setText( questMc.getChildByTree( "staminaCostMc.numMc.textDt" ),
                         this._profile.m_stamina.ToString() );

    this._aButton = new List<ButtonBase>();
    // The order of these Add calls must match the BUTTON enum, because buttons are indexed by
    // (int)BUTTON. The host-only LOCK, TWEET and START entries exist only for the host.
    this._aButton.Add( new ButtonBase( questMc.getChildByName("backBtn"),
                                       this._cbClose ) );
    // The back button reads 2506 for the host and 2507 for other players.
    TextControl.setText( this._aButton[ (int)BUTTON.BACK ].movie.getChildByTree("textMc.textDt"),
                         MessageManager.getInstance().getMessage(
                          MultiNetworkManager.getInstance().m_bHost
                           ? 2506 : 2507 ) );
    // The Android back key is bound to the back button, so it triggers _cbClose as well.
    this._backkey = new AndroidBackKey( this, 0 );
    this._backkey.addBackKeyButton( this._aButton[ (int)BUTTON.BACK ] );

    this._aButton.Add( new ButtonBase( questMc.getChildByName("detailBtn"),
                                       this._cbDetail ) );
    
    // The emote panel uses emote set 0 from the profile.
    var set = ProfileSystem.m_profileUser.searchMultiEmoteSetList(0);
    this._emote = new MultiLobbyRoomEmote( roomMc.getChildByTree("emoteSetMc"),
                                           set.m_aIdList,
                                           this._emoteBmpManager,
                                           this._cbEmoteEvent
                                           );

    var player = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    // Seats are numbered from 1 in the clip names and from 0 in m_position. For example, position
    // 2 maps to "player3Mc".
    var playerMc = this._baseMc.getChildByTree( "roomMc.player"+(player.m_position+1)+"Mc" )
                      as MovieClip;
    var readyMc = playerMc.getChildByTree( "readyBtn" ) as MovieClip;
    // The ready button sits in the local player's own seat clip.
    this._aButton.Add( new ButtonBase( readyMc, this._cbReady ) );
    TextControl.setIdText( this._aButton[ (int)BUTTON.READY ].movie
                                          .getChildByTree("textMc.textDt"),
                           2512 );
    // This stays disabled until _enableButton in SELECT decides whether a monster has been chosen.
    this._aButton[ (int)BUTTON.READY ].enable(false);

    var bannerInitParentMc = questMc.getChildByName("imageNull")
                             as DisplayObjectContainer;
    this._pngAccessSpr = null;
    // Banner type 1 uses the large image slot and shows a loading sprite.
    if ( this._profile.m_bannerType == 1 ) {
      this._pngAccessSpr = new Sprite();
      (questMc.getChildByTree("loadingIconNull") as MovieClip)
        .addChild( this._pngAccessSpr );
      bannerInitParentMc = questMc.getChildByTree("imageBigNull")
                           as MovieClip;
    }
    
    // The banner image goes into the big slot for type 1 and the normal slot otherwise.
    this._banner = new PngImageLoader( this._profile.m_image, null, this._pngAccessSpr );

    bannerInitParentMc.addChild( this._banner );

    TextControl.setIdText( this._baseMc.getChildByTree("roomMc.infoChangeBtn.titleMc.textDt"),
                           2523 );
    this._aButton.Add( new ButtonBase( this._baseMc.getChildByTree("roomMc.infoChangeBtn") as MovieClip,
                                       this._cbChangeDispInfo ) );
    this._aButton[ (int)BUTTON.INFO ].enable( false );

    if (this._profile.m_requireItem != null)
    {
        //مÃﬂ∞◊é^óp
        ProfileItemData nRequireItemIndex = _profile.m_requireItem.m_itemData;

        // The required key item's image file name is looked up from its item data, and the item
        // image is loaded into the key item slot.
        var url = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(
                            nRequireItemIndex, 0, true);

        this._loader = new PngImageLoader( url );

        ( questMc.getChildByTree( "keyItemMc.itemNull" ) as MovieClip)
          .addChild( this._loader );
    }
    else
    {
        ((DisplayObjectContainer)questMc.getChildByName("keyItemMc")).visible = false; 
    }
    
    var hostInfoMc = roomMc.getChildByTree( "hostInfoMc" ) as MovieClip;
    if ( MultiNetworkManager.getInstance().m_bHost ) {
      hostInfoMc.visible = true;

      //---------
      //UIÇÃèâä˙âªÅiá°Ç∆óÖÇ»Ç±Ç∆ÅjÇ†Ç¡ÅAà¿íËÇµÇÐÇÒÅH
      this._staminaCounter = new FestivalCostCounter(
        hostInfoMc.getChildByTree("ticketNumMc.numMc.uNumMc"),
        hostInfoMc.getChildByTree("ticketNumMc.numMc.dNumMc"),
        hostInfoMc.getChildByTree("ticketNumMc.numMc.uNum3dMc"),
        hostInfoMc.getChildByTree("ticketNumMc.numMc.dNum3dMc"),
        hostInfoMc.getChildByTree("ticketNumMc.timeMc.textDt"),
        hostInfoMc.getChildByTree("ticketNumMc.timeMc"),
        hostInfoMc.getChildByTree("ticketNumMc.timeBgMc") );

      TextControl.setIdText( hostInfoMc.getChildByTree("roomNumTitleMc.textDt"),
                             2508 );
      // The host sees the room code, the same code that is appended to the LINE invite URL.
      TextControl.setText( hostInfoMc.getChildByTree("roomNumMc.textDt"),
                           MultiNetworkManager.getInstance().m_code );

      TextControl.setIdText( hostInfoMc.getChildByTree("roomOpenMc.textDt"),
                             2516 );
      // LOCK is added before TWEET, which matches their BUTTON indexes.
      this._aButton.Add( new ButtonBase( hostInfoMc.getChildByName("roomNumPublishBtn"),
                                         this._cbLock ) );

      this._aButton.Add( new ButtonBase( hostInfoMc.getChildByName("memberRecruitBtn"),
                                         this._cbTweet ) );
      TextControl.setIdText( this._aButton[ (int)BUTTON.LOCK ].movie
                                         .getChildByTree("textMc.textDt"),
                             2509 );
      TextControl.setIdText( this._aButton[ (int)BUTTON.TWEET ].movie
                                         .getChildByTree("textMc.textDt"),
                             2510 );

      this._aButton.Add( new ButtonBase( hostInfoMc.getChildByTree("readyMc.decisionBtn"),
                                         this._cbStart ) );
      TextControl.setIdText( this._aButton[ (int)BUTTON.START ].movie
                                         .getChildByTree("textMc.textDt"),
                             2511 );
      // The start button stays disabled until the host is ready.
      this._aButton[ (int)BUTTON.START ].enable( false );

      // A room that requires a key item cannot have its lock toggled.
      if (this._profile.m_requireItem != null)
      {
          this._aButton[ (int)BUTTON.LOCK ].enable( false );
      }
      this._updateLock();
    } else {
      hostInfoMc.visible = false;
    }

    // Seats are drawn from the entry list received during CREATE or JOIN.
    this._updateUser();
    this._updateDispInfoTitle();
    this._aPlayer.ForEach( ( a) => {
      a.updateDetailType( this._dispDetailType );
    });

    // This is created empty here because _enableButton iterates it on every call from SELECT
    // onward.
    this._aEnableButton = new List<ButtonBase>();

    this._monsterMenu = new MonsterShortCutMenu();

    ProcessMain.getInstance().m_teamBBS.enable( true );
    // The team board is started on the room's parent, and opening it moves the room into the BBS
    // phase.
    ProcessMain.getInstance().m_teamBBS.start(
      this._parentMc, ButtonManager.getInstance(),
      ProcessMain.TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU,
      ( bOpened ) => {
        if ( bOpened ) {
          this._setPhase( _PHASE.BBS );
        }
      }
    ).show( true );
  }

  private void
  _releaseStaminaCounter()
  {
    // The counter exists only for the host, so this does nothing on other clients.
    if ( this._staminaCounter != null )
    {
      this._staminaCounter.release();
      this._staminaCounter = null;
    }
  }

  private void
  _updateLock()
  {
    // Worked example: with order 2 and the room locked, the label is 2515 and the button is
    // visible; once unlocked, the label is 2516 and the button is hidden.
    var hostInfoMc = this._baseMc.getChildByTree( "roomMc.hostInfoMc" )
                     as MovieClip;
    ZnUtils.StopLabel( hostInfoMc.getChildByTree("lockMc"),
                       (this._bLock) ? "lock" : "unlock" );
    this._aButton[ (int)BUTTON.LOCK ].visible( this._bLock );
    int id = this._makeRoomOrder == 2 ? 2515 : 2514;
    TextControl.setIdText( this._aButton[ (int)BUTTON.LOCK ].movie
                           .getChildByTree("textMc.textDt"),
                           (this._bLock) ? id : 2516 );
  }

  private void _updateUserFrame(
    MovieClip playerMc, VipRank.Color color )
  {
    // The frame label is the color value's name, for example White for empty seats.
    ZnUtils.StopLabel( playerMc.getChildByTree( "vipFrame" ),
                       color.ToString() );
  }

  private void
  _updateUser()
  {
    // All 4 seats are refreshed. Seats with no player show the recruit state and a white frame.
    for ( int n = 1; n <= 4; ++n ) {
      // Seat clips are named player1Mc to player4Mc, matching m_position + 1.
      MovieClip playerMc = this._baseMc.getChildByTree( "roomMc.player"+n+"Mc" )
                        as MovieClip;
      var emoteMc     = playerMc.getChildByTree( "emotesIconNull" )
                        as MovieClip;
      var monsterMc   = playerMc.getChildByTree( "monsChangeBtn" )
                        as MovieClip;
      var readyBtnMc  = playerMc.getChildByTree( "readyBtn" )
                        as MovieClip;
      var recruitMc   = playerMc.getChildByTree( "recruitMc" )
                        as MovieClip;
      var infoMc      = playerMc.getChildByTree( "infoMc" )
                        as MovieClip;
      // The monster detail clips are hidden on every redraw.
      infoMc.getChildByTree("monsStatusMc").visible = false;
      infoMc.getChildByTree("monsTraitMc").visible = false;
      infoMc.getChildByTree("monsSkillMc").visible = false;

      MultiLobbyRoomPlayer player = null;
      foreach ( var a in this._aPlayer ) {
        if ( n == ( a.m_position + 1 ) ) {
          player = a;
          break;
        }
      }

      //ÉvÉåÉCÉÑÅ[èÓïÒÇçXêVÇ∑ÇÈ
      if ( player != null ) {
        emoteMc.visible = true;
        infoMc.visible = true;
        // The player is bound to this seat clip, and later calls such as setReady and
        // updateMonster draw into it.
        player.m_mc = playerMc;
        // The player's current ready flag is applied again, so the freshly bound clip shows it.
        player.setReady( player.m_bReady );
        ZnUtils.StopLabel( infoMc.getChildByName("playerNumIconMc"), n );
        TextControl.setText( infoMc.getChildByTree("playerNameMc.textDt"),
                             player.m_name );
        TitleInfo title = PlayerProfileManager.getInstance()
                          .getTitleInfoById( player.m_titleId );
        TextControl.setText( infoMc.getChildByTree("playerTitleMc.textDt"),
                             title.m_title );
        TextControl.setText( infoMc.getChildByTree("playerLvNumMc.textDt"), 
                             player.m_multiLevel.ToString() );

        var teamNameMc = infoMc.getChildByTree("teamNameMc")
                         as MovieClip;
        teamNameMc.visible = player.m_bTeamJoined;
        TextControl.setText( teamNameMc.getChildByTree("textDt"), 
                             player.m_teamName );

        this._updateUserFrame( playerMc, VipRank.VipRankToColor( player.m_vipRank ) );

        if ( player.m_userId == ProfileSystem.m_profileUser.m_userId ) {
          // The monster-change button is created once and then reused on later redraws.
          if ( player.m_button == null ) {
            player.m_button = new ButtonBase( monsterMc, this._cbPlayerButton );
          }
          TextControl.setIdText( monsterMc.getChildByTree("textMc.textDt"),
                                 2517 );
          monsterMc.visible = true;
          readyBtnMc.visible = true;
        } else {
          monsterMc.visible = false;
          readyBtnMc.visible = false;
        }
        // The "setMonster" recruit label shows while a player is still choosing, or has no monster
        // yet (id -1).
        if ( player.m_monsterId != -1
             && !player.m_bSelect ) {
          recruitMc.visible = false;
        } else {
          recruitMc.visible = true;
          ZnUtils.StopLabel( recruitMc, "setMonster" );
        }
        player.updateMonster();

      } else {
        // An empty seat has its emote children removed, so an emote from a departed player does
        // not linger.
        ZnUtils.removeMcAllChild( emoteMc );

        emoteMc.visible = false;
        monsterMc.visible = false;
        readyBtnMc.visible = false;
        playerMc.getChildByTree( "readyMc" ).visible = false;
        playerMc.getChildByTree( "playerReadyMc" ).visible = false;
        playerMc.getChildByTree( "readyBgMc" ).visible = false;
        infoMc.visible = false;
        recruitMc.visible = true;
        ZnUtils.StopLabel( recruitMc, "playerRecruit" );

        this._updateUserFrame( playerMc, VipRank.Color.White );
      }
    }
  }

  private void _updateMonster( Hashtable monster )
  {
    // The Hashtable is matched to a player by its "userId" entry; the seat is then redrawn and the
    // buttons re-registered.
    var userId = AScomp.toString( monster[ "userId" ] );
    var player = this._getPlayer( userId );
    player.setMonster( monster );
    player.updateMonster();

    this._enableButton( true );
  }

  /// <summary>
  /// This is a linear search that returns the first player with the id, or null when none matches.
  /// </summary>
  private MultiLobbyRoomPlayer _getPlayer( string userId )
  {
    foreach ( var a in this._aPlayer ) {
      if ( a.m_userId == userId ) {
        return a;
      }
    }
    return null;
  }
  
  //------------------------------------------------------------

  public void _cbClose( ButtonBase button, AsPoint pt)
  {
    // Pressing back always cancels, so OUT leaves the network room.
    this._bCancel = true;
    this._setPhase( _PHASE.OUT );
  }
  
  public void _cbDetail( ButtonBase button, AsPoint pt)
  {
    this._setPhase( _PHASE.DETAIL );
  }

  public void _cbLock( ButtonBase button, AsPoint pt)
  {
    // All buttons stay disabled until _cbLockExist receives the answer.
    button.enable( false );
    this._enableButton( false );
    ButtonManager.getInstance().enable( false );
    // The request asks for the opposite of the current lock state.
    NetMediator.getInstance().request( new NetTaskMultiSetRoomLock(
      this._cbLockExist, !this._bLock ) );
  }

  private void _cbLockExist( NetResult res )
  {
    // The lock state is flipped without checking the result of res.
    this._bLock = !this._bLock;
    this._updateLock();
    this._enableButton( true );
    ButtonManager.getInstance().enable( true );
  }

  public void _cbTweet( ButtonBase button, AsPoint pt)
  {
    this._setPhase( _PHASE.TWEET );
  }
  
  public void _cbStart( ButtonBase button, AsPoint pt)
  {
    // The cancel flag is cleared before CONFIRM; an error or a "no" later sets the outcome again.
    this._bCancel = false;
    this._setPhase( _PHASE.CONFIRM );
  }

  public void _cbReady( ButtonBase button, AsPoint pt )
  {
    var me = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    // The ready flag is toggled locally and then broadcast to the other players.
    me.setReady( !me.m_bReady );
    me.sendReady();

    var btn = this._aButton[ (int)BUTTON.READY ].movie;
    if ( me.m_bReady ) {
      // The ready label is played from frame 2 when ready and stopped on frame 1 when not ready.
      ZnUtils.playLabel( this._baseMc.
                         getChildByTree( "roomMc.hostInfoMc.readyMc" ),
                         2 );
      TextControl.setIdText( btn.getChildByTree("textMc.textDt"), 2513 );
      ZnUtils.StopLabel( btn.getChildByTree("baseMc.readySeatMc"), "on" );
    } else {
      ZnUtils.StopLabel( this._baseMc.
                         getChildByTree( "roomMc.hostInfoMc.readyMc" ),
                         1 );
      TextControl.setIdText( btn.getChildByTree("textMc.textDt"), 2512 );
      ZnUtils.StopLabel( btn.getChildByTree("baseMc.readySeatMc"), "off" );
    }

    // Re-registering refreshes the monster-change button, which is enabled only while the player
    // is not ready.
    this._enableButton( true );

    if ( MultiNetworkManager.getInstance().m_bHost ) {
      // The host can start only while ready.
      this._aButton[ (int)BUTTON.START ].enable( me.m_bReady );
    }
  }

  public void _cbChangeDispInfo( ButtonBase button, AsPoint pt)
  {
    List<int> aTabChange = new List<int>() {
      (int)MultiLobbyRoomPlayer.DETAIL_TYPE.STATUS,
      (int)MultiLobbyRoomPlayer.DETAIL_TYPE.SKILL,
      (int)MultiLobbyRoomPlayer.DETAIL_TYPE.TRAIT,
      (int)MultiLobbyRoomPlayer.DETAIL_TYPE.VISUAL
    };
    // The cycle is STATUS, SKILL, TRAIT, VISUAL and then back to STATUS. For example, VISUAL is
    // index 3, which becomes 4 and wraps to 0.
    int tabIdx = aTabChange.IndexOf( (int)this._dispDetailType );
    ++tabIdx;
    if ( aTabChange.Count <= tabIdx ) {
      tabIdx = 0;
    }
    // The new tab is applied to the info button label and then to every player panel.
    this._dispDetailType = (MultiLobbyRoomPlayer.DETAIL_TYPE)aTabChange[ tabIdx ];
    this._updateDispInfoTitle();
    this._aPlayer.ForEach( ( a ) => {
      a.updateDetailType( this._dispDetailType );
    });
  }

  private void _updateDispInfoTitle()
  {
    // Each tab maps to the text id shown on the info button.
    Dictionary<MultiLobbyRoomPlayer.DETAIL_TYPE, int> aTabMessage
      = new Dictionary<MultiLobbyRoomPlayer.DETAIL_TYPE, int>() {
          { MultiLobbyRoomPlayer.DETAIL_TYPE.STATUS,    29 },
          { MultiLobbyRoomPlayer.DETAIL_TYPE.SKILL,     88 },
          { MultiLobbyRoomPlayer.DETAIL_TYPE.TRAIT,   1144 },
          { MultiLobbyRoomPlayer.DETAIL_TYPE.VISUAL,  1192 }
    };
    TextControl.setIdText( this._aButton[ (int)BUTTON.INFO ].movie
                                       .getChildByTree("textMc.textDt"),
                           aTabMessage[ this._dispDetailType ] );
  }

  public void _cbPlayerButton( ButtonBase button, AsPoint pt)
  {
    // This enters the monster picker, which is the only phase where isDisableExit reports true.
    this._setPhase( _PHASE.MONSTER );
  }

  //------------------------------------------------------------

  protected void
  _openErrorWindow( int messageId,
                    ZnCallback.DefaultCallback cbClose )
  {
    // The error window has a single close button labelled with text 10.
    WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
    config.addTexts( new string[] { MessageManager.getInstance().getMessage( messageId ) } );
    config.addCloseButton(
      MessageManager.getInstance().getMessage( 10 )
    );
    // The window is released before cbClose runs, so a callback that changes phase does so with no
    // window tracked.
    config.addClosedCallback( ( window) => {
                                this._releaseYesNoWindow();
                                cbClose();
                              });
    // Only one error window is tracked at a time. Opening a second one replaces the reference
    // without releasing the first.
    this._yesNoWindow = new WindowYesNoWindow( config );
    
    // The access indicator is hidden so it does not cover the error.
    NetAccessDisp.getInstance().hide();
  }

  protected void _releaseYesNoWindow()
  {
    if ( this._yesNoWindow != null ) {
      this._yesNoWindow.release();
      this._yesNoWindow = null;
    }
  }

  //------------------------------------------------------------

  private bool
  _cbMouseUp( CEvent cevent )
  {
    // Mouse-up is used only for the tweet menu's close-on-outside-tap.
    if ( this._phase == _PHASE.TWEET ) {
      this._mouseUpTweet();
    }
    return false;
  }

  private bool
  _cbMouseDown( CEvent cevent )
  {
    // Hits are tested in stage coordinates against each player's monster; no phase is checked
    // here.
    var p = cevent as MouseEvent;

    foreach ( var player in this._aPlayer )
    {
      // Every hit player updates the selection, so the last one hit wins.
      if ( player.isMonsterHit( p.stageX, p.stageY ) )
      {
        this._selectPlayer = player;

        // The shortcut menu opens on the room's parent, and its choice arrives in
        // _cbMonsterShortCut.
        this._monsterMenu.open( this._parentMc, this._cbMonsterShortCut, true, 1 );
      }
    }

    return false;
  }

  private void _cbMonsterShortCut( int select )
  {
    // Menu choice 2 opens the status view. The local player's profile is rebuilt from its own
    // copy, so no fetch is needed.
    if ( select == 2 )
    {
      //é©ï™ÇàÍâûêÊÇ…èëÇ´çûÇÒÇ≈Ç®Ç≠
      if ( this._selectPlayer.m_userId == ProfileSystem.m_profileUser.m_userId )
      {
        // Any choice other than 2 does nothing.
        this._selectPlayer.m_monsterProfile = this._getMonsterProfile( this._selectPlayer.m_monsterId );
      }
      this._setPhase( _PHASE.STATUS );
    }
  }

  public void _cbEmoteEvent( string fileName )
  {
    // The emote is sent as coming from the local player, and other clients apply it through
    // _responseEmote.
    MultiLobbyRoomPlayer player = this._getPlayer( ProfileSystem.m_profileUser.m_userId );
    player.sendEmote( fileName );
  }
}
