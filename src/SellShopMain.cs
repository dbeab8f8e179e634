using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing sell screen of the held items (HoldItemListMain): the items that can
/// be sold, each row showing its sell price and count (ItemMenuListItem); a tap asks whether to
/// sell one and sells it (NetTaskItemDealing, ITEM_DEALING_SELL), after which the rows and the
/// gold are shown again. The close button ends it (m_bEnd). The owner runs control() each frame.
/// </summary>
public class SellShopMain
{
	private DisplayObjectContainer _parent;
	private MovieClip _mc;
	private SellShopList _list;
	private ButtonBase _closeBtn;
	private AndroidBackKey _backkey;
	private WindowYesNoWindow _confirmWindow;
	private List<ProfileItemData> _aSellItem;
	private ProfileItemData _sellItem;
	private bool _bEnd;

	public bool m_bEnd { get { return _bEnd; } }

	public SellShopMain(DisplayObjectContainer parent)
	{
		_parent = parent;
		_mc = ResourceManager.getInstance().createResource("SellWinMc", ItemShopMenu.getFileName);
		_parent.addChild(_mc);
		_closeBtn = new ButtonBase(_mc.getChildByName("closeBtn"), (ButtonBase b, AsPoint pt) => { _bEnd = true; });
		TextControl.setIdText(_mc.getChildByTree("closeBtn.textMc.textDt"), 10, false, true);
		ButtonManager.getInstance().addButton(_closeBtn);
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_closeBtn);
		_updateList();
	}

	/// <summary>
	/// The held items that can be sold, in the order the profile keeps them.
	/// </summary>
	public static List<ProfileItemData> getSellItemList()
	{
		List<ProfileItemData> list = new List<ProfileItemData>();
		foreach (ProfileItemInventory inventory in ProfileSystem.m_profileUser.getItemAllAry())
		{
			if (inventory.m_num <= 0)
			{
				continue;
			}
			ProfileItemData data = ProfileSystem.m_pItemDataManager.getItemObject(inventory);
			if (data != null && data.m_bIsCanSell)
			{
				list.Add(data);
			}
		}
		return list;
	}

	private void _updateList()
	{
		if (_list != null)
		{
			_list.release();
		}
		_aSellItem = getSellItemList();
		_list = new SellShopList(_mc.getChildByName("listMc"), _aSellItem, _cbTouchItem);
		TextControl.setText(_mc.getChildByTree("goldMc.textDt"), ZnUtils.int2zen(ProfileSystem.m_profileUser.m_gold), false, true);
	}

	public void release()
	{
		if (_confirmWindow != null)
		{
			_confirmWindow.release();
		}
		_confirmWindow = null;
		if (_list != null)
		{
			_list.release();
		}
		_list = null;
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		if (_closeBtn != null)
		{
			ButtonManager.getInstance().delButton(_closeBtn);
		}
		_closeBtn = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
		_parent = null;
	}

	public void control()
	{
		if (_list != null)
		{
			_list.control();
		}
		if (_confirmWindow != null)
		{
			_confirmWindow.control();
			if (_confirmWindow.m_bClosed)
			{
				bool bYes = _confirmWindow.m_bWasYes;
				_confirmWindow.release();
				_confirmWindow = null;
				if (bYes)
				{
					NetMediator.getInstance().request(new NetTaskItemDealing(_cbReceiveSell, _sellItem.m_category, _sellItem.m_id, 1, ConstDefine.ITEM_DEALING_SELL));
				}
				else
				{
					_enable(true);
				}
			}
		}
	}

	private void _enable(bool b)
	{
		_list.enable(b);
		_closeBtn.enable(b);
	}

	private void _cbTouchItem(ScrollViewItemBase item)
	{
		ItemMenuListItem row = item as ItemMenuListItem;
		if (row == null || _confirmWindow != null)
		{
			return;
		}
		_sellItem = _aSellItem[row.m_id];
		_enable(false);
		string text = _sellItem.m_name + " " + ZnUtils.str2zenkaku(Printf.printf("%dG", _sellItem.m_sell));
		_confirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addTexts(new string[] { text })
			.addYesNoButton(1, 2));
	}

	private void _cbReceiveSell(NetResult res)
	{
		if (_mc == null)
		{
			return;
		}
		_updateList();
		_enable(true);
	}

	/// <summary>
	/// The rows of the items to sell.
	/// </summary>
	private class SellShopList : ScrollViewBase
	{
		public SellShopList(DisplayObject baseMc, List<ProfileItemData> aItem, CallbackFunc cbTouch)
			: base(baseMc, cbTouch, null, null)
		{
			for (int i = 0; i < aItem.Count; i++)
			{
				MovieClip dummy = new MovieClip();
				ItemMenuListItem row = new ItemMenuListItem(dummy, aItem[i], false);
				row.setId(i);
				_addItem(row);
			}
		}
	}
}
