/*
 * Drives the scrolling list from which one instructor monster is picked for skill synthesis, built
 * on the shared monster-select list base by overriding setup, item creation, sorting and selection
 * rules. Other screens push the synthesis data, buff, chosen skill slot and sort setting in
 * through the notify overloads. These cached values are read later when each item is filled in
 * _setExtraInfo and when the list is ordered in _sortMonster. select replaces the selection with a
 * single monster, and _updateStatus drops it again if it is locked and raises events so listeners
 * can react. The sort button opens no window here and only raises m_sortButtonClicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

public sealed class SkillSynthesizeUIPartsMonsterListInstructor : MonsterSelectListBase
    , ISkillSynthesizeObservable<SkillSynthesizeData>
    , ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
    , ISkillSynthesizeObservable<SkillSynthesizeBuff>
    , ISkillSynthesizeObservable<SkillSynthesizeSortSetting> {
  private const string _LIST_SYMBOL_NAME = "MonsListSkillSynthesizeSkillSetMc" ;
  private const string _ITEM_SYMBOL_NAME = "ListPartsSkillSynthesizeSkillSet" ;

  /// <summary>
  /// Shared empty list that release hands to setMonsterList, so the displayed list is emptied while
  /// the items and clips still exist.
  /// </summary>
  private readonly ArrayList _EMPTY_LIST = new ArrayList() ;

  private SkillSynthesizeData _data; //合成データ
  private SkillSynthesizeBuff _buff; //合成時バフ
  /// <summary>
  /// Null when no selection status has been notified, or when the status was null. Items then skip
  /// the slot update, and _sortMonster leaves unselected monsters in their incoming order.
  /// </summary>
  private SkillSynthesizeSkillSlot? _slot ;
  private SkillSynthesizeSortSetting _skillSynthSortSetting ;

  /// <summary>
  /// Every event starts with an empty delegate, so it can be raised without a null check. release
  /// sets each event to null, so none may be raised after release.
  /// </summary>
  public event Action m_instructorDisSelectedByLock = delegate() {};

  public event Action<ProfileMonster> m_statusUpdated = delegate( ProfileMonster a ) {};

  public event Action m_windowOpened = delegate() {};

  public event Action m_windowClosed = delegate() {};

  public event Action m_sortButtonClicked = delegate() {};

  public SkillSynthesizeUIPartsMonsterListInstructor(
      DisplayObjectContainer parent ,
      ZnCallback.DefaultCallback cbSelect,
      MovieClip windowMc,
      SkillSynthesizeSortSetting sortSetting
    )
  {
    //ウィンドウのmcをプロパティにセット
    _wndMc = windowMc;
    // Stored before construct runs, so the sort setting already exists during setup.
    _skillSynthSortSetting = sortSetting ;

    construct( parent , cbSelect ) ;
  }

  protected override void _openSortWindow()
  {
    // No local sort window is opened; choosing the sort is left to whoever listens to
    // m_sortButtonClicked.
    m_sortButtonClicked() ;
  }

  protected override void _openStatusWindow( ProfileMonster profMons )
  {
    // Listeners hear about the window before the base opens it.
    m_windowOpened() ;
    base._openStatusWindow( profMons ) ;
  }

  protected override void _onEndCloseStatusWnd( CEvent cevent )
  {
    m_windowClosed() ;
    base._onEndCloseStatusWnd( cevent ) ;
  }

  private void _onInstructorDisSelectedByLock()
  {
    m_instructorDisSelectedByLock() ;
  }

  private void _onStatusUpdated()
  {
    // Only the first selected monster is reported; with nothing selected no event fires.
    if( _aSelectMons.Count > 0 )
    {
      m_statusUpdated( _aSelectMons[ 0 ] as ProfileMonster ) ;
    }
  }

  public void notify( SkillSynthesizeData data )
  {
    this._data = data ;
  }

  public void notify( SkillSynthesizeBuff buff )
  {
    this._buff = buff ;
  }

  public void notify( SkillSynthesizeSelectMonsterStatus status )
  {
    if( status != null )
    {
      _slot = status.m_skillSlot ;
    }
    else
    {
      _slot = null ;
    }
  }

  public void notify( SkillSynthesizeSortSetting sortSetting )
  {
    _skillSynthSortSetting = sortSetting ;

    // The button caption changes only when both a setting and the sort button clip exist;
    // otherwise the setting is only stored.
    if( _skillSynthSortSetting != null && _sortMc != null )
    {
      TextControl.setIdText( _sortMc.getChildByTree( "textMc.textDt" ) ,
                             SkillSynthesizeSortTypeHelper.toButtonMessageId( _skillSynthSortSetting.m_type ) , false , true ) ;
    }
  }

  public override void construct( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSelect=null, int cbtType = 0 )
  {
    _mode = 2;
    _parent = parent;
    _cbSelect = cbSelect;
    _phase = 2;

    _aDispMons = new ArrayList() ;
    _aSelectMons = new ArrayList() ;
    _aItemMc = new ArrayList() ;
    _aButton = new ArrayList() ;

    _listSymbolName = _LIST_SYMBOL_NAME;
    _itemSymbolName = _ITEM_SYMBOL_NAME;
    _listInstanceName			   = "baseMc.monsterListMc.listMc";
    _sortBtnInstanceName 	= "baseMc.monsterListMc.sortAndNarrowMc.sortBtn"	;
    _sortSetting            = 3 ;
    _bEnableStrategyButton 	= false;
    _bEnableSeedButton 		= false;
    _bEquipChange 			= false;
    _topMargin				= 0;
    _bottomMargin 			= 5;

    MovieClip mcItem = ResourceManager.getInstance().createResource( _itemSymbolName , SWF_NAME );
    _itemHeight = mcItem.height;
    _itemMonsterNum = 0;
    // Counts the monster info clips in the item template, stopping at the first missing name and
    // capping at 10. For example, a template with info clips 0 and 1 but not 2 gives
    // _itemMonsterNum 2.
    for( int i = 0; i < 10; ++i )
    {
      if( mcItem.getChildByNameNullable( MonsterSelectItemBase.getMonsterInfoMcName( i ) ) == null )
      {
        break;
      }
      ++_itemMonsterNum;
    }

    //固有部分の設定
    this._setup();

    // _setup has to run first because it reads _wndMc and fills _aButton. The base then builds the
    // scroll view on the list clip, with _cbTouchMonster as the touch callback.
    base.construct( _wndMc.getChildByTree( this._listInstanceName ), null, null ,new ScrollViewBase.CallbackFunc( this._cbTouchMonster ), cbtType );
  }

  public override void release()
  {
    this.setMonsterList( _EMPTY_LIST , false ) ;

    _parent = null ;
    _cbSelect = null ;

    _aDispMons = null;
    _aSelectMons = null ;
    if( _aItemMc != null )
    {
      foreach( MovieClip mcIt in _aItemMc )
      {
        if( mcIt.parent != null )
        {
          mcIt.parent.removeChild( mcIt );
        }
      }
      _aItemMc = null;
    }
    _wndMc = null;
    foreach( ButtonBase bb in _aButton )
    {
      ButtonManager.getInstance().delButton( bb, true );
    }
    _aButton = null ;
    if ( _shortCutMenu != null )
    {
      _shortCutMenu.release() ;
      _shortCutMenu = null ;
    }
    if( _statusWindow != null )
    {
      _statusWindow.removeEventListener( "APPEVENT_WND_END_CLOSE" , this._onEndCloseStatusWnd );
      _statusWindow.release();
      _statusWindow = null;
    }

    InputManager.getInstance().delMouseCallback( this );
    if( InputManager.getInstance().m_onlyUseMode == this )
    {
      InputManager.getInstance().m_onlyUseMode = null;
    }

    // Items are released one by one before _aItem is dropped, after the event listener and the
    // input callbacks are removed.
    int num = _aItem.Count;
    for(int i = 0; i < num; ++i)
    {
      ScrollViewItemBase eLoop;
      eLoop = _aItem[ i ] as ScrollViewItemBase;

      eLoop.release();
    }
    _aItem = null;

    m_instructorDisSelectedByLock = null ;
    m_statusUpdated = null ;
    m_windowOpened = null ;
    m_windowClosed = null ;
    m_sortButtonClicked = null ;
  }

  public override void enable( bool bEnable )
  {
    base.enable( bEnable ) ;

    // The base is enabled and then each existing item. Items created later take _bEnable in
    // _createItem.
    foreach( ScrollViewItemBase eLoop in _aItem )
    {
      eLoop.enable( bEnable ) ;
    }
  }

  public void resetSelect()
  {
    _aSelectMons.Clear();
  }

  public void select( ProfileMonster monster )
  {
    // Replaces any previous choice with this one monster. _updateStatus may remove it again if it
    // is locked, and it raises the status events.
    resetSelect() ;
    _aSelectMons.Add( monster ) ;
    _updateStatus() ;

    _updateSelectStatus() ;
  }

  public void sort()
  {
    // Rebuilds the list from the monsters currently shown. Nothing happens while no sort setting
    // is known.
    if( _skillSynthSortSetting != null )
    {
      this.setMonsterList( _aDispMons , true ) ;
    }
  }

  // 固有部分の設定
  protected override void _setup()
  {
    // ソートボタン
    if( _sortBtnInstanceName!=null && _sortBtnInstanceName.Length>0 )
    {
      _sortMc = _wndMc.getChildByTree( _sortBtnInstanceName ) as MovieClip;
      TextControl.setIdText( _sortMc.getChildByTree( "titleMc.textDt" ) , 269 , false , true );
      ButtonBase bb = new ButtonBase( _sortMc ,
                                      new ZnCallback.ButtonCallback( this._cbSortBtn  ) ,
                                      null ) ;
      ButtonManager.getInstance().addButton( bb , 0 );
      _aButton.Add( bb );
    }

    // リストタイトル
    TextControl.setIdText( _wndMc.getChildByTree( "baseMc.listTitleMc.textDt" ) , 2585 , false , true );

    _updateSortName();

    //ショートカットメニューの作成
    this._shortCutMenu = new MonsterShortCutMenu() ;
  }

  protected override void _createItem( int index )
  {
    SkillSynthesizeUIPartsMonsterSelectItemInstructor item = new SkillSynthesizeUIPartsMonsterSelectItemInstructor( index , this._itemHeight , this._sortId ,
        new ZnCallback.IntCallback( this._cbItemInRange ) , new ZnCallback.IntCallback( this._cbItemOutRange ) ) ;
    item.enable( _bEnable );

    this._addItem( item );
  }

  protected override void _setExtraInfo( MonsterSelectItemBase item , int monsterIndex )
  {
    SkillSynthesizeUIPartsMonsterSelectItemInstructor skillItem = item as SkillSynthesizeUIPartsMonsterSelectItemInstructor ;
    if( skillItem == null )
    {
      return ;
    }

    var profMons = this._getProfile( item , monsterIndex ) ;
    // The slot is shown only once a slot is known. Percentage and seat are refreshed for every
    // item, even before data or buff have been notified.
    if( _slot.HasValue )
    {
      SkillSynthesizeSkillSlot slot = _slot.Value ;
      skillItem.changeSlot( profMons , slot ) ;
    }
    skillItem.changePercentage( profMons , _data , _buff ) ;
    skillItem.changeSeat( profMons ) ;
  }

  /// <summary>
  /// Selected monsters come first in their incoming order, then the rest. For example, incoming A,
  /// B, C with B selected gives B, then A and C ordered by SkillSynthesizeMonsterSorter for the
  /// current slot and sort type, or A, C as received when no slot is known.
  /// </summary>
  protected override ArrayList _sortMonster( ArrayList aMonsterRecv , int sortId )
  {
    ArrayList aMonster = new ArrayList() ;

    ProfileMonster[] profMons = ( ProfileMonster[] )aMonsterRecv.ToArray( typeof( ProfileMonster) ) ;

    HashSet<int> aSelectedId ;
    aSelectedId = this._getSelectedMonsterIds() ;

    IEnumerable<ProfileMonster> selectedMons ;
    selectedMons = profMons.Where( p => aSelectedId.Contains( p.m_uniqId ) ) ;

    aMonster.AddRange( selectedMons.ToList() ) ;

    IEnumerable<ProfileMonster> notSelectedMons = profMons.Where( p => ! aSelectedId.Contains( p.m_uniqId ) ).ToList() ;

    if( _slot.HasValue )
    {
      List<ProfileMonster> aSortedMons = SkillSynthesizeMonsterSorter.sort( notSelectedMons , _skillSynthSortSetting.m_type , _slot.Value ) ;
      aMonster.AddRange( aSortedMons ) ;
    }
    else
    {
      aMonster.AddRange( notSelectedMons.ToList() ) ;
    }

    return aMonster ;
  }

  /// <summary>
  /// A monster that is already selected always passes, even if it is now locked. Any other monster
  /// needs synthesis allowed and must not be locked, dead or m_bSlarin.
  /// </summary>
  protected override bool _checkSelect( ProfileMonster profMons )
  {
    if( profMons == null )
    {
      return false ;
    }

    foreach( ProfileMonster mons in _aSelectMons )
    {
      if ( profMons.m_uniqId == mons.m_uniqId )
      {
        return true ;
      }
    }

    if( !profMons.m_bEnableSyntheSkill )
    {
      return false ;
    }

    if( ( profMons.m_bLock )||( profMons.m_bDead )||( profMons.m_bSlarin ) )
    {
      return false ;
    }

    return true;
  }

  protected override void _updateStatus()
  {
    bool bSelected = this._aSelectMons.Count > 0 ;
    // Locked monsters are removed from the selection. If this empties a selection that was not
    // empty, m_instructorDisSelectedByLock fires, and the following _onStatusUpdated raises
    // nothing.
    this._aSelectMons = new ArrayList( this._aSelectMons.Cast<ProfileMonster>().Where( p => ! p.m_bLock ).ToList() ) ;
    if( bSelected && this._aSelectMons.Count == 0 )
    {
      this._onInstructorDisSelectedByLock() ;
    }
    this._onStatusUpdated() ;
  }

  private HashSet<int> _getSelectedMonsterIds()
  {
    // The cast to ProfileMonster[] throws if the selection holds any other type.
    ProfileMonster[] selectedMons = (ProfileMonster[])_aSelectMons.ToArray( typeof( ProfileMonster ) );
    return new HashSet<int>( selectedMons.Select( p => p.m_uniqId ) ) ;
  }
}
