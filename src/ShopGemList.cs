/*
 * Runs the shop's gem purchase list as a phase state machine. _setPhase runs an entry handler once
 * per phase change, and control runs the current phase's per-frame handler, then any open dialog,
 * then the base scroll view. open fetches the server's deposit list, registers product ids with
 * InAppPaymentWrapper, loads store item infos into list items, restores any incomplete purchase,
 * plays the in animation and waits for a gem pick. A pick goes through a confirmation or limit
 * dialog to the store purchase, whose result chooses a dialog and the next phase; a purchase
 * suspended for over five seconds starts a reinit and restore. Closing plays the out animation and
 * ends in the none phase.
 */
using pumpkin.display;


using System.Collections;
using System.Collections.Generic;

public class ShopGemList : ScrollViewBase {
	/// <summary>
	/// Only the value of each phase matters to the switches in _setPhase and control; the none
	/// phase is 0, the field's default, so a new list counts as closed.
	/// </summary>
	private const int _PHASE_NONE				= 0;
	private const int _PHASE_GET_PRODUCT_ID		= 1;
	private const int _PHASE_RECEIVE			= 2;
	private const int _PHASE_INCOMPLETE_PURCHASE = 3;
	private const int _PHASE_RESTORE_PURCHASE	= 4;
	private const int _PHASE_IN					= 5;
	private const int _PHASE_SELECT				= 6;
	private const int _PHASE_PURCHASE_LIMIT		= 7;
	private const int _PHASE_PURCHASE_CONFIRM	= 8;
	private const int _PHASE_PURCHASE			= 9;
	private const int _PHASE_PURCHASE_FINISH	= 10;
	private const int _PHASE_WEBVIEW			= 11;
	private const int _PHASE_OUT				= 12;
	private const int _PHASE_GET_ITEM_ERROR		= 20;
    private const int _PHASE_SUSPEND_INFO       = 30;
    private const int _PHASE_SUSPEND_RESTORE    = 31;

    /// <summary>
    /// Compared against differences of epoch times in _controlPurchase, so it counts the seconds of
    /// suspend allowed before the restore path starts.
    /// </summary>
    private const int _PURCHAGE_WAIT_TIME       = 5;//秒

    private int _phase;
	/// <summary>
	/// The phase to enter once the purchase-result or suspend-restore dialog closes, or at once
	/// when the finish phase shows no dialog.
	/// </summary>
	private int _nextPhase;

	private MovieClip _gemMc;
	/// <summary>
	/// Pool of items detached by clearItem, so setItem can reuse them before creating new ones.
	/// </summary>
	private ArrayList _aStackItem = new ArrayList();

	/// <summary>
	/// The last gem picked in the select phase; the purchase and the /gem/ and /money/ replacements
	/// read it.
	/// </summary>
	private ShopGemListItem _selectItem;

	/// <summary>
	/// At most one dialog is held at a time; every path that closes it releases it and sets this to
	/// null before changing phase.
	/// </summary>
	private WindowYesNoWindow _confirmWnd;

	private string _url;
	private WindowWebViewScreen _webViewWindow;

	private InAppPaymentResult _purchaseResult;

	private ZnCallback.BoolCallback _cbBackEnable;

    /// <summary>
    /// The profile gem count taken before the suspend reinit, compared after the restore to see
    /// whether gems arrived.
    /// </summary>
    int _prevGem;

    /// <summary>
    /// Taken from the deposit list reply and passed to every item in setItem.
    /// </summary>
    bool _bFirstPaymentBonus;

    /// <summary>
    /// Message replacement rules: "/gem/" becomes the selected item's name and "/money/" its money
    /// text.
    /// </summary>
    protected ArrayList _A_REPL_INFO	= new ArrayList();
    /// <summary>
    /// -1 means no suspend has been seen yet in the current purchase.
    /// </summary>
    private int _suspendWaitTime;

	public ShopGemList( DisplayObjectContainer parent, int cbtType, ZnCallback.BoolCallback cbBackEnable) {
		string jemWinId = string.Empty;
		jemWinId = "jemWinAndMs";
		_gemMc = ResourceManager.getInstance().createResource(jemWinId, "main/Shop.swf");
		parent.addChild(_gemMc);

		construct(_gemMc.getChildByTree("jamMoneyMc.ListMc") as DisplayObjectContainer, null, null, null, cbtType);

        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/gem/", "g")   , _cbReplGem));
        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/money/", "g") , _cbReplMoney));

		ZnUtils.StopLabel(_gemMc, "stop");

		_cbtType = cbtType;

		WindowWebViewScreenConfig config = new WindowWebViewScreenConfig();
		config.m_buttonType = 0;
		config.m_cbtType = _cbtType;

        //コールバック
        _cbBackEnable = cbBackEnable;
    }

	public void open() {
		_setPhase(_PHASE_GET_PRODUCT_ID);
	}

	/// <summary>
	/// True only while waiting for a pick, so it is false during loading, dialogs, purchases and
	/// animations.
	/// </summary>
	public bool isOpened {
		get {
			return _phase == _PHASE_SELECT;
		}
	}

	public void close() {
		_setPhase(_PHASE_OUT);
	}

	/// <summary>
	/// True before the first open, and again after the out animation or the item-load error dialog
	/// ends.
	/// </summary>
	public bool isClosed {
		get {
			return _phase == _PHASE_NONE;
		}
	}

	public override void release() {
		base.release();

        //削除
				ZnUtils.removeParent(_gemMc);
		_gemMc = null;

		_cbBackEnable = null;

		// Pooled items are released here, and the clip and any dialog or web view held by this
		// list are dropped.
		for (int i = 0, iLen = _aStackItem.Count; i < iLen; i++) {
			ScrollViewItemBase item = _aStackItem[i] as ScrollViewItemBase;
			item.release();
		}
		_aStackItem = null;

		if (_confirmWnd != null) {
			_confirmWnd.release();
			_confirmWnd = null;
		}
		if (_webViewWindow != null) {
			_webViewWindow.release();
			_webViewWindow = null;
		}
	}

	public override void enable(bool bEnable) {
		base.enable(bEnable);
	}

	private void _setPhase(int phase)
	{
		// Re-entering the current phase is ignored, so entry handlers run once per change; calling
		// open twice before the reply issues a single request.
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;

		switch (_phase)
		{
		case _PHASE_GET_PRODUCT_ID:	_changeGetProductId();		break;
		case _PHASE_RECEIVE:		_changeReceive();			break;
		case _PHASE_IN:				_changeIn();				break;
		case _PHASE_SELECT:			_changeSelect();			break;
		case _PHASE_PURCHASE_LIMIT:	_changePurchaseLimit();		break;
		case _PHASE_INCOMPLETE_PURCHASE:	_changeIncompletePurchase();break;
		case _PHASE_RESTORE_PURCHASE:	    _changeRestorePurchase();	break;
		case _PHASE_PURCHASE_CONFIRM:	_changePurchaseConfirm();	break;
		case _PHASE_PURCHASE:		_changePurchase();			break;
		case _PHASE_PURCHASE_FINISH:	_changePurchaseFinish();	break;
		case _PHASE_GET_ITEM_ERROR:		_changeGetItemError();		break;
            case _PHASE_SUSPEND_INFO:
                _changeSuspendInfo();
                break;
            case _PHASE_SUSPEND_RESTORE:
                _changeSuspendRestore();
                break;
            case _PHASE_OUT:			_changeOut();				break;
		}
	}

	override public void control() {
		switch (_phase) {
		case _PHASE_GET_PRODUCT_ID:	_controlGetProductId();		break;
		case _PHASE_RECEIVE:		_controlReceive();			break;
		case _PHASE_IN:				_controlIn();				break;
		case _PHASE_SELECT:			_controlSelect();			break;
		case _PHASE_PURCHASE_LIMIT:	_controlPurchaseLimit();	break;
			case _PHASE_INCOMPLETE_PURCHASE:	_controlIncompletePurchase();break;
			case _PHASE_RESTORE_PURCHASE:	_controlRestorePurchase();			break;
		case _PHASE_PURCHASE_CONFIRM:	_controlPurchaseConfirm();	break;
		case _PHASE_PURCHASE:		_controlPurchase();			break;
		case _PHASE_PURCHASE_FINISH:	_controlPurchaseFinish();	break;
		case _PHASE_GET_ITEM_ERROR:		_controlGetItemError();		break;
            case _PHASE_SUSPEND_INFO:
                _controlSuspendInfo();
                break;
            case _PHASE_SUSPEND_RESTORE:
                _controlSuspendRestore();
                break;
            case _PHASE_OUT:			_controlOut();				break;
		}

		// The dialog updates after the phase handler, so a dialog that closes during this update
		// is noticed by the phase handler on the next control call.
		if (_confirmWnd != null) {
			_confirmWnd.control();
		}

		base.control();
	}

	public void setItem(List<InAppPaymentItemInfo> infos)
	{
		// Existing items are pooled first; infos whose store data are not ready are skipped, so
		// the list can be shorter than infos.
		clearItem();
		foreach (InAppPaymentItemInfo info in infos)
		{
			if (!info.isReadyStoreInfo())
			{
				continue;
			}

			ShopGemListItem item = null;
			if (_aStackItem.Count > 0)
			{
				item = AScomp.pop(_aStackItem) as ShopGemListItem;
			}
			else
			{
				item = new ShopGemListItem(_cbSelectGem);
			}
			// Reused and new items are set up the same way, with the current first-payment bonus
			// flag.
			item.setup(info, _bFirstPaymentBonus);
			item.enable(true);

			_addItem(item);
		}
	}

	public void clearItem() {
		// Each shown item is detached from its parent sprite, disabled and pooled; _aItem is then
		// replaced with an empty list.
		foreach (ShopGemListItem item in _aItem) {
			if (item.m_sprite.parent != null) {
				item.m_sprite.parent.removeChild(item.m_sprite);
			}
			item.enable(false);
			_aStackItem.Add(item);
		}

		_aItem = new ArrayList();
	}


	//------------------------------------------------------------------.
	//フェーズ動作

	//内部ID取得リクエスト開始
	protected void _changeGetProductId()
	{
		// The reply arrives in _cbGetProductIdReceive; this phase's control step does nothing
		// while waiting.
		NetMediator.getInstance().request(new NetTaskShopGetDepositList(_cbGetProductIdReceive));
	}

	//内部ID取得リクエスト受付
	protected void _controlGetProductId() {}

	protected void _cbGetProductIdReceive(NetResult res) {
		// Product ids are cleared before registering, so only this reply's entries remain; null
		// entries and entries whose deviceType is not 2 are skipped.
		InAppPaymentWrapper.getInstance().ClearProductId();
		ArrayList array = res.data["aDepositInfo"] as ArrayList;
		for (int i = 0; i < array.Count; ++i)
		{
			Hashtable item = array[i] as Hashtable;
			if (item == null)
			{
				continue;
			}

			if (AScomp.toInt(item["deviceType"]) == 2)
			{
				InAppPaymentItemGem gemInfo = new InAppPaymentItemGem(item);
				InAppPaymentWrapper.getInstance().SetProductId(item["itemId"] as string, gemInfo);
			}
		}
        // The bonus flag is set before the receive phase loads items, since setItem reads it.
        _bFirstPaymentBonus = AScomp.toBoolean(res.data["bPaymentBonus"]);
        _setPhase(_PHASE_RECEIVE);
	}
	
	private void _changeReceive()
	{
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, _cbItemInfo);
	}

	private void _controlReceive()
	{
	}

	private void _cbItemInfo(InAppPaymentResult result)
	{
		if (result.errorCode == InAppPaymentErrorCode.Success)
		{
			// Items are built before moving on; a failed info request shows the error dialog
			// instead of the list.
			setItem(result.data["itemInfos"] as List<InAppPaymentItemInfo>);
            _setPhase(_PHASE_INCOMPLETE_PURCHASE);
		}
		else
		{
			//エラー
			_setPhase(_PHASE_GET_ITEM_ERROR);
		}
	}
	private void _changeIncompletePurchase()
	{
	}

	private void _controlIncompletePurchase()
	{
		// Entry does nothing, so this check runs on the first control call in the phase and
		// chooses restore when the store reports an unfinished purchase.
		if (InAppPaymentWrapper.getInstance().HasIncompletePurchase())
		{
            _setPhase(_PHASE_RESTORE_PURCHASE);
		}
		else
		{
			_setPhase(_PHASE_IN);
		}
	}

    private void _changeRestorePurchase()
    {
        InAppPaymentWrapper.getInstance().RestorePurchase(_cbRestorePurchase);
    }

    private void _controlRestorePurchase()
    {
    }

    private void _cbRestorePurchase(InAppPaymentResult result)
    {
        // A returned gem count updates the profile; either way the list then opens.
        if (result.data["gem"] != null)
        {
            ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(result.data["gem"]));
        }
		_setPhase(_PHASE_IN);
    }

	//オープン開始
	private void _changeIn()
	{
		ZnUtils.playLabel(_gemMc, "in");
	}

	//オープン受付
	private void _controlIn() {
		// The open animation is done when the clip reaches the "stay" label.
		if (AScomp.currentFrameLabel(_gemMc) == "stay") {
			_setPhase(_PHASE_SELECT);
		}
	}

	//選択開始
	private void _changeSelect()
	{
		enable(true);

        if(_cbBackEnable != null)
        {
            _cbBackEnable.Invoke(true);
        }
    }

	//選択受付
	private void _controlSelect() {
	}

	//購入制限開始
	private void _changePurchaseLimit()
	{
        // The list and back navigation are disabled while the dialog is up; closing it returns to
        // select, which re-enables both.
        enable(false);
        if(_cbBackEnable != null)
        {
            _cbBackEnable.Invoke(false);
        }

        MessageManager message = MessageManager.getInstance();

        string text = message.getMessage(1953);
        text = MessageUtil.keywordReplace(text, _A_REPL_INFO);

        WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
        config.addInputLevel(_cbtType);
        config.addTexts(new string[] { text });
        config.addCloseButton(message.getMessage(1938));

        _confirmWnd = new WindowYesNoWindow(config);
    }

	//購入制限受付
	private void _controlPurchaseLimit()
	{
        if (_confirmWnd.m_bClosed)
        {
            _confirmWnd.release();
            _confirmWnd = null;

            _setPhase(_PHASE_SELECT);
        }
	}

	//購入確認開始
	private void _changePurchaseConfirm()
	{
		enable(false);
		if (_cbBackEnable != null) {
			_cbBackEnable(false);
		}

        MessageManager message = MessageManager.getInstance();

        string text = message.getMessage(1951);
        text = MessageUtil.keywordReplace(text, _A_REPL_INFO);

        WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
        config.addInputLevel(_cbtType);
        config.addTexts(new string[] { text });
        config.addYesNoButton(message.getMessage(1), message.getMessage(2));

        _confirmWnd = new WindowYesNoWindow(config);
    }

	//購入確認受付
	private void _controlPurchaseConfirm()
	{
        if (_confirmWnd.m_bClosed)
        {
            // The answer is read before the dialog is released; yes goes to purchase and no goes
            // back to select.
            bool bWasYes = _confirmWnd.m_bWasYes;

            _confirmWnd.release();
            _confirmWnd = null;

            _setPhase(bWasYes ? _PHASE_PURCHASE : _PHASE_SELECT);
        }
	}

	//購入開始
	private void _changePurchase()
	{
        // The suspend timer is reset for each purchase; the store result arrives in _cbPurchase.
        _suspendWaitTime = -1;
        InAppPaymentWrapper.getInstance().Purchase(_selectItem.m_productId, _cbPurchase);
	}

	//購入受付
	private void _controlPurchase()
	{
        //サスペンド状態
        if (InAppPaymentWrapper.getInstance().IsSuspend())
        {
            ProfileSystem profile = ProfileSystem.getInstance();
            int nowTime = profile.getNowEpochTime();
            // The first suspended frame stores the time, and a later frame more than five seconds
            // after it starts the suspend path. With 100 stored, 106 gives a difference of 6,
            // which exceeds 5, while 105 does not. The stored time stays set if the suspend ends.
            if (_suspendWaitTime == -1)
            {
                _suspendWaitTime = nowTime;
            }
            else if((nowTime - _suspendWaitTime)>_PURCHAGE_WAIT_TIME)
            {
                _setPhase(_PHASE_SUSPEND_INFO);
            }
        }
	}

	//購入完了
	private void _cbPurchase(InAppPaymentResult result)
	{
		// Kept for _changePurchaseFinish, which reads it and then clears it.
		_purchaseResult = result;
		_setPhase(_PHASE_PURCHASE_FINISH);
	}

	//購入完了開始
	private void _changePurchaseFinish()
	{
		MessageManager message = MessageManager.getInstance();
		bool bShowDialog = true;
		string resultText = string.Empty;

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(_cbtType);
        // Every dialog built here closes through _cbPurchaseFinish, which releases it and moves to
        // _nextPhase.
        config.addClosedCallback(_cbPurchaseFinish);
		switch (_purchaseResult.errorCode)
		{
		case InAppPaymentErrorCode.Success:
			// On success the profile gem total is updated, then the pay/free split when the result
			// has one, and the grand menu's payment bonus flag is cleared.
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(_purchaseResult.data["gem"]));
			if (_purchaseResult.data["gemDetail"] != null)
			{
				Hashtable gemDetail = _purchaseResult.data["gemDetail"] as Hashtable;
				int pay = AScomp.toInt(gemDetail["pay"]);
				int free = AScomp.toInt(gemDetail["free"]);
				ProfileSystem.m_profileUser.verifyGemDetail(new Gem(pay, free));
			}
			resultText = MessageManager.getInstance().getMessage(1952);
			resultText = MessageUtil.keywordReplace(resultText, _A_REPL_INFO);
            config.addTexts(new string[] { resultText });
            config.addCloseButton(_PHASE_PURCHASE_FINISH);
            _nextPhase = _PHASE_OUT;
            ProfileSystem.getInstance().m_profileGrandMenu.m_bPaymentBonus = false;
			break;
		case InAppPaymentErrorCode.Cancel:
		case InAppPaymentErrorCode.StoreCancel:
			// Cancels show no dialog, so _controlPurchaseFinish moves straight back to select.
			_nextPhase = _PHASE_SELECT;
			bShowDialog = false;
			break;
		case InAppPaymentErrorCode.OverLimit:	//限度額を超えている
            resultText = message.getMessage(1953);
            config.addTexts(new string[] { resultText });
            config.addCloseButton(message.getMessage(1938));
            _nextPhase = _PHASE_OUT;
			break;
		case InAppPaymentErrorCode.Unspurchase:	//未購入
			resultText = message.getMessage(1954);
			config.addTexts(new string[] { resultText });
            config.addCloseButton(message.getMessage(1938));
            _nextPhase = _PHASE_OUT;
			break;
		case InAppPaymentErrorCode.AlreadyBought:	//処理中の決済
			resultText = message.getMessage(1957);
			config.addTexts(new string[] { resultText });
            config.addCloseButton(message.getMessage(1938));
            _nextPhase = _PHASE_SELECT;
			break;
		case InAppPaymentErrorCode.NoLimit:	//この端末では決済不可
			resultText = message.getMessage(1958);
			config.addTexts(new string[] { resultText });
            config.addCloseButton(message.getMessage(1938));
            _nextPhase = _PHASE_SELECT;
			break;
		case InAppPaymentErrorCode.PurchaseError:	//購入不能
			resultText = message.getMessage(1965);
			config.addTexts(new string[] { resultText });
            config.addCloseButton(message.getMessage(1938));
			//エラーの原因が当たっているかわからない為、初期化からやり直すように
			_nextPhase = _PHASE_GET_PRODUCT_ID;
			break;
		default:
			// Other codes show the shared network error dialog with a code made from the store
			// error, and this list opens no dialog.
			ProcessMain.getInstance().dispNetErrorDialog(80000, InAppPaymentErrorCode.makeNetErrorCode(_purchaseResult.errorCode));
			bShowDialog = false;
			break;
		}
		
		_purchaseResult = null;

		if (bShowDialog)
		{
			_confirmWnd = new WindowYesNoWindow(config);
		}
	}

	//購入完了受付
	private void _controlPurchaseFinish()
	{
		// With no dialog open, the move happens on the next control call; with one open,
		// _cbPurchaseFinish makes the move instead.
		if (_confirmWnd == null)
		{
			_setPhase(_nextPhase);
		}
	}

	private void _cbPurchaseFinish(WindowYesNoWindow window)
	{
		_confirmWnd.release();
		_confirmWnd = null;
		_setPhase(_nextPhase);
	}

    //状態が不正なのでリストアをお願いする
    private void _changeSuspendInfo()
    {
        // The gem count is saved before the store wrapper is reinitialised. The chain goes through
        // _cbInitPurchase and _cbGetPaymentItemInfosReceive to the restore phase, and neither
        // checks its result.
        _prevGem = ProfileSystem.m_profileUser.m_gem;
        InAppPaymentWrapper.getInstance().Uninit();
        InAppPaymentWrapper.getInstance().Init(_cbInitPurchase);
    }
    private void _controlSuspendInfo()
    {
    }

    protected void _cbInitPurchase(InAppPaymentResult a)
    {
        InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, _cbGetPaymentItemInfosReceive);
    }
    protected void _cbGetPaymentItemInfosReceive(InAppPaymentResult r)
    {
        _setPhase(_PHASE_SUSPEND_RESTORE);
    }

    private void _changeSuspendRestore()
    {
        InAppPaymentWrapper.getInstance().RestorePurchase(_cbSuspendRestore);
    }
    private void _controlSuspendRestore()
    {
    }

    private void _cbSuspendRestore(InAppPaymentResult result)
    {
        //リストアしてもお金が変わっていなければサスペンドはそのまま
        if (_prevGem == ProfileSystem.m_profileUser.m_gem)
        {
            _setPhase(_PHASE_SELECT);
        }
        else
        {
            string resultText = MessageManager.getInstance().getMessage(1952);
            resultText = MessageUtil.keywordReplace(resultText, _A_REPL_INFO);

            WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
            config.addInputLevel(_cbtType);
            // When the count changed, the success dialog is shown and its close leads to out
            // through _cbPurchaseFinish, since this phase has no control step.
            config.addClosedCallback(_cbPurchaseFinish);
            config.addTexts(new string[] { resultText });
            config.addCloseButton(_PHASE_PURCHASE_FINISH);
            _confirmWnd = new WindowYesNoWindow(config);
            _nextPhase = _PHASE_OUT;
        }
    }

    //アイテムが読み込めなかった
    private void _changeGetItemError()
	{
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(_cbtType);
		config.addTexts(new string[] { MessageManager.getInstance().getMessage(1964) });
        config.addCloseButton(_PHASE_PURCHASE_FINISH);
		_confirmWnd = new WindowYesNoWindow(config);
	}

	private void _controlGetItemError()
	{
		if (_confirmWnd.m_bClosed)
		{
			_confirmWnd.release();
			_confirmWnd = null;

			// Ending in none makes isClosed true without playing the out animation.
			_setPhase(_PHASE_NONE);
		}
	}

	//クローズ開始
	private void _changeOut()
	{
		// Input and back navigation are disabled before the out animation plays.
		enable(false);

        if(_cbBackEnable != null)
        {
            _cbBackEnable.Invoke(false);
        }

        ZnUtils.playLabel(_gemMc, "out");
	}

	//クローズ受付
	private void _controlOut() {
		// The close finishes when the clip reaches the "end" label.
		if (AScomp.currentFrameLabel(_gemMc) == "end") {
			_setPhase(_PHASE_NONE);
		}
	}

	//アイテムが選択された
	protected void _cbSelectGem(ScrollViewItemBase item)
	{
		// Picks outside the select phase and non-gem items are ignored, so taps during a dialog do
		// nothing. Billing support decides between the confirmation and the limit dialog.
		if (_phase == _PHASE_SELECT)
		{
			ShopGemListItem gemItem = item as ShopGemListItem;
			if (gemItem != null)
			{
            _selectItem = gemItem;
            gemItem.touchEnd();
            _setPhase(InAppPaymentWrapper.getInstance().IsBillingSupported() ? _PHASE_PURCHASE_CONFIRM : _PHASE_PURCHASE_LIMIT );
        }
		}
	}

	//戻る
	private void _cbClose(ButtonBase btn, AsPoint pos) {
		close();
	}

	//文字列の置き換え処理
	protected string _cbReplGem()
	{
		// Both replacements read _selectItem, so messages using them need a gem to have been
		// picked; the name is passed through str2zenkaku.
		return ZnUtils.str2zenkaku( Printf.printf( "%s", _selectItem.m_name ) );
	}

	protected string _cbReplMoney()
	{
		return _selectItem.m_money;
	}
}
