/*
 * Builds a list of owned consumable items and a pop-up window with one item's details.
 * HoldItemListItemScroll adds one row per ProfileItemData and passes itself _cbTouchScroll as its
 * touch callback. When a row is tapped, that callback sends the row's data to the caller's
 * handler. The caller can then open a HoldItemListItemDetail. That window runs only while
 * control() is called, and its close callback only notifies the caller.
 */
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;

public class HoldItemListItemDetail
{
	public const string RESOURCE_PATH	= "UserInterface/UI_EquipItemDetail.swf";
	
	private WindowYesNoWindow _window	= null;
	private MovieClip _mc				= null;
	private	ZnCallback.DefaultCallback _cbClose = null;
	private	ItemIcon _imgItem			= null;
	
	public HoldItemListItemDetail(
		ProfileItemData itemData,
		DisplayObjectContainer parent,
		ZnCallback.DefaultCallback cbClose)
	{
		_cbClose = cbClose;
		
		// The window shows this clip as its image and takes a close button configured with 10.
		_mc = ResourceManager.getInstance().createResource("ItemDetailsMc", RESOURCE_PATH);
		
		TextControl.setText(
			_mc.getChildByTree("ItemNameMc.textDt"),
			itemData.m_name
		);

		TextControl.setIdText(
			_mc.getChildByTree("EffectTitleTextMc.textDt"),
			2110);
		
		TextControl.setText(
			_mc.getChildByTree("DetailsTextMc.textDt"),
			itemData.m_explanation
		);
        
        _imgItem = new ItemIcon(itemData.m_spec, 0);
        DisplayObjectContainer nullMc = _mc.getChildByName("ItemNull") as DisplayObjectContainer;
		nullMc.addChild(_imgItem);
		
		WindowYesNoWindowConfig windowConfig = new WindowYesNoWindowConfig();
		windowConfig.addParent(parent);
        windowConfig.addCloseButton(10);
		windowConfig.addImage(_mc);
		windowConfig.addClosedCallback(_cbCloseButton);

		_window = new WindowYesNoWindow(windowConfig);
	}

	/// <summary>
	/// Releases the icon, then detaches the clip, then releases the window; a second call would
	/// fail on the icon, which is already null.
	/// </summary>
	public void release()
	{
		_imgItem.Release();
		_imgItem = null;
		
		ZnUtils.removeParent(_mc);
		_mc = null;
		
		if(_window != null) _window.release();
		_window = null;
	}
	
	public void control()
	{
		if(_window != null) _window.control();
	}

	/// <summary>
	/// Only passes the close on to the caller; nothing is released here, so the caller must still
	/// call release().
	/// </summary>
	private void _cbCloseButton(WindowYesNoWindow window)
	{
		if (_cbClose != null) _cbClose();
	}
	
}


public class HoldItemListItemScroll : ScrollViewBase
{
	HoldItemListMain.CallBackClickItemDetail		_cbItemClick = null;
	
	public HoldItemListItemScroll(MovieClip mc, List<ProfileItemData> aItemData, HoldItemListMain.CallBackClickItemDetail cbItemClick)
	{
		// The base class is constructed here rather than with a base(...) call, because
		// _cbTouchScroll is an instance method and is passed in as the touch callback.
		base.construct(mc, _cbTouchScroll, null, null);
		_cbItemClick = cbItemClick;
		_setScrollItem(aItemData);
	}

	public override void release()
	{
		base.release();
	
		_cbItemClick = null;
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
	}

	protected void _cbTouchScroll(ScrollViewItemBase baseItem)
	{
		HoldItemListItemScrollItem item = baseItem as HoldItemListItemScrollItem;
		
		// The cast is needed because every row added by _setScrollItem is a
		// HoldItemListItemScrollItem.
		_cbItemClick(item.m_itemData);
	}
	
	protected virtual void _setScrollItem(List<ProfileItemData> aItemData)
	{
		// Created only to measure the row height; each row then uses that height for its empty
		// rectangle.
		MovieClip dummy = ResourceManager.getInstance().createResource("otherListItemBtn", "OtherMenu/UI_OtherItem.swf");
		foreach(ProfileItemData itemData in aItemData)
		{
			MovieClip item = new MovieClip();
			item.graphics.beginFill(new UnityEngine.Color());
			item.graphics.drawRect(0.0f, 0.0f, 0.0f, dummy.height);
			item.graphics.endFill();

			HoldItemListItemScrollItem newItem = new HoldItemListItemScrollItem(item, itemData);

			_addItem(newItem);
		}
	}
}

	
public class HoldItemListItemScrollItem : ScrollViewItem
{
	private ProfileItemData _itemData = null;
	private ItemIcon _img = null;

	public ProfileItemData m_itemData
	{
		get{return _itemData;}
	}
	
	public HoldItemListItemScrollItem(MovieClip mc, ProfileItemData itemData) : base(mc)
	{
		_itemData = itemData;
		_img = null;
	}
	
	/// <summary>
	/// Symbol loaded by _afterLoad; subclasses can override it to use a different row symbol.
	/// </summary>
	protected virtual string _getSymbolName()
    {
        return "otherListItemBtn";
    }
	
	public override void release()
	{
		if(_img != null)
		{
			_img.Release();
		}
		_img = null;

		base.release();
	}
    
	protected override void _afterLoad()
    {
        _baseSpr.removeChild(_mc);
		
		MovieClip item = ResourceManager.getInstance().createResource( _getSymbolName(), "OtherMenu/UI_OtherItem.swf");
		construct(item);
		
		// The owned count is read from the user's profile, by category and id, when the row loads,
		// so it is not stored in the row.
		int num = ProfileSystem.m_profileUser.getItemNum( _itemData.m_category, _itemData.m_id);

		TextControl.setText(
			_mc.getChildByTree("itemListNameMc.textDt"),
			_itemData.m_name
		);

		TextControl.setText(
			_mc.getChildByTree("itemListNumMc.textDt"),
			Printf.printf(MessageManager.getInstance().getMessage(2099), num)
		);

        _img = new ItemIcon(_itemData.m_spec, 0);
        DisplayObjectContainer nullMc = item.getChildByName("itemNull") as DisplayObjectContainer;
        nullMc.addChild(_img);
    }

	/// <summary>
	/// Public wrapper that runs the base touch-end handling with a null argument.
	/// </summary>
	public void touchEnd()
	{
		_touchEnd(null);
	}
	
	protected override bool _touch()
	{
		return true;
	}
}
