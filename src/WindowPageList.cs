/*
 * Lays out window items top to bottom with a page line ("current/count") and previous and next
 * buttons under them, and reports page changes through an int callback. Items are stacked by
 * updateItemsRearrangement, which also moves the page controls under the last item and sets the
 * height. The two buttons exist only while the parent WindowMenu is open and this item is enabled:
 * control creates and registers them, and removes them when that stops, so it must run every
 * frame. changeCurrentPageAndPageNumberOfPage sets the page state that _changePage checks against.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// Stands in for the missing paged list item of a menu window (PresentHistoryList): the items of
/// the page shown, stacked top to bottom, over a page line "current/count" with previous and next
/// buttons, which call back with the new page while the menu is open.
/// </summary>
public class WindowPageList : WindowItem
{
	private const float _ITEM_SPACE = 4.0f;
	private const float _BUTTON_SIZE = 40.0f;

	private ZnCallback.IntCallback _cbPage;
	private int _numPageItems;
	private List<WindowItem> _aItem = new List<WindowItem>();
	private Sprite _itemLayer = new Sprite();
	private TextField _pageText = new TextField();
	private MovieClip _prevMc = new MovieClip();
	private MovieClip _nextMc = new MovieClip();
	private ButtonBase _prevBtn;
	private ButtonBase _nextBtn;
	private int _currentPage;
	private int _numPage;

	public int m_currentPage { get { return _currentPage; } }
	public int m_numPage { get { return _numPage; } }
	public List<WindowItem> m_aItem { get { return _aItem; } }

	public WindowPageList(int type, ZnCallback.IntCallback cbPage, int numPageItems, bool bPageVisible)
	{
		_cbPage = cbPage;
		_numPageItems = numPageItems;
		addChild(_itemLayer);
		_pageText.width = _BUTTON_SIZE * 3;
		_pageText.height = _BUTTON_SIZE;
		_pageText.visible = bPageVisible;
		addChild(_pageText);
		addChild(_prevMc);
		addChild(_nextMc);
	}

	/// <summary>
	/// Passing false lets several items be added before a single layout pass; call
	/// updateItemsRearrangement afterwards.
	/// </summary>
	public void addWindowItem(WindowItem item, bool bUpdate)
	{
		_aItem.Add(item);
		_itemLayer.addChild(item);
		if (bUpdate)
		{
			updateItemsRearrangement();
		}
	}

	/// <summary>
	/// Each item is released and the list emptied, but the layout is not recomputed until
	/// updateItemsRearrangement runs.
	/// </summary>
	public void clearItem()
	{
		foreach (WindowItem item in _aItem)
		{
			item.release();
		}
		_aItem.Clear();
	}

	//! 項目を縦に並べ, その下にページ行を置く.
	public void updateItemsRearrangement()
	{
		float y = 0;
		foreach (WindowItem item in _aItem)
		{
			item.y = y;
			// Each row advances by the larger of its drawn height and declared size, plus 4;
			// heights 30 and 24 give rows at y 0 and 34, and the page line at 62.
			y += System.Math.Max(item.height, item.m_size.y) + _ITEM_SPACE;
		}
		_prevMc.y = _nextMc.y = _pageText.y = y;
		// With 40 px buttons, previous sits at x 0, the 120-wide text at 40 and next at 160; the
		// height adds one button row, so 62 becomes 102.
		_pageText.x = _BUTTON_SIZE;
		_nextMc.x = _BUTTON_SIZE * 4;
		_size.y = y + _BUTTON_SIZE;
	}

	public void changeCurrentPageAndPageNumberOfPage(int currentPage, int numPage)
	{
		_currentPage = currentPage;
		_numPage = numPage;
		// The page is shown one-based and an empty list shows "0/0"; (2, 5) shows "3/5".
		_pageText.text = (numPage > 0 ? currentPage + 1 : 0) + "/" + numPage;
	}

	public override void control()
	{
		base.control();
		// A copy is iterated so an item's control can change _aItem without breaking the
		// enumeration.
		foreach (WindowItem item in _aItem.ToArray())
		{
			item.control();
		}
		WindowMenu menu = parent as WindowMenu;
		bool bOpen = (menu != null && menu.isOpen() && _bEnable);
		// Buttons are made once per opening; closing or disabling removes them, so each reopening
		// builds fresh ones.
		if (bOpen && _prevBtn == null)
		{
			_prevBtn = new ButtonBase(_prevMc, (ButtonBase b, AsPoint pt) => { _changePage(-1); });
			_nextBtn = new ButtonBase(_nextMc, (ButtonBase b, AsPoint pt) => { _changePage(1); });
			ButtonManager.getInstance().addButton(_prevBtn);
			ButtonManager.getInstance().addButton(_nextBtn);
		}
		else if (!bOpen && _prevBtn != null)
		{
			_removeButtons();
		}
	}

	private void _changePage(int add)
	{
		int page = _currentPage + add;
		// Moving before the first or past the last page is ignored and no callback fires;
		// otherwise the text is updated before the callback runs.
		if (page < 0 || page >= _numPage)
		{
			return;
		}
		changeCurrentPageAndPageNumberOfPage(page, _numPage);
		if (_cbPage != null)
		{
			_cbPage(page);
		}
	}

	private void _removeButtons()
	{
		if (_prevBtn != null) ButtonManager.getInstance().delButton(_prevBtn, true);
		if (_nextBtn != null) ButtonManager.getInstance().delButton(_nextBtn, true);
		_prevBtn = null;
		_nextBtn = null;
	}

	public override void release()
	{
		_removeButtons();
		clearItem();
		_cbPage = null;
		base.release();
	}
}
