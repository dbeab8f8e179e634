/*
 * Shows a player's monsters as a scrolling grid of rows, several monsters per row, and tracks
 * which ones are selected. construct measures the row symbol, builds the window through _setup,
 * then hands the list container to the scroll view. setMonsterList turns the display list into
 * margin and row items, and a row holds a pooled movie clip only while it is in view. Touching a
 * monster opens a shortcut menu whose choice opens a status window, changes the selection or
 * resumes scrolling. A phase value picks which sub-window logic control runs each frame, and
 * subclasses supply symbol names and override the hooks.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MonsterSelectListBase : ScrollViewBase {
	public static string	SWF_NAME			= "UserInterface/UI_CommonMonsList.swf";
	/// <summary>
	/// _setPhase and control only dispatch STAY, SORT_SELECT, STATUS and FILTER in this class;
	/// NONE, LOADING and WAIT run no step or control here.
	/// </summary>
	protected const int	_PHASE_NONE			= 0;
	protected const int	_PHASE_LOADING		= 1;
	protected const int	_PHASE_STAY			= 2;
	protected const int	_PHASE_SORT_SELECT	= 10;
	protected const int	_PHASE_FILTER		= 11;
	protected const int	_PHASE_STATUS		= 20;
	protected const int	_PHASE_WAIT			= 99;
	/// <summary>
	/// SWITCH lets many monsters be selected, each added or removed by touch, with selection
	/// numbers shown; TOGGLE keeps at most one selection, hides the numbers, and makes selectAll do
	/// nothing.
	/// </summary>
	protected const int	_SELECT_MODE_SWITCH	= 1;
	protected const int	_SELECT_MODE_TOGGLE	= 2;
	/// <summary>
	/// Number of row clips created each time the pool in _aItemMc runs empty.
	/// </summary>
	protected const int	_CREATE_MC_NUM		= 5;
	protected const int	_BUTTON_SORT		= 0;

	/// <summary>
	/// These names are read by construct and _setup, so they must be set before construct runs; a
	/// null or empty sort button name means no sort button.
	/// </summary>
	protected string					_listSymbolName;
	protected string					_itemSymbolName;
	protected string					_listInstanceName;
	protected string					_sortBtnInstanceName;
	/// <summary>
	/// Key under which SavedSetting loads the sort id in construct and stores it when the sort
	/// window picks a new one.
	/// </summary>
	protected int						_sortSetting;
	protected int						_mode				= _SELECT_MODE_SWITCH;
	protected bool						_bEnableGrandMenu	= true;
	protected bool						_bEnablePartyIcon	= true;
	protected bool						_bEnableStrategyButton	= true;
	protected bool						_bEnableSeedButton	= true;
	protected bool						_bChangeName	= true;
	protected bool						_bEnableRankupTab = true;
	protected bool						_bEquipChange		= true;
	protected int						_phase;
	/// <summary>
	/// Monsters in display order; slot s of the row with m_index r shows entry
	/// (r-1)*_itemMonsterNum+s.
	/// </summary>
	protected ArrayList					_aDispMons;
	protected int						_sortId;
	/// <summary>
	/// Selected monsters in selection order; a monster's position here is its shown selection
	/// number, and identity is always compared by m_uniqId.
	/// </summary>
	protected ArrayList					_aSelectMons;
	protected ProfileMonster			_touchMonster;
	protected ZnCallback.DefaultCallback	_cbSelect;
	protected DisplayObjectContainer	_parent;
	protected MovieClip					_wndMc;
	/// <summary>
	/// Pool of row movie clips that no visible row currently holds.
	/// </summary>
	protected ArrayList					_aItemMc;
	protected MovieClip					_sortMc;
	protected ArrayList					_aButton;
	protected float						_itemHeight;
	/// <summary>
	/// Monster slots per row, counted in construct from the row symbol, at most 10.
	/// </summary>
	protected int						_itemMonsterNum;
	protected float						_topMargin;
	protected float						_bottomMargin;
	protected bool						_bEnableRankup		= false;
	
	protected MonsterShortCutMenu		_shortCutMenu;
	protected MonsterSortWindow			_sortWindow;
	protected MonsterStatusWindow		_statusWindow;

	public MonsterSelectListBase(){}
	
	public MonsterSelectListBase( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSelect=null , int cbtType = 0 ){
		construct( parent, cbSelect, cbtType);
	}
	
	public static ArrayList getSwfPath(){
		ArrayList	path	= new ArrayList();
		path.Add( SWF_NAME );
		path.AddRange( MCMonsterIconProf.getSwfPath() );
		path.Add( EffectPinch.getSwfPath() );
		return( path );
	}
	
	// 表示モンスター取得
	public ArrayList	m_aDispMons{
		// Returns a shallow copy, so callers cannot reorder or resize the internal list, though
		// the monster objects themselves are shared.
		get { return( _aDispMons.Clone() as ArrayList ); }
	}
	
	// 選択モンスター取得
	public ArrayList	m_aSelectMons{
		get { return( _aSelectMons.Clone() as ArrayList ); }
	}
	
	public bool m_bEquipChange
	{
		get { return _bEquipChange; }
		set { _bEquipChange = value; }
	}
	
	// コンストラクト
	public virtual void construct( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSelect=null , int cbtType = 0 ){
		_parent				= parent;
		_cbSelect			= cbSelect;
		_phase				= _PHASE_STAY;
		_aDispMons			= new ArrayList();
		_aSelectMons		= new ArrayList();
		_aItemMc			= new ArrayList();
		_aButton			= new ArrayList();
		
		// The sort id is loaded before any row exists, since _createItem passes it to each row.
		_sortId	= SavedSetting.getInstance().getSort( _sortSetting );
		MovieClip	item	= ResourceManager.getInstance().createResource( _itemSymbolName, SWF_NAME );
		_itemHeight			= item.height;
		_itemMonsterNum		= 0;
		// Counts consecutive monster info children of the row symbol and stops at the first
		// missing index; a symbol with slots 0 to 3 gives _itemMonsterNum 4.
		for( int i=0;i < 10;i++ ){
			if( item.getChildByNameNullable( MonsterSelectItemBase.getMonsterInfoMcName( i ) ) == null ){
				break;
			}
			_itemMonsterNum++;
		}
		
		// _setup must run before base.construct: it creates _wndMc, from which the list container
		// is taken, and the shortcut menu that _cbTouchMonster reads.
		_setup();
		base.construct( _wndMc.getChildByTree( _listInstanceName ), null, null, _cbTouchMonster, cbtType );
	}
	
	public override void release(){
		base.release();
		_parent				= null;
		_cbSelect			= null;
		_aDispMons			= null;
		_aSelectMons		= null;
		
		if( _aItemMc != null ){
			foreach( MovieClip mc in _aItemMc ){
				if( mc.parent != null ){
					mc.parent.removeChild( mc );
				}
			}
			_aItemMc	= null;
		}
		if( _wndMc != null && _wndMc.parent != null ){
			_wndMc.parent.removeChild( _wndMc );
		}
		_wndMc	= null;
		
		foreach( ButtonBase button in _aButton ){
			ButtonManager.getInstance().delButton( button, true );
		}
		_aButton	= null;
		
		if( _shortCutMenu != null ){
			_shortCutMenu.release();
			_shortCutMenu	= null;
		}
		if( _sortWindow != null ){
			_sortWindow.release();
			_sortWindow		= null;
		}
		if( _statusWindow != null ){
			// The listener is removed before release so the status window's end-close event no
			// longer reaches this list.
			_statusWindow.removeEventListener( "APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd );
			_statusWindow.release();
			_statusWindow	= null;
		}
	}
	
	public override void enable(bool bEnable){
		base.enable( bEnable );
		// Buttons follow the scroll view's enabled state, so opening a sub-window blocks both
		// scrolling and the sort button.
		foreach( ButtonBase button in _aButton ){
			button.enable( bEnable );
		}
	}
	
	// モンスターリストの設定
	public virtual void setMonsterList( ArrayList aMonster, bool bSort ){
		// うまくスクロールさせたいので、今回削除されるアイテムMCを取っておく
		foreach( ScrollViewItemBase scrollItem in _aItem ){
			MonsterSelectItemBase item	= scrollItem as MonsterSelectItemBase;
			if( item != null && item.m_itemMc != null ){
				_aItemMc.Add( item.m_itemMc );
			}
		}
		
		reset();
		
		if( bSort ){
			// With bSort false the caller's list is kept as given, not copied, so later changes to
			// that list show up in the display.
			_aDispMons	= _sortMonster( aMonster, _sortId );
		}else{
			_aDispMons	= aMonster;
		}

		// The top margin is added before any row, so the first row is the second entry of _aItem.
		_addItem( new ScrollViewMargin( _topMargin ) );
		// Rows are rounded up so a partial last row is kept: 13 monsters at 5 per row give
		// ceil(2.6) = 3 rows; with no slots counted only the two margins are added.
		int	lineNum	= _itemMonsterNum>0 ? (int)Math.Ceiling( _aDispMons.Count/(float)_itemMonsterNum ) : 0;
		for( int i=0;i < lineNum;i++ ){
			_createItem( i );
		}
		_addItem( new ScrollViewMargin( _bottomMargin ) );
	}
	
	// すべて選択
	public void selectAll( bool bSelect ){
		if( _mode == _SELECT_MODE_TOGGLE ){
			return;
		}
		if( bSelect ){
			// 選択可能なモンスター
			ArrayList	aSelectable	= new ArrayList();
			foreach( ProfileMonster profMons in _aDispMons ){
				if( !_checkSelect( profMons ) ){
					continue;
				}
				aSelectable.Add( profMons );
			}
			
			// すでに選択しているものはそのまま
			ArrayList	aNewArray	= new ArrayList();
			aNewArray.AddRange( _aSelectMons );
			foreach( ProfileMonster profMons in aSelectable ){
				bool	bAdd	= true;
				foreach( ProfileMonster profMons2 in _aSelectMons ){
					if( profMons.m_uniqId == profMons2.m_uniqId ){
						bAdd	= false;
						break;
					}
				}
				if( bAdd ){
					aNewArray.Add( profMons );
				}
			}
			_aSelectMons	= aNewArray;
		}else{
			_aSelectMons.Clear();
		}
		
		// Redraws selection marks on rows that hold a clip, then notifies the owner.
		_updateSelectStatus();
		
		if( _cbSelect != null ){
			_cbSelect();
		}
	}
	
	protected virtual void _setPhase( int phase ){
		// Step functions run only on an actual change, so setting the current phase again does
		// nothing.
		if( _phase != phase  ){
			_phase	= phase;
			switch( _phase ){
			case _PHASE_STAY:
				_stepStay();
				break;
			case _PHASE_SORT_SELECT:
				_stepSortSelect();
				break;
			case _PHASE_STATUS:
				_stepStatus();
				break;
			case _PHASE_FILTER:
				_stepFilter();
				break;
			}
		}
	}
	
	public override void control(){
		switch( _phase ){
		case _PHASE_STAY:
			_controlStay();
			break;
		case _PHASE_SORT_SELECT:
			_controlSortSelect();
			break;
		case _PHASE_STATUS:
			_controlStatus();
			break;
		case _PHASE_FILTER:
			_controlFilter();
			break;
		}

		// Sub-windows are driven every frame whatever the phase, before the scroll view's own
		// control.
		if( _shortCutMenu != null ){
			_shortCutMenu.control();
		}
		if( _statusWindow != null ){
			_statusWindow.control();
		}
		
		base.control();
	}
	
	protected void _stepStay(){
		enable( true );
	}
	
	protected void _controlStay(){
	}
	
	protected void _stepSortSelect(){
	}
	
	protected void _controlSortSelect(){
		// A valid pick stores and saves the sort id, relabels the sort button and rebuilds the
		// list from the current display list in the new order.
		if( _sortWindow.m_bSelected && _sortWindow.m_selectId != -1 ){
			_sortId	= _sortWindow.m_selectId;
			SavedSetting.getInstance().setSort( _sortSetting, _sortId );
			_updateSortName();
			setMonsterList( _aDispMons, true );
		}
		if( _sortWindow.m_bClose ){
			_endCloseSortWnd();
		}
	}
	
	protected virtual void _openSortWindow(){
		enable( false );
		// The window opens at priority level 1; the list stays disabled until _endCloseSortWnd
		// returns to STAY, whose step enables it again.
		_sortWindow	= new MonsterSortWindow( ProcessMain.getInstance().getPriority( 1 ) );
		_sortWindow.open();
		_setPhase( _PHASE_SORT_SELECT );
	}
	
	protected virtual void _endCloseSortWnd(){
		_sortWindow.release();
		_sortWindow	= null;
		_setPhase( _PHASE_STAY );
	}

	protected void _stepStatus(){
	}
	
	protected void _controlStatus(){
	}
	
	// モンスターのステータスの表示
	protected virtual void _openStatusWindow( ProfileMonster profMons ){
		enable( false );
		_statusWindow	= new MonsterStatusWindow( ProcessMain.getInstance().getPriority( 1 ),
			true );
		_statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		// The status window receives the current display list as a typed list, and its end-close
		// event hands control back to _onEndCloseStatusWnd.
		_statusWindow.open( profMons, _bEnableGrandMenu, _bEnablePartyIcon, _bEnableStrategyButton, _bEnableSeedButton, _getDispMonsterForStatusWindow(), 
			_bChangeName, _bEquipChange, true, _bEnableRankup, _bEnableRankupTab );
		_setPhase( _PHASE_STATUS );
	}
	
	protected virtual System.Collections.Generic.List<ProfileMonster> _getDispMonsterForStatusWindow() {
		// ToArray with an element type throws if _aDispMons holds anything that is not a
		// ProfileMonster.
		return new System.Collections.Generic.List<ProfileMonster>( (ProfileMonster[])_aDispMons.ToArray( typeof( ProfileMonster ) ) );
	}
	
	// この拡張クラスでは、終了コールバックを追加する。
	// この大元では、追加しないで頂きたい。
	protected virtual void _onEndCloseStatusWnd(CEvent cevent){
		// ステータスが変わっている可能性があるので再生成する
		// スクロールさせたいので覚えておく
		float	scrlPos		= _calcTouchScroll.m_scrollPos;

		_updateStatus();
		// The rebuild skips sorting so the displayed order stays the same, and the scroll position
		// saved above is put back after it.
		setMonsterList( _aDispMons, false );

		_calcTouchScroll.m_scrollPos	= scrlPos;

		_statusWindow.removeEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		_statusWindow.release();
		_statusWindow	= null;
		_setPhase( _PHASE_STAY );
	}
	
	protected virtual void _stepFilter(){
	}
	
	protected virtual void _controlFilter(){
	}
	
	protected void _cbSortBtn( ButtonBase btn, AsPoint pos ){
		_openSortWindow();
	}
	
	// アイテムが描画範囲に入った
	protected virtual void _cbItemInRange( int index ){
		// Guards against an index past the item list and against margin items, which are not
		// MonsterSelectItemBase and so give null.
		MonsterSelectItemBase	item	= ( index<_aItem.Count ) ? _aItem[index] as MonsterSelectItemBase : null;
		if( item != null ){
			// Takes a clip from the pool, then fills every slot; slots past the end of the display
			// list get a null profile.
			item.setMc( _getItemMc() );
			for( int i=0;i < _itemMonsterNum;i++ ){
				_setMonster( item, i );
			}
		}
	}
	
	protected virtual void _setMonster( MonsterSelectItemBase item, int monsterIndex ){
		ProfileMonster	profMons	= _getProfile( item, monsterIndex );
		item.setMonster( monsterIndex, profMons, _checkSelect( profMons ), _getSelectNumber( profMons ), _getVisibleSelectNumber() );
		_setExtraInfo( item, monsterIndex );
	}
	
	// アイテムが描画範囲から出た
	protected virtual void _cbItemOutRange( int index ){
		MonsterSelectItemBase	item	= ( index<_aItem.Count ) ? _aItem[index] as MonsterSelectItemBase : null;
		if( item != null ){
			// The clip returns to the pool for the next row that comes into view.
			_aItemMc.Add( item.m_itemMc );
			item.setMc( null );
		}
	}
	
	protected void _cbTouchMonster(ScrollViewItemBase item)
	{
		// Touches are ignored unless the shortcut menu reports m_bWait, and also while a status
		// window is open.
		if (!_shortCutMenu.m_bWait)
		{
			return;
		}
		
		MonsterSelectItemBase	monsItem	= item as MonsterSelectItemBase;
		if( monsItem != null && _statusWindow == null ){
			AsPoint	putPos	= InputManager.getInstance().getPoint();
			// The running touch-scroll is ended at the touch point before the slot is looked up;
			// when the slot is empty, as in a partial last row, tracking restarts at the same
			// point so the drag goes on as a scroll.
			_cbTouchEnd( monsItem );
			_bDown	= false;
			_calcTouchScroll.touchEnd( putPos.y );
			int	monsIndex	= monsItem.getMonsterIndex( putPos );
			ProfileMonster	profMons	= _touchMonster	= _getProfile( monsItem, monsIndex );
			if( profMons != null ){
				_touchMonster	= profMons;
				// _touchMonster holds the touched monster for _cbMonsterMenu, which receives the
				// menu choice.
				_shortCutMenu.open( ProcessMain.getInstance().getPriority( 1 ), _cbMonsterMenu, true, 1);
			}else{
				_bDown	= true;
				_calcTouchScroll.touchStart( putPos.y );
			}
		}
	}
	
	protected virtual void _cbMonsterMenu( int select ){
		// Choice 2 opens the status window, 3 changes the selection if _checkSelect allows it, and
		// any other value restarts touch scrolling from the current point.
		switch( select ){
		case 2:
			_bDown	= false;
			_openStatusWindow( _touchMonster );
			break;
		case 3:
			if( !_checkSelect( _touchMonster ) ){
				break;
			}
			
			switch( _mode ){
			case _SELECT_MODE_SWITCH:	// 追加・削除型
				// Removing a monster shifts the numbers of all later selections down by one: with
				// A, B, C selected, removing B makes C number 1.
				int		selectNumber	= -1;
				for( int i=0;i < _aSelectMons.Count;i++ ){
					ProfileMonster	profMons	= _aSelectMons[i] as ProfileMonster;
					if( profMons.m_uniqId == _touchMonster.m_uniqId ){
						selectNumber	= i;
						break;
					}
				}
				if( selectNumber == -1 ){
					_aSelectMons.Add( _touchMonster );
				}else{
					_aSelectMons.RemoveAt( selectNumber );
				}
				break;
			case _SELECT_MODE_TOGGLE:	// 一個選択型
				// Touching the one selected monster clears the selection; touching any other
				// replaces it.
				if( _aSelectMons.Count > 0 ){
					ProfileMonster	profMons	= _aSelectMons[0] as ProfileMonster;
					if( _touchMonster.m_uniqId == profMons.m_uniqId ){
						_aSelectMons.Clear();
						break;
					}
				}
				_aSelectMons.Clear();
				_aSelectMons.Add( _touchMonster );
				break;
			}

			_updateSelectStatus();

			if( _cbSelect != null ){
				_cbSelect();
			}
			break;
		default:
			_bDown	= true;
			AsPoint	putPos	= InputManager.getInstance().getPoint();
			_calcTouchScroll.touchStart( putPos.y );
			break;
		}
		
		// Cleared after every choice, so _touchMonster only holds a value while the menu is open.
		_touchMonster	= null;
	}
	
	// モンスターが選択できるかどうか
	protected virtual bool _checkSelect( ProfileMonster profMons ){
		// Hook for subclasses; here every monster, null included, counts as selectable.
		return( true );
	}
	
	protected virtual void _updateStatus(){
	}
	
	// 選択状態の更新
	protected virtual void _updateSelectStatus(){
		foreach( ScrollViewItemBase scrollItem in _aItem ){
			MonsterSelectItemBase	monsItem	= scrollItem as MonsterSelectItemBase;
			if( monsItem != null ){
				_setItemSelectStatus( monsItem );
			}
		}
	}
	
	protected virtual void _setItemSelectStatus( MonsterSelectItemBase item ){
		if( item.m_itemMc != null ){
			for( int i=0;i < _itemMonsterNum;i++ ){
				_setSelectStatus( item, i );
			}
		}
	}
	
	protected virtual void _setSelectStatus( MonsterSelectItemBase item, int monsterIndex ){
		ProfileMonster	profMons	= _getProfile( item, monsterIndex );
		item.setSelectStatus( monsterIndex, _checkSelect( profMons ), _getSelectNumber( profMons ), _getVisibleSelectNumber() );
	}
	
	protected virtual void _setExtraInfo( MonsterSelectItemBase item, int monsterIndex ){
	}

	// プロフィールの取得
	protected virtual ProfileMonster _getProfile( MonsterSelectItemBase item, int monsterIndex ){
		// -1 means the touch point hit no slot.
		if( monsterIndex == -1 ){
			return( null );
		}
		// For m_index 3, 5 slots per row and slot 2: (3-1)*5+2 = 12; an index past the display
		// list gives null for a partial last row.
		int	index		= (item.m_index-1)*_itemMonsterNum+monsterIndex;
		ProfileMonster	profMons	= ( index<_aDispMons.Count ) ? _aDispMons[index] as ProfileMonster : null;
		return( profMons );
	}

	// 選択番号の取得
	protected int _getSelectNumber( ProfileMonster profMons ){
		// Returns the zero-based position in _aSelectMons, or -1 for null or an unselected
		// monster.
		if( profMons == null ){
			return( -1 );
		}
		int	selectNumber	= -1;
		for( int i=0;i < _aSelectMons.Count;i++ ){
			ProfileMonster	selectMons	= _aSelectMons[i] as ProfileMonster;
			if( profMons.m_uniqId == selectMons.m_uniqId ){
				selectNumber	= i;
				break;
			}
		}
		return( selectNumber );
	}
	
	// 選択番号を表示するかどうか
	protected bool _getVisibleSelectNumber(){
		return( _mode == _SELECT_MODE_SWITCH );
	}
	
	// セットアップ
	protected virtual void _setup(){
		_wndMc			= ResourceManager.getInstance().createResource( _listSymbolName, SWF_NAME );
		_parent.addChild( _wndMc );
		
		ZnUtils.StopLabel( _wndMc, "stay" );
		
		// Without a sort button _sortMc stays null and _updateSortName does nothing.
		if( _sortBtnInstanceName != null && _sortBtnInstanceName.Length > 0 ){
			_sortMc			= _wndMc.getChildByTree( _sortBtnInstanceName ) as MovieClip;
			TextControl.setIdText( _sortMc.getChildByTree("titleMc.textDt"), 269, false, true );
			ButtonBase	button	= new ButtonBase( _sortMc, _cbSortBtn );
			ButtonManager.getInstance().addButton( button, _BUTTON_SORT, false );
			_aButton.Add( button );
		}
		
		_updateSortName();

		_shortCutMenu	= new MonsterShortCutMenu();
	}
	
	protected virtual void _createItem( int index ){
		MonsterSelectItemBase	item	
			= new MonsterSelectItemBase( index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange );
		_addItem( item );
	}
	
	// アイテムMCの取得
	protected MovieClip _getItemMc(){
		// Refills the pool in batches of _CREATE_MC_NUM when it is empty, then takes the first
		// clip; the row keeps it until _cbItemOutRange returns it.
		if( _aItemMc.Count == 0 ){
			_createItemMc();
		}
		MovieClip	itemMc	= _aItemMc[0] as MovieClip;
		_aItemMc.RemoveAt( 0 );
		return( itemMc );
	}
	
	// アイテムMCの生成
	protected void _createItemMc(){
		for( int i=0;i < _CREATE_MC_NUM;i++ ){
			MovieClip	item	= ResourceManager.getInstance().createResource( _itemSymbolName, SWF_NAME );
			_aItemMc.Add( item );
		}
	}
	
	// ソート
	protected virtual ArrayList _sortMonster( ArrayList aMonster, int sortId ){
		return( MonsterSorter.sortMons( aMonster, sortId, false ) );
	}
	
	// ソート名の更新
	protected void _updateSortName(){
		if( _sortMc != null ){
			TextControl.setIdText( _sortMc.getChildByTree("textMc.textDt"), MonsterSorter.getSortMessageId( _sortId ), false, true );
		}
	}
}
