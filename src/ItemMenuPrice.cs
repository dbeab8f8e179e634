using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing price list of a town's item shop: one row per item (ProfileItemData)
/// with its name and buying price; a row's button calls back with the item's index, and the
/// close button calls back too.
/// </summary>
public class ItemMenuPrice
{
	private const int _PAGE_ROWS = 5;

	private DisplayObjectContainer _parent;
	private ArrayList _aItem;
	private ZnCallback.IntCallback _cbSelect;
	private ZnCallback.DefaultCallback _cbClose;
	private MovieClip _listMc;
	private ArrayList _aButton = new ArrayList();

	public ItemMenuPrice(DisplayObjectContainer parent, DisplayObjectContainer windowParent, ArrayList aItem, ZnCallback.IntCallback cbSelect, ZnCallback.DefaultCallback cbClose)
	{
		_parent = parent;
		_aItem = aItem;
		_cbSelect = cbSelect;
		_cbClose = cbClose;
	}

	//! page 頁目 (1から) の品物を並べる
	public void dispItemList(int page)
	{
		removeItemList();
		_listMc = ResourceManager.getInstance().createResource("itemListMc", ItemShopMenu.getFileName);
		_parent.addChild(_listMc);
		int first = (page - 1) * _PAGE_ROWS;
		for (int i = first; i < first + _PAGE_ROWS && i < _aItem.Count; i++) {
			ProfileItemData item = _aItem[i] as ProfileItemData;
			DisplayObjectContainer rowMc = _listMc.getChildByName("item" + (i - first + 1) + "Mc");
			TextControl.setText(rowMc.getChildByTree("nameMc.textDt"), item.m_name);
			TextControl.setText(rowMc.getChildByTree("priceMc.textDt"), item.m_buy + "G");
			int index = i;
			_addButton(rowMc, delegate(ButtonBase b, AsPoint p) { if (_cbSelect != null) _cbSelect(index); });
		}
		_addButton(_listMc.getChildByName("closeBtn"), delegate(ButtonBase b, AsPoint p) { if (_cbClose != null) _cbClose(); });
	}

	private void _addButton(DisplayObject mc, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(mc, cb);
		_aButton.Add(button);
		ButtonManager.getInstance().addButton(button);
	}

	public void removeItemList()
	{
		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton.Clear();
		ZnUtils.removeParent(_listMc);
		_listMc = null;
	}

	public void control()
	{
	}

	public void release()
	{
		removeItemList();
		_cbSelect = null;
		_cbClose = null;
	}
}
