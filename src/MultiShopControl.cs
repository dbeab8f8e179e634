/*
 * Runs the multi-battle shop screen as a phase machine driven by control() once per frame. open()
 * builds the layer, wires the topbar, menu, item selector and messenger to this class's handlers
 * in _setup(), then fetches shop data, loads resources and opens the menu. After that, events from
 * the child controls move the phase between menu, list, message and trade-request states. A shared
 * MultiShopDataManager holds the item, quantity and buy/sell type being traded, and each change to
 * it is broadcast to the messenger and every observable control. Closing waits for the menu's exit
 * animation before reporting m_bEnd, after which release() must be called.
 */
using System.Linq;
using System.Collections.Generic;

public class MultiShopControl
{
	enum _PHASE : int
	{
		NONE = 0,
		RECIVE,
		LODING,
		SETUP,
		OPEN,
		INPUT_WAIT,
		LIST,
		MESSAGE,
		RECIVE_DEALING,
		CLOSE,
		END,
	}

	enum _CONTROLER : int
	{
		TOPBAR = 0,
		MENU,
		LIST,
	}

	public static string m_resourcePath = "MultiBattle/UI_MultiShop.swf";
	/// <summary>
	/// Change this only through _setPhase, so that each phase's entry action runs once.
	/// </summary>
	private _PHASE _phase;
	private pumpkin.display.DisplayObjectContainer _parent;
	private MultiShopLayer _layer;
	/// <summary>
	/// Filled by _setup(); the handlers below index it directly, so they assume open() has already
	/// run.
	/// </summary>
	private Dictionary<_CONTROLER, IMultiShop> _dicControler = new Dictionary<_CONTROLER, IMultiShop>();
	private MultiShopMessenger _messenger;
	private MultiShopDataManager _dataManager = new MultiShopDataManager();

	/// <summary>
	/// Set when a sell would push the player's points over the cap; read and cleared by the Yes
	/// handler.
	/// </summary>
	private bool _bPointOver = false;

	public MultiShopControl()
	{
	}

	public bool m_bEnd { get { return _phase == _PHASE.END; } }

	/// <summary>
	/// In INPUT_WAIT the back button starts closing the shop; in LIST it steps the selector back
	/// and clears the pending selection. Once the first branch sets CLOSE, the second check no
	/// longer matches.
	/// </summary>
	void _multishopTopbarBackButtonCliscked()
	{
		if (_phase == _PHASE.INPUT_WAIT)
		{
			_setPhase(_PHASE.CLOSE);
		}
		if (_phase == _PHASE.LIST)
		{
			MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
			sel.backButtonClicked();

			_dataManager.reset();
		}
	}

	/// <summary>
	/// Raised by the menu once both its intro animation and its message have finished.
	/// </summary>
	void _multiShopMenuOpened()
	{
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.backButtonEnable(true);

		_setPhase(_PHASE.INPUT_WAIT);
	}

	void _multiShopMenuBuyButtonClicked()
	{
		// 購入
		_dataManager.m_dealingType = 0;
		_setPhase(_PHASE.LIST);
	}

	void _multiShopMenuSellButtonClicked()
	{
		// 売却
		_dataManager.m_dealingType = 1;
		_setPhase(_PHASE.LIST);
	}

	void _multiShopMenuTopbarCloseRequested()
	{
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.close();
	}

	/// <summary>
	/// Only buying is checked here, against the unit price and a stock of 999 already held. On
	/// failure the selection is cleared and a message is shown; otherwise the selector carries on
	/// to quantity selection.
	/// </summary>
	void _multiShopSelectClickedItem(MultiShopSelectItemData selectItem, int maxNum)
	{
		_dataManager.setSelectItemData(selectItem, maxNum);

		if (_dataManager.m_dealingType == 0
			&& selectItem.m_price > ProfileSystem.m_profileUser.m_multiPoint)
		{
			_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.POINT_INSUFFICIENT);
			_dataManager.reset();
			_setPhase(_PHASE.MESSAGE);
		}
		else if (_dataManager.m_dealingType == 0
			&& ProfileSystem.m_profileUser.getItemNum(selectItem.m_categoryId, selectItem.m_itemId) >= 999)
		{
			_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.ITEM_MAX);
			_dataManager.reset();
			_setPhase(_PHASE.MESSAGE);
		}
	}

	void _multiShopSelectItemNumSelected(int num)
	{
		// The m_selectNum setter broadcasts an update, so it is only assigned when the value
		// changes.
		if (_dataManager.m_selectNum != num)
		{
			_dataManager.m_selectNum = num;
		}
		// ポイント判定は数量確定後に行う
		_bPointOver = _dataManager.m_dealingType == 1 
			&& 5000 < _dataManager.m_dealingPoint + ProfileSystem.m_profileUser.m_multiPoint;

		_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.DEALING);
		_setPhase(_PHASE.MESSAGE);
	}

	void _multiShopSelectTopbarEnableRequest(bool bEnable)
	{
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.backButtonEnable(bEnable);
	}

	/// <summary>
	/// Assigns the phase directly, so _phaseInputWait does not run here. The back button is enabled
	/// when the menu's opened event reaches _multiShopMenuOpened, and that handler's _setPhase call
	/// then returns early.
	/// </summary>
	void _multiShopSelectOpenMenuRequested()
	{
		MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
		menu.menuOpen();
		_phase = _PHASE.INPUT_WAIT;
	}

	/// <summary>
	/// Closes the quantity picker, then either sends the trade request or, when the point cap would
	/// be exceeded, shows a warning and leaves the list open.
	/// </summary>
	void _selectMessageWindowYesNoWindowYesClicked()
	{
		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		sel.closeNumSelect();
		// ポイント溢れしているか判定
		if (_bPointOver == false)
		{
			_setPhase(_PHASE.RECIVE_DEALING);
		}
		else
		{
			// ポイント溢れしていたら メッセージ出して 選択画面閉じない
			_bPointOver = false;
			_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.POINT_OVER);
			_setPhase(_PHASE.MESSAGE);
		}
	}

	void _selectMessageWindowYesNoWindowNoClicked()
	{
		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		sel.enableSelectScreen();

		_setPhase(_PHASE.LIST);
	}

	/// <summary>
	/// Closing any character message returns to the list and resets the label that a successful
	/// trade set to "_sp".
	/// </summary>
	void _selectMessageCharaWindowClosed()
	{
		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		sel.enableSelectScreen();

		MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
		menu.setCharLabel("normal");

		_setPhase(_PHASE.LIST);
	}

	/// <summary>
	/// Unsubscribes every handler that _setup() attached before releasing the controls, then drops
	/// the controls and the layer.
	/// </summary>
	public void release()
	{


		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		if (topbar != null)
		{
			topbar.m_backButtonClicked -= _multishopTopbarBackButtonCliscked;
		}

		MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
		if (menu != null)
		{
			menu.m_multiShopMenuOpened -= _multiShopMenuOpened;
			menu.m_multiShopBuyButtonClicked -= _multiShopMenuBuyButtonClicked;
			menu.m_multiShopSellButtonClicked -= _multiShopMenuSellButtonClicked;
			menu.m_multiShopTopbarCloseRequested -= _multiShopMenuTopbarCloseRequested;
		}

		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		if (sel != null)
		{
			sel.m_selectOpenMenuRequested -= _multiShopSelectOpenMenuRequested;
			sel.m_selectTopbarEnableRequested -= _multiShopSelectTopbarEnableRequest;
			sel.m_selectItemDataRequested -= _multiShopSelectClickedItem;
			sel.m_selectItemNumSelected -= _multiShopSelectItemNumSelected;
		}

		if (_messenger != null)
		{
			_dataManager.m_updateSelectData -= _messenger.notify;

			_messenger.m_windowYesNoWindowYesClicked -= _selectMessageWindowYesNoWindowYesClicked;
			_messenger.m_windowYesNoWindowNoClicked -= _selectMessageWindowYesNoWindowNoClicked;
			_messenger.m_charaWindowCloseClicked -= _selectMessageCharaWindowClosed;
			_messenger.release();
		}

		// Mirrors the observer subscriptions made at the end of _setup().
		foreach (IMultiShopObservable<MultiShopData> observable in _dicControler
																	.Values
																	.Select(p => p as IMultiShopObservable<MultiShopData>)
																	.Where(p => p != null))
		{
			_dataManager.m_updateSelectData -= observable.notify;
		}

		foreach (IMultiShop obj in _dicControler.Values)
		{
			obj.release();
		}
		_dicControler.Clear();

		if (_layer != null)
		{
			_layer.release();
		}
		_layer = null;
	}

	/// <summary>
	/// Entry point: the controls must exist before RECIVE, because _cbRecive feeds its data to the
	/// selector.
	/// </summary>
	public void open(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;

		_layer = new MultiShopLayer(_parent);

		_setup();

		_setPhase(_PHASE.RECIVE);
	}

	/// <summary>
	/// Runs the per-frame polling for the current phase first, then ticks each control and the
	/// messenger.
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
		case _PHASE.LODING:
			_controlLoading();
			break;
		case _PHASE.LIST:
			_controlList();
			break;
		case _PHASE.CLOSE:
			_controlClose();
			break;

		}

		foreach (IMultiShop obj in _dicControler.Values)
		{
			obj.control();
		}
		if (_messenger != null)
		{
			_messenger.control();
		}
	}

	/// <summary>
	/// Repeated requests for the current phase are ignored, so entry actions never run twice in a
	/// row. NONE and END have no entry action.
	/// </summary>
	void _setPhase(_PHASE phase)
	{
		if (_phase == phase)
		{
			return;
		}

		_phase = phase;

		switch (_phase)
		{
		case _PHASE.RECIVE:
			_phaseRecive();
			break;
		case _PHASE.LODING:
			_phaseLoading();
			break;
		case _PHASE.SETUP:
			_phaseSetup();
			break;
		case _PHASE.OPEN:
			_phaseOpen();
			break;
		case _PHASE.INPUT_WAIT:
			_phaseInputWait();
			break;
		case _PHASE.LIST:
			_phaseList();
			break;
		case _PHASE.MESSAGE:
			_phaseMessage();
			break;
		case _PHASE.RECIVE_DEALING:
			_phaseReciveDealing();
			break;
		case _PHASE.CLOSE:
			_phaseClose();
			break;
		}
	}

	void _phaseRecive()
	{
		// Startup runs RECIVE, LODING, SETUP, OPEN in sequence, each step triggered by the
		// previous one finishing.
		NetMediator.getInstance().request(new NetTaskMultiShopIn(_cbRecive));
	}

	void _cbRecive(NetResult ret)
	{
		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		sel.reciveData(ret.data);

		_setPhase(_PHASE.LODING);
	}

	void _phaseLoading()
	{
		// Queues the shop's own file, the menu's character, background and mask files, and an item
		// detail UI.
		ResourceManager.getInstance().load(m_resourcePath);
		ResourceManager.getInstance().loadArray(MultiShopMenu.aResourcePath());
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf");
	}

	void _controlLoading()
	{
		// Polled each frame until loading reports completion.
		if (ResourceManager.getInstance().isLoaded("") == false) return;
		_setPhase(_PHASE.SETUP);
	}

	void _phaseSetup()
	{
		// SETUP moves straight on to OPEN, so it lasts only for the duration of this call.
		_setPhase(_PHASE.OPEN);
	}

	void _phaseOpen()
	{
		// The menu raises its opened event when ready, which moves the screen to INPUT_WAIT.
		_dicControler[_CONTROLER.TOPBAR].open();
		_dicControler[_CONTROLER.MENU].open();
	}

	void _phaseInputWait()
	{
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.backButtonEnable(true);
	}

	void _phaseList()
	{
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.backButtonEnable(true);

		_dicControler[_CONTROLER.LIST].open();
	}

	void _controlList()
	{

	}

	void _phaseMessage()
	{
		// The back button stays disabled while any message is on screen.
		MultiShopTopbar topbar = _dicControler[_CONTROLER.TOPBAR] as MultiShopTopbar;
		topbar.backButtonEnable(false);
	}

	void _phaseReciveDealing()
	{
		if (_dataManager.m_dealingType == 0)
		{
			// Sends a cloned snapshot of the selection, so later changes to the manager do not
			// alter the request.
			NetMediator.getInstance().request(new NetTaskMultiShopDealingBuy(_cbReciveDealing, _dataManager.m_selectData));
		}
		else
		{
			NetMediator.getInstance().request(new NetTaskMultiShopDealingSell(_cbReciveDealing, _dataManager.m_selectData));
		}
	}

	void _cbReciveDealing(NetResult ret)
	{
		MultiShopSelect sel = _dicControler[_CONTROLER.LIST] as MultiShopSelect;
		// The selector receives the response first, so its data is refreshed whatever the result
		// code.
		sel.reciveData(ret.data);
		int result = AScomp.toInt(ret.data["result"]);

		switch (result)
		{
			case 1 : // 期間外
				_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.DEALING_PERIOD);
				break;
			case 2 : // 上書きされてる
				_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.DEALING_UPDATE);
				break;
			default :
				// Any other result counts as success; the menu character switches to the "_sp"
				// label.
				MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
				menu.setCharLabel("_sp");
				_messenger.openMessage(MultiShopMessenger.MESSAGE_TYPE.DEALING_RESULT);
				break;
		}

		// Clears the selection in every case before showing the result message.
		_dataManager.reset();
		_setPhase(_PHASE.MESSAGE);
	}

	/// <summary>
	/// Starts the menu's exit sequence; _controlClose then waits for it to finish.
	/// </summary>
	void _phaseClose()
	{
		MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
		menu.close();
	}

	void _controlClose()
	{
		MultiShopMenu menu = _dicControler[_CONTROLER.MENU] as MultiShopMenu;
		if (menu.m_bEnd)
		{
			_setPhase(_PHASE.END);
		}
	}

	void _setup()
	{
		// The layer's sprites are assigned to the controls here; their stacking order is set by
		// MultiShopLayer.
		MultiShopTopbar topbar = new MultiShopTopbar(_layer.m_sprTitlebar);
		topbar.m_backButtonClicked += _multishopTopbarBackButtonCliscked;
		_dicControler[_CONTROLER.TOPBAR] = topbar;

		MultiShopMenu menu = new MultiShopMenu(_layer.m_sprMenu);
		menu.m_multiShopMenuOpened += _multiShopMenuOpened;
		menu.m_multiShopBuyButtonClicked += _multiShopMenuBuyButtonClicked;
		menu.m_multiShopSellButtonClicked += _multiShopMenuSellButtonClicked;
		menu.m_multiShopTopbarCloseRequested += _multiShopMenuTopbarCloseRequested;
		_dicControler[_CONTROLER.MENU] = menu;

		MultiShopSelect sel = new MultiShopSelect(_layer.m_sprList, _layer.m_sprNumSelect);
		sel.m_selectOpenMenuRequested += _multiShopSelectOpenMenuRequested;
		sel.m_selectTopbarEnableRequested += _multiShopSelectTopbarEnableRequest;
		sel.m_selectItemDataRequested += _multiShopSelectClickedItem;
		sel.m_selectItemNumSelected += _multiShopSelectItemNumSelected;
		_dicControler[_CONTROLER.LIST] = sel;

		_messenger = new MultiShopMessenger(_layer.m_sprMessage);
		// The messenger is subscribed explicitly because it is not held in the dictionary.
		_dataManager.m_updateSelectData += _messenger.notify;

		_messenger.m_windowYesNoWindowYesClicked += _selectMessageWindowYesNoWindowYesClicked;
		_messenger.m_windowYesNoWindowNoClicked += _selectMessageWindowYesNoWindowNoClicked;
		_messenger.m_charaWindowCloseClicked += _selectMessageCharaWindowClosed;

		// Any control that implements IMultiShopObservable<MultiShopData> receives every selection
		// update.
		foreach (IMultiShopObservable<MultiShopData> observable in _dicControler
																	.Values
																	.Select(p => p as IMultiShopObservable<MultiShopData>)
																	.Where(p => p != null))
		{
			_dataManager.m_updateSelectData += observable.notify;
		}
	}
}
