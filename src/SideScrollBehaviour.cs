/*
 * Drives a looping horizontal carousel: the items form a ring, and each frame the current page and
 * its neighbours are placed around the scroll offset kept by SideScrollCalcPageTouchScroll. Motion
 * comes either from drags, fed to touchStart, touchMove and touchEnd through mouse callbacks or
 * the public mouse methods, or from an ISideScrollLogic started by move, which blocks new drags
 * until it ends. control must be called every frame; it advances the logic or wraps the page by
 * distance, then lays the items out. m_moveStarted and m_moveEnded report motion, and the end
 * event carries the item nearest the centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class SideScrollBehaviour {
	private readonly ISideScrollSetting _setting;
	private readonly List< ISideScrollItem > _aItem;
	/// <summary>
	/// Offset relative to the current page: 0 puts the current page at the origin, and a negative
	/// value pulls the next page in.
	/// </summary>
	private SideScrollCalcPageTouchScroll _calcTouchScroll = new SideScrollCalcPageTouchScroll();
	private ISideScrollLogic _logic;
	private bool	_bEnable = true;
	private bool _bReleased;
	private bool _bDown;
	private bool _bLogicExecuting;
	private bool _bMoveStarted;
	/// <summary>
	/// _page indexes _aItem and is kept within 0..Count-1; _fromPage is the page where a scripted
	/// move began.
	/// </summary>
	private int _page;
	private int _fromPage;

	private bool _bControlMouse;
	private Vector2 _moveStartPoint;

	public event Action m_moveStarted = () => {};
	public event Action< ISideScrollItem > m_moveEnded = ( ISideScrollItem a ) => {};

	public SideScrollBehaviour( ISideScrollSetting setting, List< ISideScrollItem > aTarget, bool bControlMouse = false ) {
		_calcTouchScroll.m_onAccelStarted += _onMoveStarted;
		_calcTouchScroll.m_onStopped += _onMoveEnded;
		_setting = setting;
		// Copies the caller's list, so later changes to that list do not alter the ring.
		_aItem = new List< ISideScrollItem >( aTarget );

		// _initialize reads _setting, so it must run after the field is assigned.
		_initialize();

		_bControlMouse = bControlMouse;
		if( bControlMouse ) {
			InputManager input = InputManager.getInstance();
			InputManager.InputCallbackFunc mouseUpCallback = _cbMouseUp;
			input.addMouseCallback( this, 0, _cbMousemove, null, mouseUpCallback, _cbMouseDown, 0 );
		}
	}

	private void _onMoveStarted() {
		m_moveStarted();
	}

	private void _onMoveEnded() {
		ISideScrollItem itemCenter = centerItem();
		m_moveEnded( itemCenter );
	}

	/// <summary>
	/// Once _bReleased is set, control, enable and the mouse handlers return early.
	/// </summary>
	public void release() {
		if( _bReleased ) {
			return;
		}
		_bReleased = true;
		_aItem.Clear();
		_calcTouchScroll.release();
		_calcTouchScroll = null;
		if( _bControlMouse ) {
			InputManager.getInstance().delMouseCallback( this );
		}
		m_moveStarted = null;
		m_moveEnded = null;
	}

	public void control() {
		if( _bReleased ) {
			return;
		}

		// ロジック呼び出しは Path 処理より先
		SideScrollTransitionTransitionData transition = _bLogicExecuting ? _logicMoveProcess( _calcTouchScroll ) : null;
		_calcTouchScroll.control();

		// Distance-based page wrapping applies only to drags; during a scripted move,
		// _logicMoveProcess sets _page from the logic's moved page count.
		if( !_bLogicExecuting ) {
			_transitionPage( _calcTouchScroll );
		}

		TransitionVector vector = _calculateVector( _calcTouchScroll );
		_moveCore( vector, _calcTouchScroll );

		// The end is reported only after layout, so m_moveEnded sees the final frame's positions.
		if( transition != null && transition.m_bEnded ) {
			_onLogicMoveEnded();
		}
	}

	public void enable( bool bEnable ) {
		if( _bReleased ) {
			return;
		}
		_bEnable = bEnable;
		if( _bControlMouse ) {
			InputManager.getInstance().enableMouseCallback( this, bEnable );
		}
	}

	enum TransitionVector {
		None,
		Next,
		Prev
	}

	/// <summary>
	/// Saves the start page because each update computes the page as _fromPage plus the logic's
	/// moved pages; drags stay blocked until _onLogicMoveEnded.
	/// </summary>
	public void move( ISideScrollLogic logic ) {
		_bLogicExecuting = true;
		_fromPage = _page;
		_logic = logic;
		logic.start( _calcTouchScroll.m_scrollPos );
		_onMoveStarted();
	}

	/// <summary>
	/// Returns the item whose m_globalX is closest to m_globalCenter; on a tie the earlier item
	/// wins because of the &lt;=, and Aggregate throws on an empty list.
	/// </summary>
	public ISideScrollItem centerItem() {
		return _aItem.Aggregate( ( l, r ) => Mathf.Abs( _setting.m_globalCenter - l.m_globalX ) <= Mathf.Abs( _setting.m_globalCenter - r.m_globalX ) ? l : r );
	}

	private void _initialize() {
		_calcTouchScroll.m_columnSize = _setting.m_itemWidth;


		_aItem.ForEach( p => p.setParant( _setting.m_parent ) );
		// Starts every item at x = 10 × itemWidth; for example, a width of 200 gives 2000.
		_aItem.ToList().ForEach( p => p.x = _setting.m_itemWidth * 10 ); // 表示領域外
	}

	private SideScrollTransitionTransitionData _logicMoveProcess( CalcPageTouchScroll calcTouchScroll ) {
		SideScrollTransitionTransitionData transitionData = _logic.update();
		// With 5 items, _fromPage 4 and m_movedPage 1 gives 5, which wraps to 0; page 0 minus 1
		// wraps to 4.
		_page = _fromPage + transitionData.m_movedPage;
		if( _page >= _aItem.Count ) {
			_page = 0;
		} else if( _page < 0 ) {
			_page = _aItem.Count - 1;
		}
		// The offset is set to the negated leftover distance that the logic reports.
		calcTouchScroll.m_scrollPos = -transitionData.m_subtractedPagesPoint;

		return transitionData;
	}

	/// <summary>
	/// Puts the current item at the offset with the previous and next items one width to each side;
	/// while moving, a fourth item is added beyond the neighbour on the revealed side if that
	/// neighbour's edge is still within 0..1024, and every other item is hidden.
	/// </summary>
	private void _moveCore( TransitionVector vector, CalcPageTouchScroll calcTouchScroll ) {
		ISideScrollItem itemPrev  = _prevPage( _page );
		ISideScrollItem itemCenter = _currentPage( _page );
		ISideScrollItem itemNext  = _nextPage( _page );

		itemPrev.x		= _calcTouchScroll.m_scrollPos - _setting.m_itemWidth;
		itemCenter.x	= _calcTouchScroll.m_scrollPos;
		itemNext.x		= calcTouchScroll.m_scrollPos + _setting.m_itemWidth;

		var aVisible = new List< ISideScrollItem >{ itemPrev, itemCenter, itemNext };
		// Example: offset -50 and width 200 place prev at -250, centre at -50 and next at 150,
		// with vector Next.
		if( vector == TransitionVector.Next ) {
			if( itemNext.m_right <= 1024f ) {
				ISideScrollItem prevItem = _nextPage( itemNext );
				prevItem.x = itemNext.x + _setting.m_itemWidth;
				aVisible.Add( prevItem );
			}
		} else if( vector == TransitionVector.Prev ) {
			if( itemPrev.m_left >= 0f ) {
				ISideScrollItem nextItem = _prevPage( itemPrev );
				nextItem.x = itemPrev.x - _setting.m_itemWidth;
				aVisible.Add( nextItem );
			}
		}

		aVisible.ForEach( p => p.visible( true ) );
		_aItem.Except( aVisible ).ToList().ForEach( p => p.visible( false ) );
	}

	private int _pageOf( ISideScrollItem item ) {
		return _aItem.IndexOf( item );
	}

	private ISideScrollItem _prevPage( ISideScrollItem item ) {
		int index = _aItem.IndexOf( item );
		return _prevPage( index );
	}

	private ISideScrollItem _prevPage( int page ) {
		int prevIndex = page - 1;
		return prevIndex < 0 ? _aItem.Last() : _aItem[ prevIndex ];
	}

	private ISideScrollItem _currentPage( int page ) {
		return _aItem[ page ];
	}

	private ISideScrollItem _nextPage( ISideScrollItem item ) {
		int index = _pageOf( item );
		return _nextPage( index );
	}

	private ISideScrollItem _nextPage( int page ) {
		int nextIndex = page + 1;
		return nextIndex >= _aItem.Count ? _aItem.First() : _aItem[ nextIndex ];
	}

	private void _transitionPage( CalcPageTouchScroll calcScroll ) {
		if( _bLogicExecuting ) {
			return;
		}
		// A drag that reaches a full width left (for example -200 with width 200) adjusts the
		// offset by +width and advances the page, wrapping to 0 past the end; the mirror case
		// steps back and wraps to the last page.
		if( calcScroll.m_scrollPos <= -_setting.m_itemWidth ) {
			calcScroll.setAdjustScrollPos( _setting.m_itemWidth );
			_page++;
			if( _page >= _aItem.Count ) {
				_page = 0;
			}
		} else if( calcScroll.m_scrollPos >= _setting.m_itemWidth ) {
			calcScroll.setAdjustScrollPos( -_setting.m_itemWidth );
			_page--;
			if( _page < 0 ) {
				_page = _aItem.Count - 1; 
			}
		}
	}

	/// <summary>
	/// Chooses the direction from the offset's sign; exactly 0 gives None.
	/// </summary>
	private TransitionVector _calculateVector( CalcPageTouchScroll calcScroll ) {
		if( calcScroll.m_scrollPos < 0f ) {
			return TransitionVector.Next;
		}
		if( calcScroll.m_scrollPos > 0f ) {
			return TransitionVector.Prev;
		}
		return TransitionVector.None;
	}

	/// <summary>
	/// Lets drags start again and reports the end with the current centre item.
	/// </summary>
	private void _onLogicMoveEnded() {
		if( _bReleased ) {
			return;
		}
		_bLogicExecuting = false;
		_onMoveEnded();
	}

	/// <summary>
	/// Entry points for callers that forward their own input events instead of relying on the
	/// InputManager callbacks registered when bControlMouse is true.
	/// </summary>
	public bool initializeMouseMove( CEvent e ) {
		// 入力し直し
		return _cbMouseDown( e );
	}

	public bool mouseMove( CEvent e ) {
		return _cbMousemove( e );
	}

	public bool endMouseMove( CEvent e ) {
		return _cbMouseUp( e );
	}

	// マウスダウン
	private bool _cbMouseDown( CEvent e ) {
		// No drag can begin during a scripted move, while disabled or after release, and a press
		// on a button is left to that button.
		if( _bReleased || _bLogicExecuting || !_bEnable ) {
			return false;
		}
		AsPoint point = InputManager.getInstance().getPoint();

		// ボタンは無視
		if( ButtonManager.getInstance().isButton( point.x, point.y ) ) {
			return false;
		}

		// The start of motion is reported only on the first move event whose point differs from
		// this press point.
		_bMoveStarted = false;
		_moveStartPoint = point.v;

		_bDown = true;
		_calcTouchScroll.touchStart( point.x );
		return true;
	}

	// マウスムーブ
	private bool _cbMousemove( CEvent e ) {
		if( _bReleased || !_bDown ) {
			return false;
		}

		AsPoint point = InputManager.getInstance().getPoint();
		if( !_bMoveStarted && _moveStartPoint != point.v ) {
			_bMoveStarted = true;
			_onMoveStarted();
		}

		// touchMove's result decides whether the drag continues; once it is false, later moves and
		// the release are ignored.
		_bDown = _calcTouchScroll.touchMove( point.x );
		return true;
	}

	// マウスアップ
	private bool _cbMouseUp( CEvent e ) {
		if( _bReleased || !_bDown ) {
			return false;
		}
		_bDown = false;
		AsPoint point = InputManager.getInstance().getPoint();
		_calcTouchScroll.touchEnd( point.x );
		return true;
	}
}
