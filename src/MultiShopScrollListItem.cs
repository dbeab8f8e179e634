/*
 * Renders one row of the multi-shop scroll list. A row is either an item the shop sells
 * (setBuyItemData) or an owned item the user can sell (setSellItemData). The setter builds the
 * row's movie clip once and fills the cheap fields at once. Names, prices, the detail button and
 * the icon image are filled later in _inRange, which treats a null _image as "not yet built". A
 * tap either hits the detail button, which raises m_detailButtonClicked with category and item id,
 * or selects the row; rows with nothing left ignore taps.
 */
using System;
using pumpkin.display;

public class MultiShopScrollListItem : ScrollViewItemBase
{
	/// <summary>
	/// Raised with (category, item id) when the detail button is tapped; it is set to null in
	/// release.
	/// </summary>
	public event Action<int, int> m_detailButtonClicked = (_, ___) => {};

	private MultiShopBuyItemData _itemData = null;
	private ProfileItemData _profileItemData = null;
	private PngImageLoader _image = null;
	private ButtonBase _detailButton = null;
	/// <summary>
	/// Starts true. setBuyItemData sets it false when m_restNum is 0, and then _onMouseItem and
	/// _touch reject taps on the row.
	/// </summary>
	private bool _bClicked = true;
	private string _iconImagePath = null;

	/// <summary>
	/// Durations in milliseconds used by _getLimitText. _LIMIT is 30 days; a gap at or beyond it
	/// gives no remaining-time text.
	/// </summary>
	private static readonly long _ONE_SECOND = 1000;
	private static readonly long _ONE_MINUTE = _ONE_SECOND * 60;
	private static readonly long _ONE_HOUR = _ONE_MINUTE * 60;
	private static readonly long _ONE_DAY = _ONE_HOUR * 24;
	private static readonly long _LIMIT = _ONE_DAY * 30;

	public MultiShopScrollListItem()
	{}

	public MultiShopBuyItemData m_itemData
	{
		get
		{
			return _itemData;
		}
	}

	public ProfileItemData m_profileItemData
	{
		get
		{
			return _profileItemData;
		}
	}

	public override void release()
	{
		if (_detailButton != null)
		{
			_delButton(_detailButton);
		}
		if (_image != null)
		{
			_image.release();
		}
		_image = null;
		m_detailButtonClicked = null;
		
		base.release();
	}

	protected override void _onMouseItem(AsPoint pos)
	{
		if (_bClicked == true)
		{
			base._onMouseItem(pos);
		}
	}

	public void setBuyItemData(MultiShopBuyItemData itemData)
	{
		_itemData = itemData;
		_createMovieClip("buyListBtn");
		// A remaining count of 0 makes the row untappable and shows selloutMc. Any other value,
		// including -1, keeps it tappable.
		_bClicked = ((_itemData.m_restNum == 0) ? false : true);
		_mc.getChildByName("newMc").visible = _itemData.m_bNewIcon;
		_mc.getChildByName("selloutMc").visible = !_bClicked;
		
		// The icon path is resolved only while no image exists, and the loader itself is made
		// later in _inRange. Category 1 takes the path from the item data manager; any other
		// category builds it from the emote parameters' file name.
		if (_image == null)
		{
			_iconImagePath = (_itemData.m_category == 1) ? ProfileSystem.m_pItemDataManager.getFileNameFromId(_itemData.m_itemCategory, _itemData.m_itemId)
				: "stamp/balloon/" + MultiEmoteManager.getInstance().getParamById(_itemData.m_itemId).m_fileName;
		}

		// An m_limitNum of -1 marks an item without a stock limit, so the remaining count text is
		// left untouched.
		if (_itemData.m_limitNum != -1)
		{
			string numText = _itemData.m_restNum.ToString();
			TextControl.setText(_mc.getChildByTree("goodsNumMc.numDt"), numText);
		}		

		// The term text is shown only when both the start and end times are non-zero.
		if (_itemData.m_startTime != 0 && _itemData.m_endTime != 0)
		{
			string limitText = _getLimitText();
			TextControl.setText(_mc.getChildByTree("termMc.textDt"), limitText);
		}
	}	
	
	public void setSellItemData(ProfileItemInventory itemInventory)
	{
		// Sell rows look up item data from the inventory spec and show how many of that item the
		// user currently owns.
		_profileItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(itemInventory.m_spec);
		_createMovieClip("sellListBtn");
		int num = ProfileSystem.m_profileUser.getItemNum(_profileItemData.m_category, _profileItemData.m_id);
		TextControl.setText(_mc.getChildByTree("numMc.textDt"), num.ToString());
		
		if (_image == null)
		{
			_iconImagePath = ProfileSystem.m_pItemDataManager.getFileNameFromId(_profileItemData.m_category, _profileItemData.m_id);
		}
	}

	/// <summary>
	/// Runs when the row enters the visible range. The first call fills the text fields and loads
	/// the icon, and later calls return early because _image is set. The icon is sized to the
	/// larger side of itemNull, so a 100 x 80 frame gives 100.
	/// </summary>
	protected override void _inRange()
	{
		base._inRange();
		if (_image != null)
		{
			return;
		}
		if (_itemData != null)
		{
			_setBuyListText();
		}
		else if (_profileItemData != null)
		{
			_setSellListtext();
		}

		int itemFrameSize = Math.Max((int)_mc.getChildByName("itemNull").width, (int)_mc.getChildByName("itemNull").height);
		_image = new PngImageLoader(_iconImagePath);
		_image.setIconSize(itemFrameSize);
		(_mc.getChildByName("itemNull") as MovieClip).addChild(_image);
	}

	/// <summary>
	/// Matches a buy row only when shop id, item category and item id all agree; a row without buy
	/// data returns false.
	/// </summary>
	public bool isUpdateBuyItem(int id, int category, int itemId)
	{
		if (_itemData == null)
		{
			return false;
		}
		return (_itemData.m_id == id && _itemData.m_itemCategory == category && _itemData.m_itemId == itemId);
	}

	/// <summary>
	/// Matches by category and id; a row without sell data returns false.
	/// </summary>
	public bool isUpdateSellItem(int category, int id)
	{
		if (_profileItemData == null)
		{
			return false;
		}
		return (_profileItemData.m_category == category && _profileItemData.m_id == id);
	}

	/// <summary>
	/// The clip is built only once, so calling a setter again reuses the existing clip, whose label
	/// was fixed by the first call.
	/// </summary>
	private void _createMovieClip(string label)
	{
		if (_mc != null)
		{
			return;
		}
		construct(ResourceManager.getInstance().createResource(label, MultiShopControl.m_resourcePath));
	}

	/// <summary>
	/// Needs buy data and a clip that has detailBtnMc, so sell rows never get a detail button.
	/// Category 0 hides the button instead of creating one.
	/// </summary>
	private void _createDetailButton()
	{
		if (_itemData == null || _mc == null || _mc.getChildByNameNullable("detailBtnMc") == null)
		{
			return;
		}

		if (_itemData.m_category != 0)
		{
			_detailButton = new ButtonBase(_mc.getChildByName("detailBtnMc"),
				                           _cbDetailButtonClicked);
			TextControl.setIdText(_detailButton.movie.getChildByTree("DetailsBtnTextMc.textDt"), 15);
			_addButton(_detailButton);
		}
		else
		{
			_mc.getChildByName("detailBtnMc").visible = false;
		}
	}

	private void _setBuyListText()
	{
		TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _itemData.m_getTitle);
		TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), _itemData.m_point + MessageManager.getInstance().getMessage(2641));
		
		string strBalance = string.Empty;
		if (_itemData.m_limitNum != -1)
		{
			strBalance = MessageManager.getInstance().getMessage(2642);
		}
		TextControl.setText(_mc.getChildByTree("goodsNumMc.textDt"), strBalance);
		_createDetailButton();
	}
	
	private void _setSellListtext()
	{
		TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _profileItemData.m_name);
		TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), _profileItemData.m_multiSell + MessageManager.getInstance().getMessage(2641));
		TextControl.setIdText(_mc.getChildByTree("numPossessTitleMc.textDt"), 570);
	}

	protected override bool _touch()
	{
		return _bClicked;
	}

	/// <summary>
	/// The flag is cleared before the base handles the tap, so a value left from an earlier tap
	/// cannot trigger selection. _checkHitButton sets it again only when the detail button was
	/// missed.
	/// </summary>
	public override bool touch(AsPoint pos)
	{
		_bCallback = false; //タップしたとき,詳細ボタンのcallback抑止のために必要
		return base.touch(pos);
	}

	/// <summary>
	/// List rows handle neither long presses nor touch-down.
	/// </summary>
	protected override bool _longTouch()
	{
		return false;
	}

	protected override bool _touchDown()
	{
		return false;
	}

	private void _cbDetailButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// Buy rows report their item category and item id; sell rows report their profile category
		// and id.
		int category = (_itemData != null) ? _itemData.m_itemCategory : _profileItemData.m_category;
		int itemId = (_itemData != null) ? _itemData.m_itemId : _profileItemData.m_id;
		m_detailButtonClicked(category, itemId);
	}

	protected override bool _checkHitButton(AsPoint pos)
	{
		//階層:詳細ボタン > 本文
		bool bHit = base._checkHitButton(pos);
		if (!bHit)
		{
			_bCallback = true; //詳細ボタンにタップしてなければリスト選択
		}
		return bHit;
	}

	/// <summary>
	/// Builds the remaining-time text from the end time (epoch seconds, scaled to milliseconds) and
	/// the current epoch time. The gap is made absolute, so an end time in the past still counts.
	/// It shows minutes under one hour, hours under one day and days under 30 days, each formatted
	/// with %2d and turned full-width. Example: a 5,400,000 ms gap is not under _ONE_HOUR
	/// (3,600,000) but is under _ONE_DAY, giving 5,400,000 / 3,600,000 = 1 hour.
	/// </summary>
	private string _getLimitText()
	{
		AsDate endTime = new AsDate();
		endTime.setTime((double)(AScomp.toDouble(_itemData.m_endTime)*1000));

		AsDate nowTime = new AsDate();
		nowTime.setTime((double)(AScomp.toDouble(ProfileSystem.getInstance().getNowEpochTime()) * 1000));

		long diff = endTime.getTime() - nowTime.getTime();
		if (diff < 0)
		{
			diff = -diff;
		}

		string resultText = MessageManager.getInstance().getMessage(26);
		if (diff < _ONE_HOUR)
		{
			long time = diff / _ONE_MINUTE;
			resultText += ZnUtils.str2zenkaku(Printf.printf("%2d", time));
			resultText += MessageManager.getInstance().getMessage(2643);
		}
		else if (diff < _ONE_DAY)
		{
			long time = diff / _ONE_HOUR;
			resultText += ZnUtils.str2zenkaku(Printf.printf("%2d", time));
			resultText += MessageManager.getInstance().getMessage(2644);
		}
		else if(diff < _LIMIT) 
		{
			long time = diff / _ONE_DAY;
			resultText += ZnUtils.str2zenkaku(Printf.printf("%2d", time));
			resultText += MessageManager.getInstance().getMessage(2645);
		}
		else
		{
			// A gap of 30 days or more shows no text at all, and the message 26 prefix is dropped
			// too.
			resultText = string.Empty;
		}

		return resultText;
	}
}
