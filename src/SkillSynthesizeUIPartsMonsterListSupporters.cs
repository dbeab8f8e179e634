/*
 * Drives the scrolling list from which supporter monsters are chosen for skill synthesis, on the
 * same monster-select list base as the instructor list. The notify overloads cache synthesis data
 * and buff. The selection status supplies the base monster and the optional instructor, and
 * triggers a recalculation of the success percentage, which then limits further picks.
 * _checkSelect keeps the pick rules, _sortMonster hides the base and instructor and puts selected
 * monsters first, and _setExtraInfo marks each item. Locked monsters are pruned by _updateStatus,
 * and sort and status windows report opening and closing through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

public sealed class SkillSynthesizeUIPartsMonsterListSupporters : MonsterSelectListBase
    , ISkillSynthesizeObservable<SkillSynthesizeData>
    , ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
    , ISkillSynthesizeObservable<SkillSynthesizeBuff> {
  private const string _LIST_SYMBOL_NAME = "MonsListSkillSynthesizeSkillSetMc" ;
  private const string _ITEM_SYMBOL_NAME = "ListPartsSkillSynthesizeMonster" ;

  /// <summary>
  /// Shared empty list that release passes to setMonsterList, so the display is cleared while the
  /// items still exist.
  /// </summary>
  private readonly ArrayList _EMPTY_LIST = new ArrayList() ;

  private ProfileMonster _baseMonster ;       //「合成する」スキルを所持するモンスター
  private ProfileMonster _instructorMonster ; //他スキル伝承を行うときのみ
  /// <summary>
  /// Success percentage from the last non-null status, and 0 after a null status. At 100 or more,
  /// no further supporter can be added.
  /// </summary>
  private float _currentPercentage ;

  private SkillSynthesizeData _data; //合成データ
  private SkillSynthesizeBuff _buff; //合成時バフ

  private SkillSynthesizeSelectMonsterStatus _status;

  /// <summary>
  /// Each event starts with an empty delegate, so no null check is needed. release nulls the
  /// events, so none may be raised afterwards.
  /// </summary>
  public event Action<List<ProfileMonster>> m_selectMonsterChangedByLock = delegate( List<ProfileMonster> a) {};

  public event Action m_windowOpened = delegate() {};

  public event Action m_windowClosed = delegate() {};
  public SkillSynthesizeUIPartsMonsterListSupporters(
      DisplayObjectContainer parent ,
      ZnCallback.DefaultCallback cbSelect,
      MovieClip windowMc
    )
  {
    //ウィンドウのmcをプロパティにセット
    _wndMc = windowMc;

    construct( parent , cbSelect ) ;
  }

  /// <summary>
  /// Exposes the window clip given to the constructor; it is null after release.
  /// </summary>
  public MovieClip m_windowMc
  {
    get
    {
      return _wndMc ;
    }
  }

  private void _onSelectMonsterChangedByLock( List<ProfileMonster> aSelectMonster )
  {
    m_selectMonsterChangedByLock( aSelectMonster ) ;
  }

  protected override void _openSortWindow()
  {
    m_windowOpened() ;
    // Unlike the instructor list, the base sort window is opened here, bracketed by the open and
    // close events.
    base._openSortWindow() ;
  }

  protected override void _endCloseSortWnd()
  {
    m_windowClosed() ;
    base._endCloseSortWnd() ;
  }

  protected override void _openStatusWindow( ProfileMonster profMons )
  {
    m_windowOpened() ;
    base._openStatusWindow( profMons ) ;
  }

  protected override void _onEndCloseStatusWnd( CEvent cevent )
  {
    m_windowClosed() ;
    base._onEndCloseStatusWnd( cevent ) ;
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
    _status = status ;

    // A null status clears base, instructor and percentage without refreshing the display. A
    // non-null status recalculates with the cached _data and _buff. Data or buff notified later
    // are not reflected until the next status arrives.
    if( status == null )
    {
      _baseMonster = null ;
      _instructorMonster = null ;
      _currentPercentage = 0 ;
    }
    else
    {
      _baseMonster = status.m_baseMonster ;
      _instructorMonster = status.m_instructor ;

      _currentPercentage = SkillSynthesizePercentageCalculator.calcPercentage( _data , _status , _buff ) ;
      _updateSelectStatus() ;
    }
  }

  public override void construct( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSelect=null, int cbtType = 0 )
  {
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
    _topMargin				= 10;
    _bottomMargin 			= 5;

    // Reads the saved sort id for this list's sort setting, so items are created with the user's
    // saved order.
    _sortId = SavedSetting.getInstance().getSort( _sortSetting ) ;

    MovieClip mcItem = ResourceManager.getInstance().createResource( _itemSymbolName , SWF_NAME );
    _itemHeight = mcItem.height;
    _itemMonsterNum = 0;
    // Counts the monster info clips in the item template, up to 10. For example, clips 0 to 2
    // present and 3 missing gives 3.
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

    // Setup needs _wndMc and the button list, so it runs before the base builds the scroll view on
    // the list clip.
    base.construct( _wndMc.getChildByTree( this._listInstanceName ), null, null ,new ScrollViewBase.CallbackFunc( this._cbTouchMonster ), cbtType );
  }

  public override void enable( bool bEnable )
  {
    base.enable( bEnable ) ;

    foreach( ScrollViewItemBase eLoop in _aItem )
    {
      eLoop.enable( bEnable ) ;
    }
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
    // The sort window is released too, because this list opens the base sort window.
    if ( _sortWindow != null )
    {
      _sortWindow.release() ;
      _sortWindow = null ;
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

    int num = _aItem.Count;
    for(int i = 0; i < num; ++i)
    {
      ScrollViewItemBase eLoop;
      eLoop = _aItem[ i ] as ScrollViewItemBase;

      eLoop.release();
    }
    _aItem = null;

    // Events are nulled last, after every window and item that might raise them has been released.
    m_selectMonsterChangedByLock = null ;
    m_windowOpened = null ;
    m_windowClosed = null ;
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
    TextControl.setIdText( _wndMc.getChildByTree( "baseMc.listTitleMc.textDt" ) , 2586 , false , true );

    _updateSortName();

    //ショートカットメニューの作成
    this._shortCutMenu = new MonsterShortCutMenu() ;
  }

  protected override void _createItem( int index )
  {
    MonsterSelectItemBase item = new SkillSynthesizeUIPartsMonsterSelectItemSupporter( index , this._itemHeight , this._sortId ,
        new ZnCallback.IntCallback( this._cbItemInRange ) , new ZnCallback.IntCallback( this._cbItemOutRange ) ) ;
    item.enable( _bEnable );

    this._addItem( item );
  }

  /// <summary>
  /// An already selected monster always passes, even at 100% or with 10 chosen. A new one needs a
  /// percentage under 100 and synthesis allowed. It must not be locked, dead or m_bSlarin, nor the
  /// base or instructor, and fewer than 10 may be selected. For example, with 9 selected at 95%, an
  /// eligible monster passes; once a tenth is added, an eleventh is refused.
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

    if( _currentPercentage >= 100 )
    {
      return false ;//ガンストップ
    }

    if( !profMons.m_bEnableSyntheSkill )
    {
      return false ;
    }

    if( ( profMons.m_bLock )||( profMons.m_bDead )||( profMons.m_bSlarin ) )
    {
      return false ;
    }

    if( this._baseMonster != null && profMons.m_uniqId == this._baseMonster.m_uniqId )
    {
      return false ;
    }

    if( this._instructorMonster != null && profMons.m_uniqId == this._instructorMonster.m_uniqId )
    {
      return false ;
    }

    if( this._aSelectMons.Count >= 10 )
    {
      return false ;
    }

    return true;
  }

  protected override void _updateStatus()
  {
    // The selection is replaced and the event raised only when a locked monster was actually
    // dropped. For example, 3 selected with one now locked raises the event with the remaining 2.
    List<ProfileMonster> aSelect = this._aSelectMons.Cast<ProfileMonster>().Where( p => ! p.m_bLock ).ToList() ;
    if( this._aSelectMons.Count != aSelect.Count )
    {
      this._aSelectMons = new ArrayList( aSelect ) ;
      this._onSelectMonsterChangedByLock( aSelect ) ;
    }
  }

  protected override void _setExtraInfo( MonsterSelectItemBase item , int monsterIndex )
  {
    SkillSynthesizeUIPartsMonsterSelectItemSupporter skillItem = item as SkillSynthesizeUIPartsMonsterSelectItemSupporter ;
    if( skillItem == null )
    {
      return ;
    }

    var profMons = this._getProfile( item , monsterIndex ) ;
    if( profMons != null )
    {
      // Flags the item when it is the base or the instructor, comparing by m_uniqId.
      var isBase = _baseMonster != null && profMons.m_uniqId == _baseMonster.m_uniqId ;
      var isInstr = _instructorMonster != null && profMons.m_uniqId == _instructorMonster.m_uniqId ;
      skillItem.changeSelected( monsterIndex , isBase , isInstr ) ;
    }

  }

  /// <summary>
  /// Base and instructor are removed from both groups. Selected monsters come first in incoming
  /// order, and the rest are ordered by MonsterSorter.sortMons using sortId.
  /// </summary>
  protected override ArrayList _sortMonster( ArrayList aMonsterRecv , int sortId )
  {
    ArrayList aMonster = new ArrayList() ;

    ProfileMonster[] profMons = ( ProfileMonster[] )aMonsterRecv.ToArray( typeof( ProfileMonster) ) ;

    HashSet<int> aSelectedId ;
    aSelectedId = this._getSelectedMonsterIds() ;

    IEnumerable<ProfileMonster> selectedMons ;
    selectedMons = profMons.Where( p => aSelectedId.Contains( p.m_uniqId ) )
                   .Where( p => ! this._isBaseMonster( p ) )
                   .Where( p => ! this._isInstructorMonster( p ) ) ;

    aMonster.AddRange( selectedMons.ToList() ) ;

    var notSelectedMons = profMons.Where( p => ! aSelectedId.Contains( p.m_uniqId ) )
                          .Where( p => ! this._isBaseMonster( p ) )
                          .Where( p => ! this._isInstructorMonster( p ) ) ;

    var aSortedMons = MonsterSorter.sortMons( new ArrayList( notSelectedMons.ToList() ) , sortId , false ) ;

    aMonster.AddRange( aSortedMons ) ;

    return aMonster ;
  }

  public void resetSelect()
  {
    _aSelectMons.Clear();
  }

  /// <summary>
  /// Replaces the selection with the given list without checking the 10-monster limit of
  /// _checkSelect. _updateStatus then prunes locked monsters and reports any change before the
  /// display updates.
  /// </summary>
  public void select( List<ProfileMonster> aMonster )
  {
    resetSelect() ;
    _aSelectMons.AddRange( aMonster ) ;
    _updateStatus() ;

    _updateSelectStatus() ;
  }

  private HashSet<int> _getSelectedMonsterIds()
  {
    ProfileMonster[] selectedMons = (ProfileMonster[])_aSelectMons.ToArray( typeof( ProfileMonster ) );
    return new HashSet<int>( selectedMons.Select( p => p.m_uniqId ) ) ;
  }

  /// <summary>
  /// False when either side is null; otherwise compares m_uniqId.
  /// </summary>
  private bool _isBaseMonster( ProfileMonster mons )
  {
    if( this._baseMonster == null || mons == null )
    {
      return false ;
    }

    return this._baseMonster.m_uniqId == mons.m_uniqId ;
  }

  /// <summary>
  /// Same null rule as _isBaseMonster, applied to the instructor.
  /// </summary>
  private bool _isInstructorMonster( ProfileMonster mons )
  {
    if( this._instructorMonster == null || mons == null )
    {
      return false ;
    }

    return this._instructorMonster.m_uniqId == mons.m_uniqId ;
  }
}
