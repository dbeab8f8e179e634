/*
 * Runs the emote set customization screen as a phase machine. LOAD waits for the SWF, INIT builds
 * the window and the room and battle seats from the user's profile, OPEN plays the in animation,
 * and EXEC lets the user edit. SELECT runs a picker window for one seat, SEND posts any changed
 * orders to the server, CLOSE plays the out animation, and END marks completion. Entry work
 * happens in _setPhase, and per-frame work runs in control, which only the LOAD and SELECT phases
 * use. The owner calls control each frame until m_bEnd is true, then calls release.
 */
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/** マルチ・エモートのカスタマイズメイン */
public class	MultiEmoteCustomizeMain {

	/// <summary>
	/// Used both to load the SWF and to create resources from it.
	/// </summary>
	public			static	string		m_swfName {
		get {
			return	"MultiBattle/UI_StampCustomize.swf";
		}
	}

	private	enum	_PHASE {
		NONE,
		LOAD,
		INIT,
		OPEN,
		EXEC,
		SELECT,
		SEND,
		CLOSE,
		END,
	}

	private			DisplayObjectContainer			_parent;
	private			InStayOutClip					_mainMc;
	private			_PHASE							_phase;
	private			ButtonBase						_btnBack;
	private			List<MultiEmoteCustomizeSetSeat>		_aSetSeat;
	/// <summary>
	/// -1 while no seat is being edited; otherwise the set list type of the seat shown in the
	/// picker.
	/// </summary>
	private			int								_selectSetListType;
	/// <summary>
	/// Created on the first SELECT and reused through restart after that.
	/// </summary>
	private			MultiEmoteSelect				_selectWindow;
	private			AndroidBackKey					_backkey;

	/** コンストラクタ */
	public							MultiEmoteCustomizeMain( DisplayObjectContainer	parent ) {
		_parent				= parent;
		_mainMc				= null;
		_phase				= _PHASE.NONE;
		_aSetSeat			= new List<MultiEmoteCustomizeSetSeat>();
		_btnBack			= null;
		_selectSetListType	= -1;
		_selectWindow		= null;

		// The grand menu stays visible but disabled while this screen is open; release enables it
		// again.
		ProcessMain.getInstance().m_grandmenu.visible( true );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		_setPhase( _PHASE.LOAD );
	}

	/** 終了しているかチェック */
	public			bool			m_bEnd {
		get {
			return	( _phase == _PHASE.END );
		}
	}

	/** 解放 */
	public			void			release() {
		if ( _backkey != null ) {
			_backkey.release();
		}
		_backkey			= null;
		InputManager.getInstance().delMouseCallback( this );
		if ( _selectWindow != null ) {
			_selectWindow.release();
			_selectWindow		= null;
		}
		_aSetSeat.ForEach( seat => {
			seat.release();
		});
		_aSetSeat.Clear();
		if ( _btnBack != null ) {
			ButtonManager.getInstance().delButton( _btnBack , true );
			_btnBack			= null;
		}
		if ( _mainMc != null ) {
			_mainMc.release();
			_mainMc				= null;
		}
		ProcessMain.getInstance().m_grandmenu.visible( true );
		ProcessMain.getInstance().m_grandmenu.enable( true );
	}

	/** フェーズの設定 */
	private			void			_setPhase( _PHASE phase ) {
		// Setting the phase it already has does nothing, so each entry action runs once per
		// change; NONE and END have no entry action.
		if ( _phase != phase ) {
			_phase				= phase;
			switch ( _phase ) {
			case	_PHASE.LOAD:
				_phaseLoad();
				break;
			case	_PHASE.INIT:
				_phaseInit();
				break;
			case	_PHASE.OPEN:
				_phaseOpen();
				break;
			case	_PHASE.EXEC:
				_phaseExec();
				break;
			case	_PHASE.SELECT:
				_phaseSelect();
				break;
			case	_PHASE.SEND:
				_phaseSend();
				break;
			case	_PHASE.CLOSE:
				_phaseClose();
				break;
			}
		}
	}

	/** 制御 */
	public			void			control() {
		switch ( _phase ) {
		case	_PHASE.LOAD:
			_controlLoad();
			break;
		case	_PHASE.SELECT:
			_controlSelect();
			break;
		}
		// Seats are updated every frame, whatever the phase.
		_aSetSeat.ForEach( seat => {
			seat.control();
		});
	}

	/** ロードフェーズ */
	private			void			_phaseLoad() {
		// No callbacks are passed; _controlLoad polls for completion each frame instead.
		ResourceManager.getInstance().load( m_swfName , null , null ,false);
	}

	/** ロードフェーズのコントロール */
	private			void			_controlLoad() {
		if ( ResourceManager.getInstance().isLoaded( string.Empty ) ) {
			_setPhase( _PHASE.INIT );
		}
	}

	/** 初期化フェーズ */
	private			void			_phaseInit() {
		// The mouse callbacks are registered under this object, and release removes them.
		InputManager.getInstance().addMouseCallback( this, 0,
			_cbMouseMove,
			null,
			_cbMouseUP,
			_cbMouseDown,
			0
			);

		_mainMc				= new InStayOutClip( ResourceManager.getInstance().createResource( "StampSetMc" , m_swfName ) , true );
		_parent.addChild( _mainMc.m_mc );
		TextControl.setIdText( (_mainMc.m_mc as DisplayObjectContainer).getChildByTree( "titleBarMc.titleMc.textDt" ) , 2566 , false , true );
		TextControl.setIdText( (_mainMc.m_mc as DisplayObjectContainer).getChildByTree( "baseMc.explanationTextMc.textDt" ) , 2567 , false , true );
		// Set list types 0 and 1 feed the room seat and the battle seat; the id lists are copied,
		// so seat edits leave the profile unchanged until SEND succeeds.
		MultiEmoteSetList list0	= ProfileSystem.m_profileUser.searchMultiEmoteSetList( 0 );
		MultiEmoteSetList list1	= ProfileSystem.m_profileUser.searchMultiEmoteSetList( 1 );
		_createSetSeat( "baseMc.roomStampSetMc" , list0.m_setListType , new List<int>( list0.m_aIdList ) );
		_createSetSeat( "baseMc.battleStampSetMc" , list1.m_setListType , new List<int>( list1.m_aIdList ) );
		_btnBack			= ButtonManager.getInstance().createButton( (_mainMc.m_mc as DisplayObjectContainer).getChildByTree( "titleBarMc.backBtn" ) , _cbBtnBack );
		TextControl.setIdText( (_mainMc.m_mc as DisplayObjectContainer).getChildByTree( "titleBarMc.backBtn.textMc.textDt" ) , 3 , false, true);
		
		// The window stays disabled until the in animation ends and EXEC enables it.
		_enableMainWindow( false );

		_backkey			= new AndroidBackKey( this , 0 );
		// The back button is registered with the AndroidBackKey handler.
		_backkey.addBackKeyButton( _btnBack );
		
		_setPhase( _PHASE.OPEN );
	}

	/**　シートの作成 */
	private			void			_createSetSeat( string tree , int setListType , List<int> aIdList ) {
		MovieClip					mc		= (_mainMc.m_mc as DisplayObjectContainer).getChildByTree( tree ) as MovieClip;
		MultiEmoteCustomizeSetSeat				seat	= new MultiEmoteCustomizeSetSeat( mc , _mainMc.m_mc , setListType , aIdList , _cbEmoteOperate , _cbEmoteChange );
		_aSetSeat.Add( seat );
	}

	/** オープン */
	private			void			_phaseOpen() {
		// When the in animation completes, the phase moves to EXEC.
		_mainMc.startIn( mc => {
			_setPhase( _PHASE.EXEC );
		} , false );
	}

	/** 実行フェーズ */
	private			void			_phaseExec() {
		_enableMainWindow( true );
	}

	/** 選択フェーズ */
	private			void			_phaseSelect() {
		_enableMainWindow( false );
		// Finds the seat through _selectSetListType, which _cbEmoteChange sets before switching to
		// this phase.
		MultiEmoteCustomizeSetSeat				seat		= _aSetSeat.Find( ( s ) => {
			return	( s.m_setlistType == _selectSetListType );
		});
		if ( _selectWindow == null ) {
			_selectWindow		= new MultiEmoteSelect( _parent , seat.m_aIdOrder , _selectSetListType );
		} else {
			_selectWindow.restart( seat.m_aIdOrder , _selectSetListType );
		}
	}

	/** 選択フェーズのコントロール */
	private			void			_controlSelect() {
		_selectWindow.control();
		// Once the picker finishes, its selection becomes the seat's order, the marker goes back
		// to -1, and EXEC enables the main window again.
		if ( _selectWindow.m_bEnd ) {
			MultiEmoteCustomizeSetSeat				seat		= _aSetSeat.Find( ( s ) => {
				return	( s.m_setlistType == _selectSetListType );
			});
			seat.updateOrder( _selectWindow.m_aSelectIdList );
			_selectSetListType	= -1;
			_setPhase( _PHASE.EXEC );
		}
	}

	/** 送信フェーズ */
	private			void			_phaseSend() {
		_enableMainWindow( false );
		// Only seats whose order differs from the profile are sent.
		List<MultiEmoteSetList>	aSend		= new List<MultiEmoteSetList>();

		_aSetSeat.ForEach( seat => {
			MultiEmoteSetList	orgList	= ProfileSystem.m_profileUser.searchMultiEmoteSetList( seat.m_setlistType );
			bool			bSame	= true;
			// Compares the lists element by element over the profile list's length; for example,
			// profile [3,5,7] against seat [3,7,5] differs at index 1, so that seat is sent.
			for ( int i = 0 ; i < orgList.m_aIdList.Count ; i++ ) {
				if ( orgList.m_aIdList[i] != seat.m_aIdOrder[i] ) {
					bSame		= false;
					break;
				}
			}
			if ( !bSame ) {
				aSend.Add( new MultiEmoteSetList( seat.m_setlistType , seat.m_aIdOrder ) );
			}
		} );

		// When nothing has changed, the screen closes without making a request.
		if ( aSend.Count == 0 ) {
			_setPhase( _PHASE.CLOSE );
			return;
		}

		// The response result is not examined; each sent list is written into the profile, and
		// then the screen closes.
		NetMediator.getInstance().request( new NetTaskMultiChangeEmote( result => {
			aSend.ForEach( sendData => {
					ProfileSystem.m_profileUser.updateMultiEmoteSetList( sendData );
				});
				_setPhase( _PHASE.CLOSE );
		} , aSend ) );
	}

	/** クローズ */
	private			void			_phaseClose() {
		// Only the back button needs disabling here, because _phaseSend has already disabled the
		// seats.
		_enableButton( false );
		_mainMc.startOut( mc => {
			_setPhase( _PHASE.END );
		} , false );
	}

	/** ボタンを有効化 */
	private			void			_enableButton( bool bEnable ) {
		if ( _btnBack != null ) {
			_btnBack.enable( bEnable );
		}
	}

	/** メインウィンドウを有効化 */
	private			void			_enableMainWindow( bool bEnable ) {
		_enableButton( bEnable );
		_aSetSeat.ForEach( seat => {
			seat.setEnable( bEnable );
		});
	}

	/** コールバック・戻るボタン */
	private			void			_cbBtnBack( ButtonBase button , AsPoint pt ) {
		// Going back passes through SEND, so any edits are saved before the screen closes.
		_setPhase( _PHASE.SEND );
	}

	/** シート選択オペレート時のコールバック */
	private			void			_cbEmoteOperate( int setListType , bool bOperating ) {
		// While one seat is being operated, the other seats and the back button are disabled; they
		// are enabled again when bOperating turns false.
		_aSetSeat.ForEach( s => {
			if ( s.m_setlistType != setListType ) {
				s.setEnable( !bOperating );
			}
		});
		_enableButton( !bOperating );
	}

	/** シート変更時のコールバック */
	private			void			_cbEmoteChange( int setListType ) {
		_selectSetListType	= setListType;
		_setPhase( MultiEmoteCustomizeMain._PHASE.SELECT );
	}

	/** マウスダウンコールバック */
	private			bool			_cbMouseDown( CEvent cevent ) {
		// Each mouse event is forwarded to every seat, and the callback returns false.
		_aSetSeat.ForEach( seat => {
			seat.mouseDown();
		});
		return	false;
	}

	/** マウスアップコールバック */
	private			bool			_cbMouseUP( CEvent cevent ) {
		_aSetSeat.ForEach( seat => {
			seat.mouseUP();
		});
		return	false;
	}

	/** マウス移動コールバック */
	private			bool			_cbMouseMove( CEvent cevent ) {
		_aSetSeat.ForEach( seat => {
			seat.mouseMove();
		});
		return	false;
	}
}
