/*
 * Shows the player's owned equipment in a scroll list split into four tabs, with one row per item
 * and a detail button on each row. The scroll owns a private copy of the equipment list and the
 * four tab buttons. Each call to setEquipType filters that copy to one type, sorts it and rebuilds
 * the rows, then redraws the tab labels and frames. Each row loads its real symbol in _afterLoad
 * and keeps its icon only while it is in range. The detail button hands the row's ProfileEquip to
 * the callback given to the scroll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;
using UnityEngine;

public class HoldItemListEquipScroll : ScrollViewBase
{
	private const string _LABEL_ON	= "on";
	private const string _LABEL_OFF	= "off";
	/// <summary>
	/// Passed to every row built by setEquipType; each row calls it with its own ProfileEquip when
	/// its detail button is clicked.
	/// </summary>
	private HoldItemListMain.CallBackClickDetail _callbackEquipDetail = null;
	/// <summary>
	/// Selected tab: 0, 1, 2 or 3, matching the equipOnOff1Btn to equipOnOff4Btn buttons in that
	/// order.
	/// </summary>
	private int _equipType = 0;
	private List<ProfileEquip> _aEquipItemData = null;
	/// <summary>
	/// Row height taken from the otherListEquipBtn symbol; it is measured once in the constructor
	/// and reused for each row.
	/// </summary>
	private float _itemHeight = 0.0f;
	private ButtonBase _btnWeapon = null;
	private ButtonBase _btnArmor = null;
	private ButtonBase _btnAccessory = null;
	private ButtonBase _btnMaterial = null;
	
	public HoldItemListEquipScroll(MovieClip mc, List<ProfileEquip> aItemData, HoldItemListMain.CallBackClickDetail callbackEquipDetail) : base(mc, null, null, null)
	{
		_callbackEquipDetail = callbackEquipDetail;
		MovieClip dummy = ResourceManager.getInstance().createResource("otherListEquipBtn", "OtherMenu/UI_OtherItem.swf");
		_itemHeight = dummy.height;
		
		// Copied so that release() can clear this list without emptying the caller's list.
		_aEquipItemData = new List<ProfileEquip>(aItemData);
		
		TextControl.setIdText(
			_baseMc.getChildByTree("equipTextMc.textDt"),
			2101);
		
		// Message 2100 is filled in with the number of owned items and the user's equipment limit.
		TextControl.setText(
			_baseMc.getChildByTree("equipNumTextMc.textDt"),
			Printf.printf(
				MessageManager.getInstance().getMessage(2100),
				_aEquipItemData.Count,
				ProfileSystem.m_profileUser.m_equipMax
			)
		);
		
		// The four tab buttons are registered with ButtonManager here and removed in release().
		_btnWeapon = new ButtonBase(
            _baseMc.getChildByTree("equipOnOff1Btn"),
            new ZnCallback.ButtonCallback(_cbClickWeapon));
        _btnArmor = new ButtonBase(
            _baseMc.getChildByTree("equipOnOff2Btn"),
            new ZnCallback.ButtonCallback(_cbClickArmor));
        _btnAccessory = new ButtonBase(
            _baseMc.getChildByTree("equipOnOff3Btn"),
            new ZnCallback.ButtonCallback(_cbClickAccessory));
        _btnMaterial = new ButtonBase(
            _baseMc.getChildByTree("equipOnOff4Btn"),
            new ZnCallback.ButtonCallback(_cbClickMaterial));
        
        ButtonManager.getInstance().addButton(_btnWeapon);
        ButtonManager.getInstance().addButton(_btnArmor);
        ButtonManager.getInstance().addButton(_btnAccessory);
        ButtonManager.getInstance().addButton(_btnMaterial);
	}
	
	public override void release()
	{
		if(_btnWeapon	!= null) ButtonManager.getInstance().delButton(_btnWeapon);
		if(_btnArmor		!= null) ButtonManager.getInstance().delButton(_btnArmor);
		if(_btnAccessory	!= null) ButtonManager.getInstance().delButton(_btnAccessory);
		if(_btnMaterial		!= null) ButtonManager.getInstance().delButton(_btnMaterial);
		
		// Only the private copy is cleared; the ProfileEquip objects themselves are not released.
		_aEquipItemData.Clear();
		
		base.release();
	}
	
	public void setEquipType(int equipType)
	{
		MessageManager message = MessageManager.getInstance();
		_equipType = equipType;
		
		// reset() runs before any new rows are added, so rows for the new tab are added after it.
		reset();
		
		List<ProfileEquip> aEquip = new List<ProfileEquip>();
		foreach(ProfileEquip data in _aEquipItemData)
		{
			if(data.m_equip.m_type != equipType) continue;
			
			aEquip.Add(data);
		}
		
		// The filter leaves only items of one type, so in practice the type branch always falls
		// through and the rows are ordered by ascending m_id.
		aEquip.Sort(
			(a, b) => {
				if (a.m_equip.m_type == b.m_equip.m_type)
				{
					return (a.m_equip.m_id-b.m_equip.m_id);
				}
				
				return (a.m_equip.m_type-b.m_equip.m_type);
			}
		);
		
		foreach(ProfileEquip data in aEquip)
		{
			// The empty rectangle gives the row its height before the real symbol is created in
			// the row's _afterLoad.
			MovieClip item = new MovieClip();
			item.graphics.beginFill(new UnityEngine.Color());
			item.graphics.drawRect(0.0f, 0.0f, 0.0f, _itemHeight);
			item.graphics.endFill();
			
			HoldItemListEquipScrollItem newItem = new HoldItemListEquipScrollItem(
				item,
				data,
				_callbackEquipDetail
			);
			
			_addItem(newItem);
		}
		
		// Message 2107 is shown only when the selected tab has no items; otherwise the text field
		// is set to empty.
		string dispNone = string.Empty;
		if(aEquip.Count == 0)
		{
			dispNone = message.getMessage(2107);
		}
		
		TextControl.setText(
			_baseMc.getChildByTree("equipNoneTextMc.textDt"),
			dispNone
		);
		
		_updateButtonStatue();
		
		string equipBtn1Act = string.Empty;
		string equipBtn2Act = string.Empty;
		string equipBtn3Act = string.Empty;
		string equipBtn4Act = string.Empty;
		// Every tab except the selected one gets a 0x808080 colour tag in front of its label.
		if(_equipType != 0) equipBtn1Act	= TextControl.createColorTag(0x808080);
		if(_equipType != 1) equipBtn2Act	= TextControl.createColorTag(0x808080);
		if(_equipType != 2) equipBtn3Act	= TextControl.createColorTag(0x808080);
		if(_equipType != 3) equipBtn4Act	= TextControl.createColorTag(0x808080);
		
		TextControl.setText(
			_baseMc.getChildByTree("equipOnOff1Btn.textMc.textDt"),
			equipBtn1Act + message.getMessage(2102)
		);
		
		TextControl.setText(
			_baseMc.getChildByTree("equipOnOff2Btn.textMc.textDt"),
			equipBtn2Act + message.getMessage(2103)
		);
		
		TextControl.setText(
			_baseMc.getChildByTree("equipOnOff3Btn.textMc.textDt"),
			equipBtn3Act + message.getMessage(2104)
		);
		
		TextControl.setText(
			_baseMc.getChildByTree("equipOnOff4Btn.textMc.textDt"),
			equipBtn4Act + message.getMessage(2105)
		);
	}
	
	/// <summary>
	/// Moves each tab's equipBtn clip to the "on" label when it is the selected tab and to "off"
	/// otherwise.
	/// </summary>
	private void _updateButtonStatue()
	{
		ZnUtils.StopLabel(_baseMc.getChildByTree("equipOnOff1Btn.equipBtn"), (_equipType==0) ? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(_baseMc.getChildByTree("equipOnOff2Btn.equipBtn"), (_equipType==1) ? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(_baseMc.getChildByTree("equipOnOff3Btn.equipBtn"), (_equipType==2) ? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(_baseMc.getChildByTree("equipOnOff4Btn.equipBtn"), (_equipType==3) ? _LABEL_ON : _LABEL_OFF);
	}
	
	/// <summary>
	/// Clicking the tab that is already selected does nothing, so the list is not rebuilt. The same
	/// check is used for the other three tabs.
	/// </summary>
	private  void _cbClickWeapon(ButtonBase btn, AsPoint pos)
	{
		if(_equipType == 0) return;
		
		setEquipType(0);
	}
	
	private  void _cbClickArmor(ButtonBase btn, AsPoint pos)
	{
		if(_equipType == 1) return;
		
		setEquipType(1);
	}
	
	private  void _cbClickAccessory(ButtonBase btn, AsPoint pos)
	{
		if(_equipType == 2) return;
		
		setEquipType(2);
	}
	
	private  void _cbClickMaterial(ButtonBase btn, AsPoint pos)
	{
		if(_equipType == 3) return;
		
		setEquipType(3);
	}
	
	public override void enable(bool bEnable)
	{
		_btnWeapon.enable(bEnable);
		_btnArmor.enable(bEnable);
		_btnAccessory.enable(bEnable);
		_btnMaterial.enable(bEnable);
		// Applied again after the buttons' enable calls so that the tab frames still match
		// _equipType.
		_updateButtonStatue();
		
		base.enable(bEnable);
	}
}

/// <summary>
/// One equipment row. Its symbol, rank frames, name, special marker and detail button are set up in
/// _afterLoad. Its icon is created in _inRange and released in _outOfRange or in release().
/// </summary>
public class HoldItemListEquipScrollItem : ScrollViewItemBase
{
	private ProfileEquip _itemData = null;
	private ItemIcon _icon = null;
	private ButtonBase _btn = null;
	private HoldItemListMain.CallBackClickDetail _clickDetail = null;
	
	public HoldItemListEquipScrollItem(MovieClip mc, ProfileEquip itemData, HoldItemListMain.CallBackClickDetail clickDetail) : base(mc)
	{
		_itemData = itemData;
		_clickDetail = clickDetail;
	}
	
	public override void release()
	{
		base.release();
		
		if(_btn != null) ButtonManager.getInstance().delButton(_btn);
		_btn = null;
		
		if(_icon != null)
		{
			ZnUtils.removeParent(_icon);
			_icon.Release();
		}
		_icon = null;
	}
	
	protected override void _afterLoad()
	{
		_baseSpr.removeChild(_mc);
		
		MovieClip item = ResourceManager.getInstance().createResource("otherListEquipBtn", "OtherMenu/UI_OtherItem.swf");
		construct(item);
		
		// The rank value indexes A_LABEL_RANK; the same label is used for both the rank mark and
		// the row background.
		ZnUtils.StopLabel(item.getChildByName("itemRankMc"), EquipCommon.A_LABEL_RANK[_itemData.m_equip.m_rank]);
		ZnUtils.StopLabel(item.getChildByTree("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_itemData.m_equip.m_rank]);
		
		TextControl.setText(
			item.getChildByTree("equipItemNameMc.textDt"),
			_itemData.m_dispPlusName
		);
		
		_mc.getChildByTree("itemKiraMc").visible = false;
		// The itemKiraMc clip is shown only when m_spType is not -1.
		if(_itemData.m_equip.m_spType != -1)
		{
			_mc.getChildByTree("itemKiraMc").visible = true;
		}
		
		_btn = new ButtonBase(
			item.getChildByName("detailBtn"),
			new ZnCallback.ButtonCallback(_cbClick));
		_addButton(_btn);
		
		TextControl.setIdText(
			item.getChildByTree("detailBtn.textMc.textDt"),
			2064);
	}

	protected override void _inRange()
	{
		base._inRange();
		
		// The icon is created each time the row comes into range, so only rows in range hold an
		// icon.
		_icon = new ItemIcon(_itemData.m_equip.m_spec, 0);
		(_mc.getChildByName("eItemNull") as DisplayObjectContainer).addChild(_icon);
	}

	protected override void _outOfRange() {
		base._outOfRange();
		
		if(_icon != null)
		{
			ZnUtils.removeParent(_icon);
			_icon.Release();
		}
		_icon = null;
	}

	protected void _cbClick(ButtonBase btn, AsPoint pos)
	{
		// Sends this row's data to the callback passed in by HoldItemListEquipScroll.
		_clickDetail(_itemData);
	}

	protected override bool _touch()
	{
		return true;
	}
	
	protected override bool _longTouch()
	{
		return false;
	}
	
	protected override bool _touchDown()
	{
		return false;
	}

}
