using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing paged item menu with an information window (ItemPageMenuNumber): the
/// paged menu of WindowPageMenu, and beside it at infoPosition a window with the explanation of the
/// item the pointer is on.
/// </summary>
public abstract class WindowPageMenuAndInfo : WindowPageMenu
{
	protected WindowMenu _infoWindowMenu;
	protected AsPoint _infoPosition;

	protected void construct(ArrayList aItems, int numPageItem, CallbackFunc cbNotify, DisplayObject parent, AsPoint position, AsPoint infoPosition, string noItemMessage)
	{
		_infoPosition = infoPosition;
		_infoWindowMenu = new WindowMenu(null, 0, null);
		_infoWindowMenu.m_bOuterClickCancel = false;
		(parent as DisplayObjectContainer).addChild(_infoWindowMenu);
		construct(aItems, numPageItem, cbNotify, parent, position, noItemMessage);
	}

	protected override void _itemOnMouseCallBack(WindowButtonBase item)
	{
		WindowItemButton itemButton = item as WindowItemButton;
		if (itemButton == null)
		{
			return;
		}
		_infoWindowMenu.clearWindowItem();
		_infoWindowMenu.addWindowItem(new WindowText(itemButton.m_itemData.m_explanation), false);
		_infoWindowMenu.setButtonPush(false);
		_infoWindowMenu.open(_infoPosition.x, _infoPosition.y, 1);
	}

	protected override void _itemOffMouseCallBack(WindowButtonBase item)
	{
		_infoWindowMenu.close();
	}

	public override void control()
	{
		base.control();
		_infoWindowMenu.control();
	}

	public override void release()
	{
		if (_infoWindowMenu != null)
		{
			_infoWindowMenu.release();
		}
		_infoWindowMenu = null;
		base.release();
	}
}
