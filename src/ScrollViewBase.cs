/*
 * Runs a vertically scrolling list of ScrollViewItemBase entries inside a MovieClip that has
 * children named "listPartsNull", "maskMc", "scrollBarMc", "scrollBarGuideMc" and "scrollBarBgMc".
 * construct registers mouse down, move and up handlers with InputManager. Those handlers feed
 * pointer positions into CalcTouchScroll and send press, tap and long-press events to the items.
 * control() must be called every frame: it runs each item's control, advances the scroll, lays the
 * items out from m_scrollPos and moves the bar to match. When an item reports a touch, this view's
 * input is disabled until the item's end callback (_cbTouchEnd) turns it back on.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

using MovieClipHolder = pumpkin.swf.MovieClipPlayer;

public class ScrollViewBase : EventDispatcherEx
{
	// スクロールの最高速度
	protected const int _ACCEL_MAX = 40;

	// スクロール減速に使う除法変数
	protected const float _DEACCEL_DIV = 10.0f;

	// スクロール減速で最後に減らす値
	protected const float _DEACCEL_SUB = 0.1f;

	// ○フレームで_SCROLL_LENGTHドットになったらスクロール開始判定する
	protected const int _SCROLL_LENGTH = 32;
	protected const int _TOUCH_FRAME = 2;
	// バーの最小サイズ
	protected const int _BAR_MIN_SIZE = 40;
	// アイテム間の余白
	protected const float _LEADING_SIZE = 2.0f;

	// ベースとなるＭＣ
	protected MovieClip _baseMc;

	// アイテム配列
	protected ArrayList _aItem;

	// 有効/無効
	protected bool _bEnable;

	/// <summary>
	/// Shared scroll state read and written by the input handlers, the layout and the bar code;
	/// m_scrollPos goes negative as the list moves up, ranging down to -m_scrollSize when the bar
	/// is dragged.
	/// </summary>
	protected CalcTouchScroll _calcTouchScroll;
	// スクロールバーの位置保存
	protected float _barPos;
	// タッチ押している
	protected bool _bDown;
	// スクロールバーをタッチしているか
	protected bool _bBarTouch;
	// スクロールバー自体を押しているか
	protected bool _bBarButton;

	// タッチコールバック
	public delegate void CallbackFunc(ScrollViewItemBase item);
	/// <summary>
	/// Owner callbacks, invoked only through _cbTouchStart, _cbLongTouchStart and
	/// _cbTouchDownStart, and only for items whose m_bCallback is true.
	/// </summary>
	protected CallbackFunc _cbTouch;
	protected CallbackFunc _cbLongTouch;
	protected CallbackFunc _cbTouchDown;

    /// <summary>
    /// Both values are read only when construct registers with InputManager, so changing them
    /// afterwards does not alter that registration.
    /// </summary>
    protected int _cbtType;
	protected int _inputPrio;

	// Itemを押していた場合は記憶しておく
	protected int _touchItemIdx;

	/// <summary>
	/// Leaves every field unset; construct must run before any other member is used.
	/// </summary>
	public ScrollViewBase() {}
	public ScrollViewBase(DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch = null, CallbackFunc cbTouchDown = null, int cbtType = 0)
	{
		construct(baseMc, cbTouch, cbLongTouch, cbTouchDown, cbtType);
	}
	/// <summary>
	/// baseMc must be a MovieClip. If it has "listPartsNull", that clip is masked by "maskMc",
	/// which must then exist. The view starts enabled.
	/// </summary>
	public virtual void construct(DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch = null, CallbackFunc cbTouchDown = null, int cbtType = 0)
	{
		_baseMc = baseMc as MovieClip;
		_cbTouch = cbTouch;
		_cbLongTouch = cbLongTouch;
		_cbTouchDown = cbTouchDown;
        _cbtType = cbtType;

		_aItem = new ArrayList();
		_calcTouchScroll = new CalcTouchScroll();

		MovieClip listPartsMc = _baseMc.getChildByNameNullable("listPartsNull") as MovieClip;

		if(listPartsMc != null)
		{
			MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
			maskMc.setHalfTexelShift(true);
			listPartsMc.setMask(maskMc);
		}
		InputManager.getInstance().addMouseCallback(this, _cbtType, _cbMouseMove, null, _cbMouseUP, _cbMouseDown, _inputPrio);
		_bEnable = true;
	}
	
	/// <summary>
	/// Unregisters input, gives up exclusive input if this view holds it, and releases every item;
	/// _aItem is null afterwards, so control and reset must not run after this.
	/// </summary>
	public override void release()
	{
		InputManager.getInstance().delMouseCallback(this);
		if(InputManager.getInstance().m_onlyUseMode == this) InputManager.getInstance().m_onlyUseMode = null;
		
		int itemNum = _aItem.Count;
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.release();
		}
		_aItem = null;
		_cbTouch = null;
		_cbLongTouch = null;
		_cbTouchDown = null;
	}

	/// <summary>
	/// Calls InputManager only when the state actually changes.
	/// </summary>
	public virtual void enable(bool bEnable)
	{
		if(_bEnable != bEnable)
		{
			_bEnable = bEnable;
			InputManager.getInstance().enableMouseCallback(this, _bEnable);
		}
	}

	/// <summary>
	/// Items update before the scroll, so hover checks in item.control see last frame's positions.
	/// </summary>
	public virtual void control()
	{
		// アイテムコントロール
		int itemNum = _aItem.Count;
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.control();
		}
		
		_dragControl();
	}
	/// <summary>
	/// Releases every item and scrolls back to the top before recomputing the layout and the bar.
	/// </summary>
	public virtual void reset()
	{
		int itemNum = _aItem.Count;
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.release();
		}
		_aItem = new ArrayList();
		_calcTouchScroll.m_scrollPos = 0;
		_updateItemList();
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual void _addItem(ScrollViewItemBase item)
	{
		// Adding an item that is already in the list does nothing. Otherwise the item is wired to
		// this view's touch handlers, its sprite goes under listPartsNull, and the layout and bar
		// are recomputed at once.
		if(AScomp.indexOf(_aItem, item) == -1)
		{
			item.setTouchCallback(_cbTouchStart, _cbLongTouchStart, _cbTouchDownStart, _cbTouchEnd);
			_aItem.Add(item);
			DisplayObjectContainer partMc = _baseMc.getChildByName("listPartsNull") as DisplayObjectContainer;
			partMc.addChild(item.m_sprite);
			_updateItemList();
		}
	}
	// 魔人クエストにスクロールビューでフッタ封印状態を表示しているので、releaseを呼び出さない場合があります
	protected virtual void _removeItem(ScrollViewItemBase item, bool bRelease)
	{
		// Removing only drops the item from the list; it does not re-lay out or recompute the bar,
		// and the sprite stays on screen unless bRelease releases the item.
		int idx = AScomp.indexOf(_aItem, item);
		if(idx == -1) return;
		_aItem.Remove(item);
		if(bRelease) item.release();
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual void _updateItemList()
	{
		// Scrollable distance is the content height minus the visible height, where visible height
		// is the mask height minus listPartsNull.y. Example: content 1000, mask 600, list y 50
		// gives 450; per = 0.45, so with a 500 guide the bar is 275 tall, never less than 40. If
		// the content fits, the bar fills the guide and the scroll size is 0.
		float allSize = _itemControl();
		float scrollSize = allSize - (((_baseMc.getChildByName("maskMc") as MovieClip).height) - ((_baseMc.getChildByName("listPartsNull") as MovieClip).y));
		if(scrollSize <= 0)
		{
			scrollSize = 0;
			_baseMc.getChildByName("scrollBarMc").height = _baseMc.getChildByName("scrollBarGuideMc").height;
		}
		else
		{
			float per = scrollSize / allSize;
			_baseMc.getChildByName("scrollBarMc").height = UnityEngine.Mathf.Max(_BAR_MIN_SIZE, _baseMc.getChildByName("scrollBarGuideMc").height * (1 - per));
		}
		_calcTouchScroll.setScrollSize(scrollSize);
		_updateScrollBar();
	}

	protected virtual void _updateScrollBar()
	{
		DisplayObject barMc = _baseMc.getChildByName("scrollBarMc");
		DisplayObject guideMc = _baseMc.getChildByName("scrollBarGuideMc");
		DisplayObject bgMc = _baseMc.getChildByName("scrollBarBgMc");

		if(_calcTouchScroll.m_scrollSize > 0)
		{
			// Maps the scroll position onto the guide's free range. Example: pos -225, size 450,
			// guide 500 at y 100, bar 275 gives 0.5 * 225 + 100 = 212.5; the two checks below
			// clamp the bar inside the guide.
			barMc.y = (-_calcTouchScroll.m_scrollPos / _calcTouchScroll.m_scrollSize) * (guideMc.height - barMc.height) + guideMc.y;
			if(barMc.y < guideMc.y)
			{
				barMc.y = guideMc.y;
			}
			if(barMc.y + barMc.height - guideMc.y >= guideMc.height)
			{
				barMc.y = guideMc.height - barMc.height + guideMc.y;
			}
			bgMc.visible = barMc.visible = true;
		}
		else
		{
			barMc.y = guideMc.y;
			// With nothing to scroll, the bar and its background are hidden.
			bgMc.visible = barMc.visible = false;
		}
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual bool _cbMouseDown(CEvent cevent)
	{
		// An empty list ignores presses. A drag starts only on the guide or inside the mask, but
		// the touched item index is recorded for any press.
		if(_aItem.Count > 0)
		{
			AsPoint pos = InputManager.getInstance().getPoint();
			bool bGuide = AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarGuideMc"), pos.x, pos.y);
			if(bGuide || AScomp.hitTestPoint(_baseMc.getChildByName("maskMc"), pos.x, pos.y))
			{
				_bDown = true;
				_calcTouchScroll.touchStart(pos.y);
				_barPos = _baseMc.getChildByName("scrollBarMc").y;
				_bBarTouch = bGuide;
				_bBarButton = AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarMc"), pos.x, pos.y);
				// Items get the touch-down and hover state right at the press.
				_touchDown();
				_onMouse(false);
			}
			_touchItemIdx = _getTouchIdx();
		}
		return false;
	}
	protected virtual bool _cbMouseMove(CEvent cevent)
	{
		AsPoint pos = InputManager.getInstance().getPoint();
		if(_bDown)
		{
			if(_bBarTouch)
			{
				// Bar dragging works only when the press landed on the bar itself; the bar's
				// offset in the guide is turned into a scroll position. Example: range 500 - 275 =
				// 225 and offset 112.5 give scrollPos -0.5 * 450 = -225.
				if(_bBarButton && _calcTouchScroll.m_scrollSize != 0)
				{
					float moveY = pos.y - _calcTouchScroll.m_dragStartPos;
					float tmpPos = _barPos + moveY - _baseMc.getChildByName("scrollBarGuideMc").y;
					float guideHeight = _baseMc.getChildByName("scrollBarGuideMc").height;
					float barHeight = _baseMc.getChildByName("scrollBarMc").height;
					float rangeLength = (guideHeight - barHeight);
					if(tmpPos < 0) tmpPos = 0;
					else if(tmpPos > rangeLength) tmpPos = rangeLength;
					_calcTouchScroll.m_scrollPos = -((tmpPos / rangeLength) * _calcTouchScroll.m_scrollSize);
				}
			}
			else
			{
				// touchMove says whether the drag continues. Once CalcTouchScroll flags scrolling,
				// hover is cleared from every item.
				_bDown = _calcTouchScroll.touchMove(pos.y);
				_onMouse(_calcTouchScroll.m_bScroll);
			}
			// Takes exclusive input while the press is held; mouse up hands it back.
			InputManager.getInstance().m_onlyUseMode = this;
		}
		return false;
	}
	protected virtual bool _cbMouseUP(CEvent cevent)
	{
		if(_bDown)
		{
			_bDown = false;
			_onMouse(true);
			
			AsPoint pos = InputManager.getInstance().getPoint();

			if(_bBarTouch)
			{
				// A tap on the guide outside the bar pages by 5% of the scroll size toward the
				// tap. Example: size 450 moves 22.5, up when the tap is above the bar and down
				// when below. The bar's y is turned into global space to match the pointer.
				if(!_bBarButton && AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarGuideMc"), pos.x, pos.y))
				{
					AsPoint barPos = new AsPoint(_baseMc.localToGlobal(new AsPoint(0, _baseMc.getChildByName("scrollBarMc").y).v));
					float addPos = _calcTouchScroll.m_scrollSize * (0.05f);
					if(barPos.y > pos.y)
					{
						_calcTouchScroll.m_scrollPos += addPos;
					}
					else if(barPos.y + _baseMc.getChildByName("scrollBarMc").height < pos.y)
					{
						_calcTouchScroll.m_scrollPos -= addPos;
					}
				}
			}
			else
			{
				// Only when touchEnd returns true is the release treated as a tap. If an item was
				// under the press, that item's touchStart fires even when the release point misses
				// it; otherwise every item is hit-tested at the release point.
				if(_calcTouchScroll.touchEnd(pos.y) == true)
				{
					if(_touchItemIdx != -1)
					{
						// Item部分を押していたか
						ScrollViewItemBase item = _aItem[_touchItemIdx] as ScrollViewItemBase;
						if(item.touch(InputManager.getInstance().getPoint()) == false)
						{
							item.touchStart();
						}
					}
					else
					{
						_touch();
					}
				}
			}
			InputManager.getInstance().m_onlyUseMode = null;
		}
		return false;
	}
	/// <summary>
	/// Stops at the first item whose touch reports a hit, so overlapping items never both respond.
	/// </summary>
	protected virtual void _touch()
	{
		int itemNum = _aItem.Count;
		AsPoint pos = InputManager.getInstance().getPoint();
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			if(item.touch(pos)) break;
		}
	}
	/// <summary>
	/// Gives up exclusive input before the long-touch callback, which may remove items.
	/// </summary>
	protected virtual void _longTouch()
	{
		int itemNum = _aItem.Count;
		AsPoint pos = InputManager.getInstance().getPoint();
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			if(item.longTouch(pos))
			{
				// 削除する可能性あるためオンリーMCをNULLにしておく
				InputManager.getInstance().m_onlyUseMode = null;
				break;
			}
		}
	}
	protected virtual void _touchDown()
	{
		int itemNum = _aItem.Count;
		AsPoint pos = InputManager.getInstance().getPoint();
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			if(item.touchDown(pos)) break;
		}
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual void _cbTouchStart(ScrollViewItemBase item)
	{
		// Disables this view's input before calling the owner, so a second tap cannot fire until
		// _cbTouchEnd runs.
		if(_cbTouch != null && item.m_bCallback == true)
		{
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbTouch(item);
		}
	}
	protected virtual void _cbLongTouchStart(ScrollViewItemBase item)
	{
		if(_cbLongTouch != null && item.m_bCallback == true)
		{
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbLongTouch(item);
		}
	}
	protected virtual void _cbTouchDownStart(ScrollViewItemBase item)
	{
		if(_cbTouchDown != null && item.m_bCallback == true)
		{
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbTouchDown(item);
		}
	}
	/// <summary>
	/// Re-lays out in case the item changed size, and restores input to _bEnable rather than true,
	/// so a view disabled meanwhile stays off.
	/// </summary>
	protected virtual void _cbTouchEnd(ScrollViewItemBase item)
	{
		_updateItemList();
		InputManager.getInstance().enableMouseCallback(this, _bEnable);
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual void _onMouse(bool bScroll)
	{
		// With bScroll false, each item's hover follows the pointer; with true, hover is cleared
		// from all items.
		int itemNum = _aItem.Count;
		if(!bScroll)
		{
			AsPoint pos = InputManager.getInstance().getPoint();
			for(int i = 0; i < itemNum; i++)
			{
				ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
				item.onMouse(pos);
			}
		}else
		{
			for(int i = 0; i < itemNum; i++)
			{
				ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
				item.offMouse();
			}
		}
	}

	// 座標指定で一番前にあるアイテムを返す
	protected virtual int _getTouchIdx()
	{
		// Returns the first item in list order whose area contains the pointer.
		int itemNum = _aItem.Count;
		AsPoint pos = InputManager.getInstance().getPoint();
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			if(item.isTouch(pos)) return i;
		}
		return -1;
	}
	///////////////////////////////////////////////////////////////////////

	// スクロールコントロール
	protected virtual void _dragControl()
	{
		// A long touch is acted on only on the frame CalcTouchScroll flags it.
		_calcTouchScroll.control();
		if(_calcTouchScroll.m_bLongTouch)
		{
			_longTouch();
		}
		_itemControl();
		_updateScrollBar();
	}
	
	// スクロールに合わせてアイテム座標変更
	protected virtual float _itemControl()
	{
		// Stacks items top-down from m_scrollPos with a 2-unit gap. Example: sizes 100 and 80 put
		// them at pos and pos + 102 and return 182, with no trailing gap; an empty list returns 0.
		// Each item is detached while its rect lies wholly outside 0 to 576 and reattached
		// otherwise.
		float ofs = 0;
		float space = 0;
		int itemNum = _aItem.Count;
		for(int i = 0; i < itemNum; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			ofs += space;
			item.m_sprite.y = _calcTouchScroll.m_scrollPos + ofs;
			// 落としてもいいかチェック
			Rectangle chkRect = item.m_rect;
			if(chkRect.bottom < 0 || chkRect.top > 576)
			{
				item.removeParent();
			}else
			{
				item.setParent(_baseMc.getChildByName("listPartsNull") as MovieClip);
			}
			ofs += item.m_size;
			space = _LEADING_SIZE;
		}
		return ofs;
	}
}
