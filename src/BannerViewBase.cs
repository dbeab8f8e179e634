/*
 * Lays pages side by side and slides between them. The constructor looks the mask, the move clip
 * and the two page buttons up by name and hands them to _initialize, which subclasses can
 * override. Each added item is placed at the current item count times its own width. _pageIndex
 * picks the page, and control eases the move clip towards the negative sum of the widths before
 * that page. A press on the base records x and arms _bDown; the release turns the page or counts
 * as a tap, decided by how far the pointer moved.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 横にめくるバナー表示
/// Written from its subclasses (ExpeditionBanner, the how-to window's page view): items of
/// BannerViewItemBase side by side in the move clip, one page shown at a time under the mask.
/// A swipe or the right and left buttons turn the page; a tap goes to the page's item and so to
/// the touch callback. Input is taken at the level m_inputLevel.
/// </summary>
public class BannerViewBase : ScrollViewBase
{
	/// <summary>
	/// Horizontal travel in pixels from press to release that counts as a swipe; anything shorter
	/// is a tap.
	/// </summary>
	private const float _SWIPE_LENGTH = 30f;

	protected MovieClip _moveMc;
	protected ButtonBase _rightBtn;
	protected ButtonBase _leftBtn;
	protected int _pageIndex;
	/// <summary>
	/// Pointer x at the press, compared with the x at release.
	/// </summary>
	private float _downX;

	public BannerViewBase(DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch) : base()
	{
		DisplayObjectContainer mc = baseMc as DisplayObjectContainer;
		_initialize(baseMc, cbTouch, cbLongTouch
					, mc.getChildByNameNullable("BannerMask") as MovieClip
					, mc.getChildByNameNullable("BannerMoveMc") as MovieClip
					, mc.getChildByNameNullable("nextbutton_r") as MovieClip
					, mc.getChildByNameNullable("nextbutton_l") as MovieClip);
	}

	/// <summary>
	/// Level handed to InputManager when the mouse callbacks are registered; subclasses override
	/// it.
	/// </summary>
	protected virtual int m_inputLevel { get { return 0; } }

	protected virtual void _initialize(DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch
									   , MovieClip BannerMask, MovieClip BannerMoveMc
									   , MovieClip nextbutton_r, MovieClip nextbutton_l)
	{
		_baseMc = baseMc as MovieClip;
		_cbTouch = cbTouch;
		_cbLongTouch = cbLongTouch;
		_aItem = new ArrayList();
		_moveMc = BannerMoveMc;
		// Without a named move clip, an empty one is added to the base so items still have a
		// parent to slide.
		if (_moveMc == null) {
			_moveMc = new MovieClip();
			_baseMc.addChild(_moveMc);
		}
		if (BannerMask != null) _moveMc.setMask(BannerMask);
		if (nextbutton_r != null) _rightBtn = ButtonManager.getInstance().createButton(nextbutton_r, (b, p) => _turnPage(1));
		if (nextbutton_l != null) _leftBtn = ButtonManager.getInstance().createButton(nextbutton_l, (b, p) => _turnPage(-1));
		InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbMouseUP, _cbMouseDown, m_inputLevel);
		_bEnable = true;
	}

	public int m_pageIndex { get { return _pageIndex; } }

	public void addItem(BannerViewItemBase item)
	{
		item.setTouchCallback(_cbTouchStart, _cbLongTouchStart, null, null);
		// Example: with pages 600 wide, the third item added goes at x = 2 * 600 = 1200.
		item.m_sprite.x = _aItem.Count * item.m_size;
		_aItem.Add(item);
		_moveMc.addChild(item.m_sprite);
		_updateButton();
	}

	//! ページが 1 つしか無ければ右左ボタンを隠す
	public void safeHideLRButton()
	{
		_updateButton();
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
		if (_rightBtn != null) _rightBtn.enable(bEnable);
		if (_leftBtn != null) _leftBtn.enable(bEnable);
	}

	public override void control()
	{
		foreach (ScrollViewItemBase item in _aItem) item.control();
		float targetX = 0;
		// Example: on page 2 with pages 600 wide, targetX = -1200.
		for (int i = 0; i < _pageIndex; i++) targetX -= (_aItem[i] as BannerViewItemBase).m_size;
		// Closes a third of the remaining gap each frame: going from 0 to -600, x becomes -200,
		// then -333.3, and so on.
		_moveMc.x += (targetX - _moveMc.x) / 3f;
	}

	public override void release()
	{
		if (_rightBtn != null) ButtonManager.getInstance().delButton(_rightBtn, true);
		if (_leftBtn != null) ButtonManager.getInstance().delButton(_leftBtn, true);
		_rightBtn = _leftBtn = null;
		base.release();
	}

	protected override bool _cbMouseDown(CEvent cevent)
	{
		AsPoint pos = InputManager.getInstance().getPoint();
		// A press counts only when the view is enabled, has items and the point hits the base
		// clip.
		_bDown = _bEnable && _aItem.Count > 0 && AScomp.hitTestPoint(_baseMc, pos.x, pos.y);
		_downX = pos.x;
		return false;
	}

	protected override bool _cbMouseUP(CEvent cevent)
	{
		// Releases whose press was not accepted are ignored.
		if (!_bDown) return false;
		_bDown = false;
		AsPoint pos = InputManager.getInstance().getPoint();
		float move = pos.x - _downX;
		// Dragging left by 30 or more shows the next page, and dragging right shows the previous
		// one; a drag of -45, for example, calls _turnPage(1).
		if (move <= -_SWIPE_LENGTH) _turnPage(1);
		else if (move >= _SWIPE_LENGTH) _turnPage(-1);
		else _touch();
		return false;
	}

	protected void _turnPage(int add)
	{
		int index = _pageIndex + add;
		// Out-of-range turns are dropped: -1 on the first page, +1 on the last, or any turn with
		// no items.
		if (index < 0 || index >= _aItem.Count) return;
		_pageIndex = index;
		_updateButton();
	}

	private void _updateButton()
	{
		// With zero or one item, both buttons are hidden.
		if (_rightBtn != null) _rightBtn.visible(_pageIndex < _aItem.Count - 1);
		if (_leftBtn != null) _leftBtn.visible(_pageIndex > 0);
	}
}
