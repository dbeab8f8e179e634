/*
 * Connects a SideScrollBehaviour carousel to a SideScrollPageTransitionMenu of page buttons and
 * arrows. Arrow and page-button clicks become SideScrollLogicTransition moves. Every move,
 * scripted or dragged, first disables the menu and unfocuses all items. When motion ends, the
 * centre item and its menu button are focused and the menu returns to the last requested enable
 * state. control must be called each frame to advance the behaviour and every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;

public class SideScrollController {
	private ISideScrollSetting								_setting;
	private List<ISideScrollItem>						_aSideScrollItem;
	private bool								_bEnable = true;
	private SideScrollPageTransitionMenu	_transitionMenu;
	private SideScrollBehaviour					_behaviour;

	public event Action< ISideScrollItem >	m_itemFocused		= ( ISideScrollItem a ) => {};
	public event Action< ISideScrollItem, MovieClip >	m_itemButtonNewed	= ( ISideScrollItem a, MovieClip b ) => {};

	public SideScrollController( ISideScrollSetting setting, List< ISideScrollItem > aSideScrollItem, SideScrollPageTransitionMenu pageView, Action<List< SideScrollPageButton >> cbButtonCreted ) {
		_setting		= setting;
		_aSideScrollItem		= aSideScrollItem;

		_transitionMenu	= pageView;
		_transitionMenu.m_pageButtonNewed		+= _pageViewPageButtonNewed;
		_transitionMenu.m_pageButtonClicked		+= _pageViewPageButtonClicked;
		_transitionMenu.m_leftArrowButtonClicked	+= _pageViewLeftButtonClicked;
		_transitionMenu.m_rightArrowButtonClicked	+= _pageViewRightButtonClicked;

		// Requires a non-empty list, since the first item's id selects the menu's initial page and
		// First throws otherwise.
		_transitionMenu.initialize( aSideScrollItem.First().m_id );

		cbButtonCreted( _transitionMenu.m_aHeaderButton );

		// Built without mouse control, so input has to be forwarded through initializeMouseMove,
		// mouseMove and endMouseMove.
		_behaviour = new SideScrollBehaviour( _setting, _aSideScrollItem );
		_behaviour.m_moveStarted	+= _behaviourMoveStarted;
		_behaviour.m_moveEnded		+= _behaviourMoveEnded;
	}

	private void _onFocused( ISideScrollItem scrollItem) {
		m_itemFocused( scrollItem );
	}

	/// <summary>
	/// Nulling each part makes repeated calls skip it; control, movePage and the mouse methods must
	/// not be called after this.
	/// </summary>
	public void release() {
		if( _transitionMenu != null ) {
			_transitionMenu.release();
			_transitionMenu = null;
		}
		if( _behaviour != null ) {
			_behaviour.release();
			_behaviour = null;
		}
		m_itemFocused = null;
		m_itemButtonNewed = null;
	}

	public void control() {
		_behaviour.control();
		_aSideScrollItem.ForEach( p => p.control() );
	}
	
	public void enable( bool bEnable ) {
		_bEnable = bEnable;
		// _bEnable is stored so that the end of each move restores the menu to it instead of
		// enabling it unconditionally.
		if( _behaviour != null ) {
			_behaviour.enable( bEnable );
		}
		if( _transitionMenu != null ) {
			_transitionMenu.enable( bEnable );
		}
	}

	public void updateNew( bool bNew, string id ) {
		_transitionMenu.updateNew( bNew, id );
	}

	/// <summary>
	/// Uses the same pre-move steps as the click handlers, with a caller-supplied logic.
	/// </summary>
	public void movePage( ISideScrollLogic logic ) {
		_transitionMenu.enable( false );
		_unfocusAll();
		_behaviour.move( logic );
	}

	public bool initializeMouseMove( CEvent e ) {
		return _behaviour.initializeMouseMove( e );
	}

	public bool mouseMove( CEvent e ) {
		return _behaviour.mouseMove( e );
	}

	public bool endMouseMove( CEvent e ) {
		return _behaviour.endMouseMove( e );
	}

	private void _pageViewLeftButtonClicked() {
        _transitionMenu.enable( false );
		_unfocusAll();
		// The left arrow requests +1 page and the right arrow -1, each moving one item width per
		// page.
		ISideScrollLogic logic = _createMoveLogic( 1, _setting.m_itemWidth );
		_behaviour.move( logic );
	}
	
	private void _pageViewRightButtonClicked()
    {
        _transitionMenu.enable( false );
		_unfocusAll();
		ISideScrollLogic logic = _createMoveLogic( -1, _setting.m_itemWidth );
		_behaviour.move( logic );
	}

	private void _pageViewPageButtonNewed( ISideScrollItem item, MovieClip buttonRootMc ) {
		m_itemButtonNewed( item, buttonRootMc );
	}

	/// <summary>
	/// Looks for the clicked id from the centre item toward the clicked side, wrapping around, then
	/// moves by centerIndex minus the found index; for example, centre 1 and found 3 give -2, and
	/// clicking the centre item gives 0, so nothing moves.
	/// </summary>
	private void _pageViewPageButtonClicked( string clickedItemId, SideScrollPageTransitionMenu.ClickPlacement clickPlace ) {
		if( clickPlace == SideScrollPageTransitionMenu.ClickPlacement.None ) {
			return;
		}
		ISideScrollItem centerItem = _behaviour.centerItem();
		int centerIndex = _aSideScrollItem.IndexOf( centerItem );
		int clickedItemIndex;
		if( clickPlace == SideScrollPageTransitionMenu.ClickPlacement.Left ) {
			ISideScrollItem item = _searchLeft( centerIndex, clickedItemId );
			clickedItemIndex = _aSideScrollItem.IndexOf( item );
		} else {
			ISideScrollItem item = _searchRight( centerIndex, clickedItemId );
			clickedItemIndex = _aSideScrollItem.IndexOf( item );
		}

		int clickedIndex = centerIndex - clickedItemIndex;
		if( clickedIndex != 0 ) {
			_transitionMenu.enable( false );
			_unfocusAll();
			ISideScrollLogic logic = _createMoveLogic( clickedIndex, _setting.m_itemWidth );
			_behaviour.move( logic );
		}
	}

	/// <summary>
	/// Scans from baseIndex to the end, then from 0 up to baseIndex, so the nearest match to the
	/// right with wrap-around wins; returns null when no id matches.
	/// </summary>
	private ISideScrollItem _searchRight( int baseIndex, string targetId ) {
		ISideScrollItem retItem = null;
		for( int i = baseIndex; i < _aSideScrollItem.Count; i++ ) {
			if( _aSideScrollItem[ i ].m_id == targetId ) {
				retItem = _aSideScrollItem[ i ];
				break;
			}
		}
		if( retItem == null ) {
			for( int i = 0; i < baseIndex; i++ ) {
				if( _aSideScrollItem[ i ].m_id == targetId ) {
					retItem = _aSideScrollItem[ i ];
					break;
				}
			}
		}
		return retItem;
	}

	/// <summary>
	/// Mirror of _searchRight: scans down from baseIndex to 0, then from the last index down to
	/// just above baseIndex.
	/// </summary>
	private ISideScrollItem _searchLeft( int baseIndex, string targetId ) {
		ISideScrollItem retItem = null;
		for( int i = baseIndex; i >= 0; i-- ) {
			if( _aSideScrollItem[ i ].m_id == targetId ) {
				retItem = _aSideScrollItem[ i ];
				break;
			}
		}
		if( retItem == null ) {
			for( int i = _aSideScrollItem.Count - 1; i > baseIndex; i-- ) {
				if( _aSideScrollItem[ i ].m_id == targetId ) {
					retItem = _aSideScrollItem[ i ];
					break;
				}
			}
		}
		return retItem;
	}

	private void _behaviourMoveStarted() {
		_transitionMenu.enable( false );
		_unfocusAll();
	}

	/// <summary>
	/// item is the behaviour's centre item at the moment motion stopped.
	/// </summary>
	private void _behaviourMoveEnded( ISideScrollItem item) {
		item.focus();
		_transitionMenu.focus( item );
		_transitionMenu.enable( _bEnable );
		_onFocused( item );
	}

	private void _unfocusAll() {
		_aSideScrollItem.ForEach( p => p.unFocus() );
		_transitionMenu.unfocus();
	}

	private ISideScrollLogic _createMoveLogic( int page, float ammount ) {
		return new SideScrollLogicTransition( page, ammount );
	}
}
