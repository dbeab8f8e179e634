/*
 * Drives the multi-shop list screen as a small phase machine: none, list selection, number
 * selection and item detail. Owners call notify with the shop data and, for buying, reciveData
 * with the item list. open then builds the clip, list and number selector once, fills the list for
 * buying (type 0) or selling, and enters list selection when the in-animation ends. A row tap
 * works out the allowed count and raises m_selectItemDataRequested, then either opens number
 * selection or raises m_selectItemNumSelected at once. The topbar and menu are reached only
 * through events, and control forwards each tick to the child parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.tween;

public class MultiShopSelect : IMultiShopObservable<MultiShopData>, IMultiShop
{
	public event Action<MultiShopSelectItemData, int> m_selectItemDataRequested = (_, __) => {};
	public event Action<int> m_selectItemNumSelected = (_) => {};
	public event Action<bool> m_selectTopbarEnableRequested = (_) => {};
	public event Action m_selectOpenMenuRequested = () => {};

	private enum _PHASE
	{
		NONE,
		LIST_SELECT,
		NUM_SELECT,
		DETAIL,
	}

	/// <summary>
	/// Changed only through _setPhase, which runs the entry action of the new phase.
	/// </summary>
	private _PHASE _phase = _PHASE.NONE;
	private DisplayObjectContainer _sprList = null;
	private DisplayObjectContainer _sprNumSelect = null;
	private DisplayObjectContainer _sprDetail = null;
	private MovieClip _listMc = null;
	private InStayOutClip _iso = null;
	private MultiShopScrollList _scrollList = null;
	private MultiShopNumSelect _numSelect = null;
	private EquipItemDetail _equip = null;
	private HoldItemListItemDetail _itemDetail = null;
	private MultiShopData _selectData = null;
	/// <summary>
	/// Filled by reciveData and shown in buy mode; sell mode reads the user's inventory instead.
	/// </summary>
	private List<MultiShopBuyItemData> _buyItemList = new List<MultiShopBuyItemData>();

	/// <summary>
	/// The detail container is added to parent after the list container, so it comes later in the
	/// child order; number selection gets its own parent.
	/// </summary>
	public MultiShopSelect(pumpkin.display.DisplayObjectContainer parent, pumpkin.display.DisplayObjectContainer numSelectParent)
	{
		_sprList = new DisplayObjectContainer();
		parent.addChild(_sprList);
		_sprDetail = new DisplayObjectContainer();
		parent.addChild(_sprDetail);
		_sprNumSelect = new DisplayObjectContainer();
		numSelectParent.addChild(_sprNumSelect);
	}

	/// <summary>
	/// The list is disabled first. If the click ends in NONE it stays disabled until
	/// enableSelectScreen or another phase change enables it again.
	/// </summary>
	private void _selectListItemClicked(MultiShopScrollListItem listItem)
	{
		_scrollList.enable(false);

		MultiShopSelectItemData itemData = new MultiShopSelectItemData();
		int maxNum = 0;
		int haveNum = 0;
		if (_selectData.m_type == 0)
		{
			MultiShopBuyItemData buyItemData = listItem.m_itemData;
			itemData.setParameter(buyItemData.m_category, buyItemData.m_id, buyItemData.m_itemCategory, buyItemData.m_itemId, buyItemData.m_point);
			
			//所持数に合わせる
			int maxBuyNum = ProfileSystem.m_profileUser.m_multiPoint/buyItemData.m_point;
			// The buy count is capped by points: with 250 points and a price of 100, maxBuyNum is
			// 2. A rest count other than -1 caps it further, so 5 left gives min(5, 2) = 2.
			if (buyItemData.m_restNum != -1)
			{
				maxNum = Math.Min(buyItemData.m_restNum, maxBuyNum);
			}
			else
			{
				maxNum = maxBuyNum;
			}
			haveNum = ProfileSystem.m_profileUser.getItemNum(buyItemData.m_itemCategory, buyItemData.m_itemId);

			//同じアイテムが最大999個まで
			if (buyItemData.m_category == 1)
			{
				// For category 1, owned plus bought may not exceed 999, so owning 998 leaves
				// min(2, 1) = 1. Owning 999 or more makes this zero or less, and the check below
				// stops that case.
				maxNum = Math.Min(maxNum, 999 - haveNum); 
			}
		}
		else
		{
			ProfileItemData profileItemData = listItem.m_profileItemData;
			// Sell entries are passed with category 1, id -1, the profile item's category and id,
			// and its sell price. The allowed count is everything owned.
			itemData.setParameter(1, -1, profileItemData.m_category, profileItemData.m_id, profileItemData.m_multiSell);
			maxNum = ProfileSystem.m_profileUser.getItemNum(profileItemData.m_category, profileItemData.m_id);
		}
		// The data is raised before the phase decision, so listeners receive it even when the
		// purchase is then stopped for lack of points or a full stack.
		m_selectItemDataRequested(itemData, maxNum);
		
		//所持ポイントが足りない
		if (_selectData.m_type == 0 && itemData.m_price > ProfileSystem.m_profileUser.m_multiPoint)
		{
			_setPhase(_PHASE.NONE);
		}
		//同じアイテムが最大999個以上持っている
		else if (_selectData.m_type == 0 && haveNum >= 999)
		{
			_setPhase(_PHASE.NONE);
		}
		else if (_selectData.m_bNumSelect)
		{
			_setPhase(_PHASE.NUM_SELECT);
		}
		else//個数選択なしの場合
		{
			// Without number selection, the shop data's preset count is used as the chosen count.
			m_selectItemNumSelected(_selectData.m_num);
			_setPhase(_PHASE.NONE);
		}
	}

	/// <summary>
	/// Only category 13 opens a detail view; for other categories the click does nothing and the
	/// phase stays as it was.
	/// </summary>
	private void _selectDetailButtonClicked(ProfileItemData item)
	{
		if (item.m_category == 13)
		{
			_itemDetail = new HoldItemListItemDetail(item, _sprDetail, _cbDetailCloed);
			_setPhase(_PHASE.DETAIL);
		}
	}

	private void _selectNumDecideButtonCkicked(int num)
	{
		m_selectItemNumSelected(num);
		_setPhase(_PHASE.NONE);
	}

	/// <summary>
	/// Each child is unhooked from its events before it is released; then the clip and all three
	/// containers are detached from their parents.
	/// </summary>
	public void release()
	{
		m_selectOpenMenuRequested = null;
		m_selectTopbarEnableRequested = null;
		m_selectItemDataRequested = null;
		m_selectItemNumSelected = null;
		
		if (_numSelect != null)
		{
			_numSelect.m_multiShopNumSelectDecideButtonClicked -= _selectNumDecideButtonCkicked;
			_numSelect.release();
		}
		_numSelect = null;

		if (_scrollList != null)
		{
			_scrollList.m_selectListItemClicked -= _selectListItemClicked;
			_scrollList.m_detailButtonClicked -= _selectDetailButtonClicked;
			_scrollList.release();
		}
		_scrollList = null;

		if (_iso != null)
		{
			_iso.release();
		}
		_iso = null;
		
		_listMc = ZnUtils.removeParent(_listMc);
		_sprList = ZnUtils.removeParent(_sprList);
		_sprNumSelect = ZnUtils.removeParent(_sprNumSelect);
		_sprDetail = ZnUtils.removeParent(_sprDetail);
	}

	/// <summary>
	/// Re-entering the current phase is ignored, so an entry action runs only on a change. NONE has
	/// no entry action.
	/// </summary>
	private void _setPhase(_PHASE phase)
	{
		if (_phase == phase)
		{
			return;
		}

		_phase = phase;
		switch (_phase)
		{
		case _PHASE.LIST_SELECT:
			_phaseListSelect();
			break;
		
		case _PHASE.NUM_SELECT:
			_phaseNumSelect();
			break;

		case _PHASE.DETAIL:
			_phaseDetail();
			break;
		}
	}

	/// <summary>
	/// Children are ticked on every call, whatever the phase; the per-phase control handlers are
	/// empty.
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
		case _PHASE.LIST_SELECT:
			_controlListSelect();
			break;

		case _PHASE.NUM_SELECT:
			_controlNumSelect();
			break;
		}	

		if (_scrollList != null)
		{
			_scrollList.control();
		}

		if (_numSelect != null)
		{
			_numSelect.control();
		}

		if (_itemDetail != null)
		{
			_itemDetail.control();
		}
	}

	public void open()
	{
		if (_listMc == null)
		{
			_init();
		}

		// If the list is already on screen, nothing is refilled or replayed.
		if (_iso.m_bStay)
		{
			return;
		}

		//枠の表示
		if (_selectData.m_type == 0)
		{
			TextControl.setIdText(_listMc.getChildByTree("baseMc.ShopTitleMc.textDt"), 2637);
			_scrollList.updateBuyList(_buyItemList, true);
			_setBuyListEmptyMessage(_buyItemList.Count == 0);
		}
		else
		{
			TextControl.setIdText(_listMc.getChildByTree("baseMc.ShopTitleMc.textDt"), 2638);
			List<ProfileItemInventory> sells = ProfileSystem.m_profileUser.getCanSellItemInventoryByCategoryId(13);
			_scrollList.updateSellList(sells, true);
			_setSellListEmptyMessage(sells.Count == 0);
		}

		// List selection, and with it an enabled list, starts only after the in-animation
		// finishes.
		_iso.startIn(delegate(InStayOutClip partsIso)
		{
			_setPhase(_PHASE.LIST_SELECT);
		});
	}

	public void notify(MultiShopData t)
	{
		_selectData = t;
	}

	/// <summary>
	/// Requires open to have run, since _numSelect is created there; it closes number selection
	/// only while it is on screen.
	/// </summary>
	public void closeNumSelect()
	{
		if (_numSelect.m_bStay == false) // NUM_SELECT以外の場合
		{
			return;
		}

		_numSelect.close();
	}

	/// <summary>
	/// Restores the screen after the list was disabled. If number selection is still on screen it
	/// is reopened; otherwise the list is enabled and refreshed with false instead of open's true.
	/// enable(true) is called directly because _setPhase skips the entry action when the phase is
	/// already LIST_SELECT.
	/// </summary>
	public void enableSelectScreen()
	{
		if (_numSelect.m_bStay) // NUM_SELECT
		{
			_numSelect.reOpen();
			_setPhase(_PHASE.NUM_SELECT);
		}
		else // LIST_SELECT
		{
			_scrollList.enable(true);
			if (_selectData.m_type == 0)
			{
				_scrollList.updateBuyList(_buyItemList, false);
				_setBuyListEmptyMessage(_buyItemList.Count == 0);
			}
			else
			{
				List<ProfileItemInventory> sells = ProfileSystem.m_profileUser.getCanSellItemInventoryByCategoryId(13);
				_scrollList.updateSellList(sells, false);
				_setSellListEmptyMessage(sells.Count == 0);
			}
			_setPhase(_PHASE.LIST_SELECT);
		}
	}

	private void _phaseListSelect()
	{
		_scrollList.enable(true);
	}

	private void _controlListSelect()
	{}

	private void _phaseNumSelect()
	{
		_scrollList.enable(false);
		_numSelect.open(_selectData);
	}

	private void _controlNumSelect()
	{}

	/// <summary>
	/// The topbar and list stay disabled while the detail view is open; _cbDetailCloed turns both
	/// back on.
	/// </summary>
	private void _phaseDetail()
	{
		m_selectTopbarEnableRequested(false);
		_scrollList.enable(false);
	}

	/// <summary>
	/// A null table or a missing aItemList keeps the previous list. Otherwise the list is replaced
	/// by one entry per Hashtable in aItemList.
	/// </summary>
	public void reciveData(Hashtable obj)
	{
		if (obj == null || (obj != null && obj["aItemList"] == null))
		{
			return;
		}
		_buyItemList.Clear();
		foreach(Hashtable table in (obj["aItemList"] as ArrayList))
		{
			MultiShopBuyItemData data = new MultiShopBuyItemData(table);
			_buyItemList.Add(data);
		}
	}

	/// <summary>
	/// From list selection it plays the out-animation and requests the menu once it ends. Any other
	/// phase is handled as number selection and returns to the list with the topbar enabled.
	/// </summary>
	public void backButtonClicked()
	{
		if (_phase == _PHASE.LIST_SELECT)
		{
			_scrollList.enable(false);
			_iso.startOut(delegate(InStayOutClip partsIso)
			{
				m_selectOpenMenuRequested();
			});
			_setPhase(_PHASE.NONE);
			m_selectTopbarEnableRequested(false);
		}
		else // NUM_SELECT
		{
			_scrollList.enable(true);
			_numSelect.close();
			_setPhase(_PHASE.LIST_SELECT);
			m_selectTopbarEnableRequested(true);
		}
	}

	/// <summary>
	/// Creates the clip, in/out animator, scroll list and number selector once and hooks their
	/// events; release unhooks them.
	/// </summary>
	private void _init()
	{
		_listMc = ResourceManager.getInstance().createResource("shopMc", MultiShopControl.m_resourcePath);
		_sprList.addChild(_listMc);
		_iso = new InStayOutClip(_listMc);
		
		_scrollList = new MultiShopScrollList(_listMc.getChildByTree("baseMc.listMc") as MovieClip);
		_scrollList.m_selectListItemClicked += _selectListItemClicked;
		_scrollList.m_detailButtonClicked += _selectDetailButtonClicked;

		_numSelect = new MultiShopNumSelect(_sprNumSelect);
		_numSelect.m_multiShopNumSelectDecideButtonClicked += _selectNumDecideButtonCkicked;
	}
	
	/// <summary>
	/// An empty buy list shows message 2648; otherwise the text is cleared. The sell variant below
	/// uses 2649.
	/// </summary>
	private void _setBuyListEmptyMessage(bool bEmpty)
	{
		if (bEmpty)
		{
			TextControl.setIdText(_listMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), 2648);
		}
		else
		{
			TextControl.setText(_listMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), string.Empty);
		}
	}

	private void _setSellListEmptyMessage(bool bEmpty)
	{
		if (bEmpty)
		{
			TextControl.setIdText(_listMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), 2649);
		}
		else
		{
			TextControl.setText(_listMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), string.Empty);
		}
	}

	/// <summary>
	/// Closing the detail view re-enables the topbar and returns to list selection, whose entry
	/// action enables the list again.
	/// </summary>
	private void _cbDetailCloed()
	{
		m_selectTopbarEnableRequested(true);
		_setPhase(_PHASE.LIST_SELECT);
	}
}
