/*
 * Builds and runs a tabbed inventory screen. The constructor sorts the user's held items into
 * general, important and rank-up lists by category, copies the equipment list, and starts loading
 * two SWF files. The owner calls control() every frame; it drives a phase machine (load, then
 * main, then optionally sell or multi-shop) and ticks the scroll lists and gold counter. Scroll
 * lists are built the first time their tab opens and are reused after that. Sell and multi-shop
 * play the out animation, tear down the list UI and hand off to a sub-screen. When that sub-screen
 * ends, or after a plain close, m_bClose becomes true for the owner to poll.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System.Collections.Generic;
using UnityEngine;
public class HoldItemListMain
{
	public delegate void CallBackClickDetail(ProfileEquip equip);

	public delegate void CallBackClickItemDetail(ProfileItemData itemData);

	public const string RESOURCE_PATH = "OtherMenu/UI_OtherItem.swf";

	/// <summary>
	/// Tab ids 1 to 4; the switches and comparisons below use these literal values rather than the
	/// constants.
	/// </summary>
	private const int _TAB_ID_ITEM = 1;

	private const int _TAB_ID_EQUIP = 2;

	private const int _TAB_ID_IMPORTANT = 3;

	private const int _TAB_ID_RANKUP = 4;

	/// <summary>
	/// Phase ids; phase 2 (main) has no entry or per-frame handler in _setPhase or control, so it
	/// only means idle and waiting for input.
	/// </summary>
	private const int _PHASE_RESOURCE_LOAD = 1;

	private const int _PHASE_MAIN = 2;

	private const int _PHASE_SELL = 3;

	private const int _PHASE_MULTI_SHOP = 4;

	/// <summary>
	/// Created up front but attached to _parent only when the multi-shop phase starts; release()
	/// detaches it.
	/// </summary>
	private DisplayObjectContainer _sprMultiShop = new DisplayObjectContainer();

	private int _phase;

	/// <summary>
	/// Starts at 0 so the first _setTab(1) is not skipped by its same-tab guard.
	/// </summary>
	private int _tabId;

	/// <summary>
	/// When true, enable() also toggles the global grand menu together with this screen.
	/// </summary>
	private bool _bGrandMenu;

	/// <summary>
	/// Set after the close animation ends or after a sell or multi-shop sub-screen ends; never
	/// reset to false after construction.
	/// </summary>
	private bool _bClose;

	private DisplayObjectContainer _parent;

	private MovieClip _mc;

	/// <summary>
	/// In/stay/out animation wrapper; the close, sell and multi-shop callbacks ignore clicks unless
	/// it reports the stay state.
	/// </summary>
	private InStayOutClip _isoMc;

	private ButtonBase _tabItem;

	private ButtonBase _tabEquip;

	private ButtonBase _tabImportant;

	private ButtonBase _tabRankup;

	private ButtonBase _closeBtn;

	private ButtonBase _sellBtn;

	private ButtonBase _multiShopBtn;

	private StatusGoldCounter _gold;

	/// <summary>
	/// Filled once in the constructor and handed to the scroll lists when their tabs are first
	/// created.
	/// </summary>
	private List<ProfileItemData> _aItemData;

	private List<ProfileEquip> _aItemEquipData;

	private List<ProfileItemData> _aItemImportantData;

	private List<ProfileItemData> _aItemRankupData;

	private HoldItemListItemScroll _scrollItem;

	private HoldItemListEquipScroll _scrollEquip;

	private HoldItemListItemScroll _scrollImportant;

	private HoldItemListRankupScroll _scrollRankup;

	private EquipItemDetail _equipDetail;

	private HoldItemListItemDetail _itemDetail;

	private SellShopMain _sellMain;

	private MultiShopControl _multiShop;

	/// <summary>
	/// Invoked at most once, just before leaving for the sell or multi-shop screen, then cleared.
	/// </summary>
	private ZnCallback.DefaultCallback _cbClosePopup;

	/// <summary>
	/// Routes the hardware back key to the close button once loading completes.
	/// </summary>
	private AndroidBackKey _backkey;

	public bool m_bClose
	{
		get
		{
			return this._bClose;
		}
	}

	/// <summary>
	/// Snapshots the inventory at construction, so items gained or used while the screen is open
	/// are not reflected. It must run before control(), which begins the resource-load phase.
	/// </summary>
	public HoldItemListMain(DisplayObjectContainer parent, bool bGrandMenu = false, ZnCallback.DefaultCallback cbClosePopup = null)
	{
		this._parent = parent;
		this._bGrandMenu = bGrandMenu;
		this._cbClosePopup = cbClosePopup;
		this._bClose = false;
		this._aItemData = new List<ProfileItemData>();
		this._aItemEquipData = new List<ProfileEquip>();
		this._aItemImportantData = new List<ProfileItemData>();
		this._aItemRankupData = new List<ProfileItemData>();
		// Enumerable.Cast throws InvalidCastException if any inventory entry is not a
		// ProfileItemInventory.
		List<ProfileItemInventory> itemAllAry = new List<ProfileItemInventory>(System.Linq.Enumerable.Cast<ProfileItemInventory>(ProfileSystem.m_profileUser.getItemAllAry()));
		using (List<ProfileItemInventory>.Enumerator enumerator = itemAllAry.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ProfileItemInventory current = enumerator.Current;
				// Entries with a count of zero or less are skipped.
				if (current.m_num > 0)
				{
					ProfileItemData itemObject = ProfileSystem.m_pItemDataManager.getItemObject(current);
					// Category routing example: category 13 goes to the rank-up list and 11 to the
					// important list. Categories not listed here, such as 2, 9 or 12, appear on no
					// tab.
					switch (current.m_category)
					{
					case 0:
					case 1:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 10:
					case 14:
						this._aItemData.Add(itemObject);
						break;
					case 11:
						this._aItemImportantData.Add(itemObject);
						break;
					case 13:
						this._aItemRankupData.Add(itemObject);
						break;
					}
				}
			}
		}
		// Equipment is taken as is, with no count filter.
		foreach (ProfileEquip current2 in ProfileSystem.m_profileUser.m_aEquipItem)
		{
			this._aItemEquipData.Add(current2);
		}
		this._setPhase(1);
	}

	/// <summary>
	/// Tears everything down. Each member is null-checked, so this can run in any phase, including
	/// before loading finished. Detail popups are closed first, then data, scrolls, buttons, gold,
	/// the animation wrapper and the main clip.
	/// </summary>
	public void release()
	{
		if (this._backkey != null)
		{
			this._backkey.release();
		}
		this._backkey = null;
		if (this._equipDetail != null)
		{
			this._equipDetail.release();
		}
		this._equipDetail = null;
		if (this._itemDetail != null)
		{
			this._itemDetail.release();
		}
		this._itemDetail = null;
		this._aItemData.Clear();
		this._aItemEquipData.Clear();
		this._aItemImportantData.Clear();
		this._aItemRankupData.Clear();
		if (this._scrollItem != null)
		{
			this._scrollItem.release();
		}
		this._scrollItem = null;
		if (this._scrollEquip != null)
		{
			this._scrollEquip.release();
		}
		this._scrollEquip = null;
		if (this._scrollImportant != null)
		{
			this._scrollImportant.release();
		}
		this._scrollImportant = null;
		if (this._scrollRankup != null)
		{
			this._scrollRankup.release();
		}
		this._scrollRankup = null;
		if (this._tabItem != null)
		{
			ButtonManager.getInstance().delButton(this._tabItem, true);
		}
		this._tabItem = null;
		if (this._tabEquip != null)
		{
			ButtonManager.getInstance().delButton(this._tabEquip, true);
		}
		this._tabEquip = null;
		if (this._tabImportant != null)
		{
			ButtonManager.getInstance().delButton(this._tabImportant, true);
		}
		this._tabImportant = null;
		if (this._tabRankup != null)
		{
			ButtonManager.getInstance().delButton(this._tabRankup, true);
		}
		this._tabRankup = null;
		if (this._closeBtn != null)
		{
			ButtonManager.getInstance().delButton(this._closeBtn, true);
		}
		this._closeBtn = null;
		if (this._sellBtn != null)
		{
			ButtonManager.getInstance().delButton(this._sellBtn, true);
		}
		this._sellBtn = null;
		if (this._multiShopBtn != null)
		{
			ButtonManager.getInstance().delButton(this._multiShopBtn, true);
		}
		this._multiShopBtn = null;
		if (this._gold != null)
		{
			this._gold.release();
		}
		this._gold = null;
		if (this._isoMc != null)
		{
			this._isoMc.release();
		}
		this._isoMc = null;
		if (this._mc != null && this._mc.parent != null)
		{
			this._mc.parent.removeChild(this._mc);
		}
		this._mc = null;
		// The result of removeParent is stored back into the field.
		this._sprMultiShop = ZnUtils.removeParent(this._sprMultiShop);
		this._parent = null;
	}

	/// <summary>
	/// Runs the entry action for a phase; phase 2 only records the phase.
	/// </summary>
	private void _setPhase(int phase)
	{
		this._phase = phase;
		switch (this._phase)
		{
		case 1:
			this._phaseResourceLoad();
			break;
		case 3:
			this._phaseSell();
			break;
		case 4:
			this._phaseMultiShop();
			break;
		}
	}

	/// <summary>
	/// Per-frame tick. The phase handler runs first; the scroll lists and gold counter are ticked
	/// in every phase, and the null checks skip any that were never built or were removed by
	/// _removeList.
	/// </summary>
	public void control()
	{
		switch (this._phase)
		{
		case 1:
			this._controlResourceLoad();
			break;
		case 3:
			this._controlSell();
			break;
		case 4:
			this._controlMultiShop();
			break;
		}
		if (this._scrollItem != null)
		{
			this._scrollItem.control();
		}
		if (this._scrollEquip != null)
		{
			this._scrollEquip.control();
		}
		if (this._scrollImportant != null)
		{
			this._scrollImportant.control();
		}
		if (this._scrollRankup != null)
		{
			this._scrollRankup.control();
		}
		if (this._gold != null)
		{
			this._gold.update();
		}
	}

	/// <summary>
	/// Requests both SWF files; _controlResourceLoad polls each frame until the resource manager
	/// reports them loaded.
	/// </summary>
	private void _phaseResourceLoad()
	{
		ResourceManager.getInstance().load("OtherMenu/UI_OtherItem.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf", null, null, false);
	}

	private void _controlResourceLoad()
	{
		// Returns every frame until loading is done; nothing below runs before that.
		if (!ResourceManager.getInstance().isLoaded(string.Empty))
		{
			return;
		}
		this._mc = ResourceManager.getInstance().createResource("otherListItemMc", "OtherMenu/UI_OtherItem.swf");
		this._parent.addChild(this._mc);
		this._isoMc = new InStayOutClip(this._mc, false);
		// The four tab buttons are built from the tabBaseMc children and registered with the
		// button manager by hand.
		this._tabItem = new ButtonBase(this._mc.getChildByTree("tabBaseMc.tab1Btn"), new ZnCallback.ButtonCallback(this._cbTabItem), null, null, null);
		this._tabEquip = new ButtonBase(this._mc.getChildByTree("tabBaseMc.tab2Btn"), new ZnCallback.ButtonCallback(this._cbTabEquip), null, null, null);
		this._tabImportant = new ButtonBase(this._mc.getChildByTree("tabBaseMc.tab3Btn"), new ZnCallback.ButtonCallback(this._cbTabImportant), null, null, null);
		this._tabRankup = new ButtonBase(this._mc.getChildByTree("tabBaseMc.tab4Btn"), new ZnCallback.ButtonCallback(this._cbTabRankup), null, null, null);
		ButtonManager.getInstance().addButton(this._tabItem);
		ButtonManager.getInstance().addButton(this._tabEquip);
		ButtonManager.getInstance().addButton(this._tabImportant);
		ButtonManager.getInstance().addButton(this._tabRankup);
		this._closeBtn = ButtonManager.getInstance().createButton(this._mc.getChildByTree("titleBarMc.backBtn") as MovieClip, new ZnCallback.ButtonCallback(this._cbCloseButton), null, null);
		TextControl.setIdText(this._mc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 3, false, true);
		TextControl.setIdText(this._mc.getChildByTree("titleBarMc.titleMc.textDt"), 1828, false, true);
		this._sellBtn = ButtonManager.getInstance().createButton(this._mc.getChildByTree("titleBarMc.itemSellBtn"), new ZnCallback.ButtonCallback(this._cbSellButton), null, null);
		this._multiShopBtn = ButtonManager.getInstance().createButton(this._mc.getChildByTree("titleBarMc.multiShopBtn"), new ZnCallback.ButtonCallback(this._cbMultiShopButtonClicked), null, null);
		// The multi-shop button is hidden and disabled here; nothing else in this class shows it
		// again.
		if (this._multiShopBtn != null)
		{
			this._multiShopBtn.visibleAndEnable(false);
		}
		this._gold = new StatusGoldCounter(this._mc.getChildByTree("titleBarMc.goldLayNull"));
		this._isoMc.startIn(null, false);
		// The back key is bound to the close button, so pressing it follows the same path as
		// _cbCloseButton.
		this._backkey = new AndroidBackKey(this, AndroidBackKey.LayerType.BASE);
		this._backkey.addBackKeyButton(this._closeBtn);
		// Tab 1 is selected before entering the main phase; this needs the tab buttons created
		// above, because _setTab dereferences them.
		this._setTab(1);
		this._setPhase(2);
	}

	/// <summary>
	/// Entered only from _cbCloseSellShopOpen, after _removeList has nulled the buttons and
	/// scrolls, so the disable calls here mostly fall through their null checks.
	/// </summary>
	private void _phaseSell()
	{
		this.enable(false);
		this._enableTabItem(false);
		this._enableTabEquip(false);
		this._enableTabImportant(false);
		this._enableTabRankup(false);
		this._sellMain = new SellShopMain(this._parent);
	}

	/// <summary>
	/// When the sell screen ends, the phase returns to 2 and _bClose is set. Because the list UI
	/// was already removed, this screen does not reopen, and the owner sees it as finished.
	/// </summary>
	private void _controlSell()
	{
		if (this._sellMain != null)
		{
			this._sellMain.control();
			if (this._sellMain.m_bEnd)
			{
				this._setPhase(2);
				this._bClose = true;
				this._sellMain.release();
				this._sellMain = null;
			}
		}
	}

	private void _phaseMultiShop()
	{
		this.enable(false);
		this._enableTabItem(false);
		this._enableTabEquip(false);
		this._enableTabImportant(false);
		this._enableTabRankup(false);
		// The parent check keeps the container from being added twice if this phase is entered
		// again.
		if (this._sprMultiShop.parent == null)
		{
			this._parent.addChild(this._sprMultiShop);
		}
		this._multiShop = new MultiShopControl();
		this._multiShop.open(this._sprMultiShop);
	}

	/// <summary>
	/// Mirrors _controlSell: releases the multi-shop, marks the screen closed and returns to the
	/// idle phase.
	/// </summary>
	private void _controlMultiShop()
	{
		if (this._multiShop != null)
		{
			this._multiShop.control();
			if (this._multiShop.m_bEnd)
			{
				this._bClose = true;
				this._multiShop.release();
				this._multiShop = null;
				this._setPhase(2);
			}
		}
	}

	/// <summary>
	/// Toggles every button, then enables only the current tab's scroll list and forces the others
	/// off. Example: with _tabId 2, enable(true) enables the equipment scroll and disables the
	/// item, important and rank-up scrolls. The multi-shop button is not touched here.
	/// </summary>
	public void enable(bool bEnable)
	{
		if (this._tabItem != null)
		{
			this._tabItem.enable(bEnable);
		}
		if (this._tabEquip != null)
		{
			this._tabEquip.enable(bEnable);
		}
		if (this._tabImportant != null)
		{
			this._tabImportant.enable(bEnable);
		}
		if (this._tabRankup != null)
		{
			this._tabRankup.enable(bEnable);
		}
		if (this._closeBtn != null)
		{
			this._closeBtn.enable(bEnable);
		}
		if (this._sellBtn != null)
		{
			this._sellBtn.enable(bEnable);
		}
		this._enableTabItem(bEnable && this._tabId == 1);
		this._enableTabEquip(bEnable && this._tabId == 2);
		this._enableTabImportant(bEnable && this._tabId == 3);
		this._enableTabRankup(bEnable && this._tabId == 4);
		if (this._bGrandMenu)
		{
			ProcessMain.getInstance().m_grandmenu.enable(bEnable);
		}
	}

	/// <summary>
	/// Does nothing until the scroll exists. The extra _tabId check means passing true still leaves
	/// the list disabled unless tab 1 is current.
	/// </summary>
	private void _enableTabItem(bool sw)
	{
		if (this._scrollItem == null)
		{
			return;
		}
		this._scrollItem.enable(sw && this._tabId == 1);
	}

	private void _enableTabEquip(bool sw)
	{
		if (this._scrollEquip == null)
		{
			return;
		}
		this._scrollEquip.enable(sw && this._tabId == 2);
	}

	private void _enableTabImportant(bool sw)
	{
		if (this._scrollImportant == null)
		{
			return;
		}
		this._scrollImportant.enable(sw && this._tabId == 3);
	}

	private void _enableTabRankup(bool sw)
	{
		if (this._scrollRankup == null)
		{
			return;
		}
		this._scrollRankup.enable(sw && this._tabId == 4);
	}

	/// <summary>
	/// Called from _setTab after _tabId is updated, so the _enableTab* helpers see the new tab. A
	/// list built earlier is only re-enabled; its empty-list text is not recomputed.
	/// </summary>
	private void _createTabItem()
	{
		this._enableTabItem(true);
		this._enableTabEquip(false);
		this._enableTabImportant(false);
		this._enableTabRankup(false);
		if (this._scrollItem != null)
		{
			return;
		}
		this._scrollItem = new HoldItemListItemScroll(this._mc.getChildByTree("tabBaseMc.itemListMc") as MovieClip, this._aItemData, new HoldItemListMain.CallBackClickItemDetail(this._cbItemClick));
		this._scrollItem.enable(true);
		// The no-items label receives a message only when the list is empty; otherwise it is
		// blanked.
		string text = string.Empty;
		if (this._aItemData.Count == 0)
		{
			text = MessageManager.getInstance().getMessage(2106);
		}
		TextControl.setText(this._mc.getChildByTree("tabBaseMc.itemListMc.equipNoneTextMc.textDt"), text, false, true, null, false);
	}

	private void _createTabEquip()
	{
		this._enableTabItem(false);
		this._enableTabEquip(true);
		this._enableTabImportant(false);
		this._enableTabRankup(false);
		if (this._scrollEquip != null)
		{
			return;
		}
		this._scrollEquip = new HoldItemListEquipScroll(this._mc.getChildByTree("tabBaseMc.equipListMc") as MovieClip, this._aItemEquipData, new HoldItemListMain.CallBackClickDetail(this._cbEquipDetailClick));
		this._scrollEquip.enable(true);
		this._scrollEquip.setEquipType(0);
	}

	/// <summary>
	/// Same pattern as _createTabItem, for the important list and its own no-items label.
	/// </summary>
	private void _createTabImportant()
	{
		this._enableTabItem(false);
		this._enableTabEquip(false);
		this._enableTabImportant(true);
		this._enableTabRankup(false);
		if (this._scrollImportant != null)
		{
			return;
		}
		this._scrollImportant = new HoldItemListItemScroll(this._mc.getChildByTree("tabBaseMc.importantListMc") as MovieClip, this._aItemImportantData, new HoldItemListMain.CallBackClickItemDetail(this._cbItemClick));
		this._scrollImportant.enable(true);
		string text = string.Empty;
		if (this._aItemImportantData.Count == 0)
		{
			text = MessageManager.getInstance().getMessage(2108);
		}
		TextControl.setText(this._mc.getChildByTree("tabBaseMc.importantListMc.equipNoneTextMc.textDt"), text, false, true, null, false);
	}

	/// <summary>
	/// Same pattern again, using the rank-up scroll subclass and its own no-items label.
	/// </summary>
	private void _createTabRankup()
	{
		this._enableTabItem(false);
		this._enableTabEquip(false);
		this._enableTabImportant(false);
		this._enableTabRankup(true);
		if (this._scrollRankup != null)
		{
			return;
		}
		this._scrollRankup = new HoldItemListRankupScroll(this._mc.getChildByTree("tabBaseMc.rankUpItemListMc") as MovieClip, this._aItemRankupData, new HoldItemListMain.CallBackClickItemDetail(this._cbItemClick));
		this._scrollRankup.enable(true);
		string text = string.Empty;
		if (this._aItemRankupData.Count == 0)
		{
			text = MessageManager.getInstance().getMessage(2109);
		}
		TextControl.setText(this._mc.getChildByTree("tabBaseMc.rankUpItemListMc.equipNoneTextMc.textDt"), text, false, true, null, false);
	}

	/// <summary>
	/// Selects a tab. Precondition: the four tab buttons exist, so this is only valid after
	/// loading. Re-selecting the current tab returns at once. Example: _setTab(3) hides the tab3
	/// button, builds or re-enables the important list, shows only importantListMc and stops
	/// tabWindow at "page3". An id outside 1 to 4 hides all four list clips and skips the label
	/// step.
	/// </summary>
	private void _setTab(int tabId)
	{
		if (this._tabId == tabId)
		{
			return;
		}
		string label = string.Empty;
		// All tab buttons are made visible first, and then the selected tab's button is hidden.
		this._tabItem.movie.visible = true;
		this._tabEquip.movie.visible = true;
		this._tabImportant.movie.visible = true;
		this._tabRankup.movie.visible = true;
		this._tabId = tabId;
		switch (this._tabId)
		{
		case 1:
			this._tabItem.movie.visible = false;
			label = "page1";
			this._createTabItem();
			break;
		case 2:
			this._tabEquip.movie.visible = false;
			label = "page2";
			this._createTabEquip();
			break;
		case 3:
			this._tabImportant.movie.visible = false;
			label = "page3";
			this._createTabImportant();
			break;
		case 4:
			this._tabRankup.movie.visible = false;
			label = "page4";
			this._createTabRankup();
			break;
		}
		MovieClip movieClip = this._mc.getChildByTree("tabBaseMc.itemListMc") as MovieClip;
		movieClip.visible = (this._tabId == 1);
		MovieClip movieClip2 = this._mc.getChildByTree("tabBaseMc.equipListMc") as MovieClip;
		movieClip2.visible = (this._tabId == 2);
		MovieClip movieClip3 = this._mc.getChildByTree("tabBaseMc.importantListMc") as MovieClip;
		movieClip3.visible = (this._tabId == 3);
		MovieClip movieClip4 = this._mc.getChildByTree("tabBaseMc.rankUpItemListMc") as MovieClip;
		movieClip4.visible = (this._tabId == 4);
		// The label stays empty only when the id matched no case.
		if (label != string.Empty)
		{
			ZnUtils.StopLabel(this._mc.getChildByTree("tabBaseMc.tabWindow"), label);
		}
	}

	/// <summary>
	/// Ignored while the in or out animation is still running. Otherwise it disables the UI and
	/// plays the out animation; _cbClose then sets _bClose.
	/// </summary>
	private void _cbCloseButton(ButtonBase buttonbase, AsPoint pt)
	{
		if (this._isoMc != null && !this._isoMc.m_bStay)
		{
			return;
		}
		this.enable(false);
		this._isoMc.startOut(new InStayOutClip.EndCallback(this._cbClose), false);
	}

	/// <summary>
	/// Fires the close-popup callback once, then plays the out animation; _cbCloseSellShopOpen
	/// continues once the animation ends.
	/// </summary>
	private void _cbSellButton(ButtonBase buttonbase, AsPoint pt)
	{
		if (this._isoMc != null && !this._isoMc.m_bStay)
		{
			return;
		}
		this.enable(false);
		if (this._cbClosePopup != null)
		{
			this._cbClosePopup();
		}
		this._cbClosePopup = null;
		this._isoMc.startOut(new InStayOutClip.EndCallback(this._cbCloseSellShopOpen), false);
	}

	/// <summary>
	/// Same flow as the sell button, but continues to the multi-shop phase.
	/// </summary>
	private void _cbMultiShopButtonClicked(ButtonBase btn, AsPoint pos)
	{
		if (this._isoMc != null && !this._isoMc.m_bStay)
		{
			return;
		}
		this.enable(false);
		if (this._cbClosePopup != null)
		{
			this._cbClosePopup();
		}
		this._cbClosePopup = null;
		this._isoMc.startOut(new InStayOutClip.EndCallback(this._cbClosedByMultiShopOpen), false);
	}

	private void _cbClose(InStayOutClip iso)
	{
		this._bClose = true;
	}

	/// <summary>
	/// Removes the list UI and the title-bar buttons but keeps _mc, _isoMc and the data lists,
	/// which release() frees later. The fields are nulled here, so release() skips them and does
	/// not delete them twice.
	/// </summary>
	private void _removeList()
	{
		if (this._scrollItem != null)
		{
			this._scrollItem.release();
		}
		this._scrollItem = null;
		if (this._scrollEquip != null)
		{
			this._scrollEquip.release();
		}
		this._scrollEquip = null;
		if (this._scrollImportant != null)
		{
			this._scrollImportant.release();
		}
		this._scrollImportant = null;
		if (this._scrollRankup != null)
		{
			this._scrollRankup.release();
		}
		this._scrollRankup = null;
		if (this._tabItem != null)
		{
			ButtonManager.getInstance().delButton(this._tabItem, true);
		}
		this._tabItem = null;
		if (this._tabEquip != null)
		{
			ButtonManager.getInstance().delButton(this._tabEquip, true);
		}
		this._tabEquip = null;
		if (this._tabImportant != null)
		{
			ButtonManager.getInstance().delButton(this._tabImportant, true);
		}
		this._tabImportant = null;
		if (this._tabRankup != null)
		{
			ButtonManager.getInstance().delButton(this._tabRankup, true);
		}
		this._tabRankup = null;
		if (this._closeBtn != null)
		{
			ButtonManager.getInstance().delButton(this._closeBtn, true);
		}
		this._closeBtn = null;
		if (this._sellBtn != null)
		{
			ButtonManager.getInstance().delButton(this._sellBtn, true);
			// Unlike the tab and close buttons, the sell and multi-shop buttons are also released
			// after being removed from the manager.
			this._sellBtn.release();
		}
		this._sellBtn = null;
		if (this._multiShopBtn != null)
		{
			ButtonManager.getInstance().delButton(this._multiShopBtn, true);
			this._multiShopBtn.release();
		}
		this._multiShopBtn = null;
		if (this._gold != null)
		{
			this._gold.release();
		}
		this._gold = null;
	}

	/// <summary>
	/// The list must be removed before the sell phase starts; _phaseSell then finds null scrolls
	/// and only creates the sell screen.
	/// </summary>
	private void _cbCloseSellShopOpen(InStayOutClip iso)
	{
		this._removeList();
		this._setPhase(3);
	}

	private void _cbClosedByMultiShopOpen(InStayOutClip iso)
	{
		this._removeList();
		this._setPhase(4);
	}

	/// <summary>
	/// Tab button callbacks; clicking the tab that is already current is a no-op because of the
	/// guard in _setTab.
	/// </summary>
	private void _cbTabItem(ButtonBase btn, AsPoint pt)
	{
		this._setTab(1);
	}

	private void _cbTabEquip(ButtonBase btn, AsPoint pt)
	{
		this._setTab(2);
	}

	private void _cbTabImportant(ButtonBase btn, AsPoint pt)
	{
		this._setTab(3);
	}

	private void _cbTabRankup(ButtonBase btn, AsPoint pt)
	{
		this._setTab(4);
	}

	/// <summary>
	/// The whole screen is disabled while the equipment popup is open; its close callback
	/// re-enables it.
	/// </summary>
	private void _cbEquipDetailClick(ProfileEquip equip)
	{
		this.enable(false);
		this._equipDetail = new EquipItemDetail(this._parent, false, false, true, new ZnCallback.DefaultCallback(this._cbEquipDetailClose));
		this._equipDetail.open(equip);
	}

	private void _cbEquipDetailClose()
	{
		this._equipDetail.release();
		this._equipDetail = null;
		// enable(true) restores only the current tab's scroll list, as described in enable().
		this.enable(true);
	}

	/// <summary>
	/// Shared by the item, important and rank-up lists; the item-detail popup's close callback
	/// re-enables the screen.
	/// </summary>
	private void _cbItemClick(ProfileItemData item)
	{
		this.enable(false);
		this._itemDetail = new HoldItemListItemDetail(item, this._parent, new ZnCallback.DefaultCallback(this._cbItemDetailClose));
	}

	private void _cbItemDetailClose()
	{
		this._itemDetail.release();
		this._itemDetail = null;
		this.enable(true);
	}
}
