using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing paged item menu (ItemPageMenuNumber): a menu window (_itemWindowMenu)
/// that shows numPageItem of the items at a time, made by the subclass (_createWindowItem), or
/// the no-item text when there are none, with previous and next page items. Deciding an item
/// notifies cbNotify with the result and the item's index in the whole list; a cancel notifies
/// RESULT_CANCEL and -1.
/// </summary>
public abstract class WindowPageMenu
{
	public delegate void CallbackFunc(int result, int index);

	//! 項目ボタンのID (100 + ページ内の番号) と前後ページ.
	protected const int _ID_ITEM = 100;
	protected const int _ID_PREV = 1;
	protected const int _ID_NEXT = 2;

	protected ArrayList _aItems;
	protected int _numPageItem;
	protected CallbackFunc _cbNotify;
	protected WindowMenu _itemWindowMenu;
	protected bool _bNumberVisible;
	protected string _noItemMessage = string.Empty;
	protected int _page;
	protected AsPoint _position;

	public int m_page { get { return _page; } }
	public int m_pageMax { get { return System.Math.Max(0, (_aItems.Count - 1) / _numPageItem); } }
	public bool m_bEnd { get { return _itemWindowMenu == null || _itemWindowMenu.isEnd(); } }

	protected void construct(ArrayList aItems, int numPageItem, CallbackFunc cbNotify, DisplayObject parent, AsPoint position, string noItemMessage)
	{
		_aItems = aItems;
		_numPageItem = System.Math.Max(1, numPageItem);
		_cbNotify = cbNotify;
		_position = position;
		_noItemMessage = noItemMessage;
		_itemWindowMenu = new WindowMenu(_cbDecide, 0, null);
		(parent as DisplayObjectContainer).addChild(_itemWindowMenu);
		_initialize();
		_itemWindowMenu.open(position.x, position.y, 1);
	}

	protected virtual void _initialize()
	{
		_setPage(0);
	}

	protected abstract WindowItem _createWindowItem(int index, int num);

	protected virtual WindowItem _createNoItemWindow(string noItemMessage)
	{
		return new WindowText(noItemMessage);
	}

	protected virtual void _itemOnMouseCallBack(WindowButtonBase item)
	{
	}

	protected virtual void _itemOffMouseCallBack(WindowButtonBase item)
	{
	}

	protected void _setPage(int page)
	{
		_page = page;
		_itemWindowMenu.clearWindowItem();
		if (_aItems.Count == 0)
		{
			_itemWindowMenu.addWindowItem(_createNoItemWindow(_noItemMessage), false);
		}
		for (int num = 0; num < _numPageItem; num++)
		{
			int index = _page * _numPageItem + num;
			if (index >= _aItems.Count)
			{
				break;
			}
			_itemWindowMenu.addWindowItem(_createWindowItem(index, num), false);
		}
		if (m_pageMax > 0)
		{
			_itemWindowMenu.addWindowItem(new WindowTextButton("<", _ID_PREV), false);
			_itemWindowMenu.addWindowItem(new WindowTextButton(">", _ID_NEXT), false);
		}
		_itemWindowMenu.update();
	}

	private void _cbDecide(int resultFlag, int resultId)
	{
		if (resultFlag == WindowMenu.RESULT_DECIDE && (resultId == _ID_PREV || resultId == _ID_NEXT))
		{
			int page = _page + (resultId == _ID_NEXT ? 1 : -1);
			if (page >= 0 && page <= m_pageMax)
			{
				_setPage(page);
				_itemWindowMenu.restart(true, false);
			}
			return;
		}
		int index = (resultFlag == WindowMenu.RESULT_DECIDE) ? _page * _numPageItem + (resultId - _ID_ITEM) : -1;
		if (_cbNotify != null)
		{
			_cbNotify(resultFlag, index);
		}
	}

	public virtual void control()
	{
		if (_itemWindowMenu != null)
		{
			_itemWindowMenu.control();
		}
	}

	public void close()
	{
		if (_itemWindowMenu != null)
		{
			_itemWindowMenu.close();
		}
	}

	public virtual void release()
	{
		if (_itemWindowMenu != null)
		{
			_itemWindowMenu.release();
		}
		_itemWindowMenu = null;
		_cbNotify = null;
	}
}
