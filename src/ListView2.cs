/*
 * Catalog list screen: shows the discovered count and total count, the catalog entries in rows of
 * six inside a scroll list, and a filter button. Filter and sort choices open as popups in their
 * own phases, each polled until it closes and then applied to the catalog before the list is
 * rebuilt. Touching a monster entry opens a DetailMonsterView as a child; the profile phase ticks
 * it through control and polls until it reports destroyed, then removes it and returns to phase 3.
 * System buttons are disabled while a popup or profile is open.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;

public class ListView2 : ListBaseView2
{
	protected static int _PHASE_SORT_IDLE = 21;
	protected static int _PHASE_FILTER_IDLE = 22;
	protected static int _PHASE_MONSTER_PROFILE = 23;

	/// <summary>
	/// Entries per scroll-list row; updateList splits the catalog into groups of this size.
	/// </summary>
	protected static int _LINE_MAX_NUM = 6;

	private int		 _faceCount = 0;

	private ReferenceBookFilter _filter = null;
	private ReferenceBookSort _sort = null;
	private ReferenceBookCatalog _catalog = null;

	private DetailBaseView _profileView = null;
	private ScrollListItem _selectItem = null;

	private MovieClip	_filterMc = null;
	private ButtonBase	_filterButton = null;

    private bool _bFadeInOutMode = false;

	//******************************************************************************
	// setup
	//******************************************************************************

	public ListView2( ReferenceBookCatalog catalog, bool bMonsterBookMode, bool bFadeInOutMode ) : base()
	{
		_catalog = catalog;
        this._bFadeInOutMode = bFadeInOutMode;
		// The catalog is refreshed before the header counts are read from it.
		_catalog.update();

		// The first count excludes entries the catalog marks as hatena; the second is the full
		// size.
		int totalCount = _catalog.calcNotHatenaSize();
		string strNotHatenaMessage = MessageManager.getInstance().getMessage( 1145 ) +"：";
		string strNotHatenaNum = (totalCount).ToString() + MessageManager.getInstance().getMessage( 1148 );

		totalCount = _catalog.calcSize();
		string strTotalMessage = MessageManager.getInstance().getMessage( 1147 )+ " ：";
		string strTotalNum = (totalCount).ToString() + MessageManager.getInstance().getMessage( 1148 );

		// _baseMc already exists here, because the base constructor ran the initialize override.
		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.monsDiscoveryTitleMc.titleDt") as TextField,
								   strNotHatenaMessage, "", false, true );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.monsDiscoveryTitleMc.numberDt") as TextField,
								   strNotHatenaNum, "", false, true );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.monsTotalNumTitleMc.titleDt") as TextField,
								   strTotalMessage, "", false, true );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.monsTotalNumTitleMc.numberDt") as TextField,
								   strTotalNum, "", false, true );
								   
		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.titleMc.textDt") as TextField,
								   MessageManager.getInstance().getMessage(949), "", false, true );

		_aPhaseControls[_PHASE_SORT_IDLE]       = new ZnCallback.DefaultCallback( _controlSortIdle );
		_aPhaseControls[_PHASE_FILTER_IDLE]     = new ZnCallback.DefaultCallback( _controlFilterIdle );
		_aPhaseControls[_PHASE_MONSTER_PROFILE] = new ZnCallback.DefaultCallback( _controlMonsterProfile );

		_aPhaseSteps[  _PHASE_SORT_IDLE]       = new ZnCallback.DefaultCallback( _stepSortIdle );
		_aPhaseSteps[  _PHASE_FILTER_IDLE]     = new ZnCallback.DefaultCallback( _stepFilterIdle );
		_aPhaseSteps[  _PHASE_MONSTER_PROFILE] = new ZnCallback.DefaultCallback( _stepMonsterProfile );

		_scrollList = new ScrollList( ((DisplayObjectContainer)_baseMc).getChildByTree("referenceListMc.listMc") as DisplayObjectContainer, new ScrollViewBase.CallbackFunc( cbItemTouch ) );
	}

	public override void release()
	{
		if( _sort != null )
		{
			_sort.release();
		}
		_sort = null;
		if( _filter != null )
		{
			_filter.release();
		}
		_filter = null;
		if( _filterButton != null )
		{
			ButtonManager.getInstance().delButton( _filterButton, true );
			_filterButton = null;
		}
		
		if( _profileView != null )
		{
			_profileView.release();
			_profileView = null;
		}
		if( _scrollList != null )
		{
			_scrollList.release();
			_scrollList = null;
		}

		base.release();
	}
	public override bool control()
	{
		// The base phase logic runs first, then the scroll list and any open profile view; the
		// base result is returned unchanged.
		bool ret = base.control();

		if( _scrollList != null )
		{
			_scrollList.control();
		}
		if( _profileView != null )
		{
			_profileView.control();
		}
		return ret;
	}
		
	protected override void initialize()
	{
		base.initialize();
		// Runs during the base constructor, after base.initialize has created _baseMc.
		_filterMc = ((DisplayObjectContainer)_baseMc).getChildByTree("referenceListMc.filterBtnMc") as MovieClip;
		_filterButton = ButtonManager.getInstance().createButton(((DisplayObjectContainer)_filterMc).getChildByName("sortBtn"),
											  new ZnCallback.ButtonCallback( cbClickFilterButton ),
											  null, null );

		_setZenText(((DisplayObjectContainer)_filterButton.movie).getChildByTree("titleMc.textDt") as TextField,
								   MessageManager.getInstance().getMessage(1242), "", false, true );
	}

	protected override void _stepIn()
	{
		updateList();

        // In fade mode the clip jumps straight to "stay" and the screen fades in, so the base
        // _controlIn moves to phase 3 on its next check; otherwise the "in" animation plays first.
        if (this._bFadeInOutMode)
        {
            ZnUtils.StopLabel(_baseMc, "stay");
            this._faceCount = 1;
            ProcessMain.getInstance().fadeIn(this._faceCount);
        }
        else
        {
            ZnUtils.playLabel(_baseMc, "in");
        }
		// The filter button plays its own "in" animation in either mode.
		ZnUtils.playLabel(_filterMc, "in" );
	}
	
	protected override void _stepOut()
	{
		setEnableSystemButton( false );
	}

	private void _stepSortIdle()
	{
		setEnableSystemButton( false );
		_sort = new ReferenceBookSort( this );
		_sort.open();
	}
	private void _controlSortIdle()
	{
		// Waits until the popup reports it has closed; only a confirmed choice changes the catalog
		// and rebuilds the list. The popup is then released and the view goes back to phase 3.
		if( _sort != null && _sort.m_bClose == true )
		{
			if( _sort.m_bSelected == true )
			{
				_catalog.setSort( _sort.m_selectId );
				updateList();
			}

			_sort.release();
			_sort = null;
			setEnableSystemButton( true );
			_step( 3 );
		}
	}

	private void _stepFilterIdle()
	{
		setEnableSystemButton( false );
		_filter = new ReferenceBookFilter( this );
		_filter.open();
	}
	private void _controlFilterIdle()
	{
		if( _filter != null && _filter.m_bClose == true )
		{
			if( _filter.m_bSelected == true )
			{
				// Same flow as sorting, applying the chosen filter id.
				_catalog.setFilter( _filter.m_selectId );
				updateList();
			}

			_filter.release();
			_filter = null;
			setEnableSystemButton( true );
			_step( 3 );
		}
	}

	private void _stepMonsterProfile()
	{
		_openProfileView();
	}
	private void _controlMonsterProfile()
	{
		// _openProfileView leaves _profileView null for entries that aren't monsters, so that case
		// goes straight back to phase 3.
		if( _profileView == null )
		{
			_step( 3 );
			return;
		}
		// When the detail view is destroyed it is detached, released, and the selection and
		// catalog mode are restored.
		if( _profileView.m_bIsDestroy == true )
		{
			if( _profileView.parent != null )
			{
				_profileView.parent.removeChild( _profileView );
			}
			_profileView.release();
			_profileView = null;
			_restartFromDetailView();
			_step( 3 );
		}
	}

	private void updateList()
	{
		// The list is cleared and scrolled back to the top before it is rebuilt.
		_scrollList.removeListItem();
		_scrollList.resetPosition();

		int itemNum = _catalog.calcSize();

		ArrayList lists = new ArrayList();
		ArrayList aItemInfo = new ArrayList();

		// Rows are filled six at a time and the remainder forms the last row: 14 entries give rows
		// of 6, 6 and 2. The loop stops at the first null entry.
		for ( int i = 0; i < itemNum; ++i )
		{
			ReferenceBookInfoBase info = _catalog.selectByIndex( i );
			if( info == null )
			{
				break;
			}
			aItemInfo.Add( info );

			if( aItemInfo.Count == _LINE_MAX_NUM )
			{
				lists.Add( aItemInfo );
				aItemInfo = new ArrayList();
			}
		}
		if( aItemInfo.Count > 0 )
		{
			lists.Add( aItemInfo );
			aItemInfo = new ArrayList();
		}

		_scrollList.addListItem( lists );

		MessageManager mm = MessageManager.getInstance();

		// The filter button label shows the name of the catalog's current filter.
		if( _filterButton != null )
		{
			_setZenText(((DisplayObjectContainer)_filterButton.movie).getChildByTree("textMc.textDt") as TextField,
									   mm.getMessage( ReferenceBookFilter.getFilterTextId(_catalog.m_filterId) ), "", false, true );
		}
	}

	private void _openProfileView()
	{
		// The catalog switches to setNotHatena(true) before the index is looked up, so the index
		// handed to DetailMonsterView refers to the catalog in that mode. It is switched back when
		// the view closes, or at once for entries that aren't monsters.
		_catalog.setNotHatena( true );
		ReferenceBookInfoBase info = _selectItem.m_selectInfo;

		if( info.isMonster() )
		{
			_profileView = new DetailMonsterView( _catalog, _catalog.selectIndexByInfo( info ) );
		}else
		{
			// Non-monster entries end the touch and undo the catalog mode without opening
			// anything.
			_selectItem.touchEnd();
			_selectItem = null;
			_catalog.setNotHatena( false );
			return;
		}

		addChild( _profileView );
		setEnableSystemButton( false );
	}

	private void _restartFromDetailView()
	{
		setEnableSystemButton( true );
		_catalog.setNotHatena( false );

		// Ends the touch on the row that opened the profile; _selectItem must still be set here.
		_selectItem.touchEnd();
		_selectItem = null;
	}

	/// <summary>
	/// Turns the back button, filter button and scroll list on or off together; the sort, filter
	/// and profile flows turn them off and back on.
	/// </summary>
	public void setEnableSystemButton( bool bEnable )
	{
		if( _backBtn != null )
		{
			_backBtn.enable( bEnable );
		}
		if( _filterButton != null )
		{
			_filterButton.enable( bEnable );
		}
		if( _scrollList != null )
		{
			_scrollList.enable( bEnable );
		}
	}

	//******************************************************************************
	// controll
	//******************************************************************************
	private void cbClickSortButton( ButtonBase btn, AsPoint pos )
	{
		_step( _PHASE_SORT_IDLE );
	}
	private void cbClickFilterButton( ButtonBase btn, AsPoint pos )
	{
		_step( _PHASE_FILTER_IDLE );
	}
	private void cbItemTouch( ScrollViewItemBase item )
	{
		_selectItem = item as ScrollListItem;
		// Entries with no info end the touch without changing phase.
		if( _selectItem.m_selectInfo != null )
		{
			_step( _PHASE_MONSTER_PROFILE );
		}else
		{
			_selectItem.touchEnd();
			_selectItem = null;
		}
	}
}
