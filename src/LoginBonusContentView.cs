/*
 * Shows a monthly login bonus calendar inside a campaign information content area, and lets the
 * player claim today's bonus or claim a missed day again. The constructor hides the root clip and
 * requests the display data. The reply fills one sheet per month from the profile, puts a button
 * on each missed day plus a sign button on each sheet, and plays the "in" label. Today's claim
 * goes through a network request; a missed day goes through a gem confirmation window or a
 * cannot-resign notice. A successful claim starts a stamp countdown that control() advances each
 * frame, and at zero a reward message appears; closing that message re-enables the buttons.
 */
using pumpkin.events;
using pumpkin.display;
using System.Collections;
using System;
using pumpkin.geom;

public class LoginBonusContentView : CampaignInfomationContentView
{
	
	const int _ICON_SIZE = 64;//アイコンのサイズ
	/// <summary>
	/// Highest item slot number on a sheet; toHideNotUsedDate hides every slot from the first
	/// unused day through this one, so a 30-day month hides only item31Mc.
	/// </summary>
	const int _BONUS_PAGE_MAX = 31;
	/// <summary>
	/// Hides the base constant; it is passed to the base constructor and also used to create the
	/// confirmation window and message clips.
	/// </summary>
	public new const string SWF_PATH = "UserInterface/UI_LoginBonus.swf";

	const string rootSymbolName = "loginBonusMonthMc";
	
	/// <summary>
	/// Set from the length of the current month's list when the display data arrives, and read by
	/// showNextSheet.
	/// </summary>
	int _currentMonthLastDay;

	/// <summary>
	/// Day number of the latest claim; the receive reply, the gem window close and _controlStamp
	/// all read it to choose the stamp clip and the reward item.
	/// </summary>
	int _sendSignDay;
	private ProfileLoginBonus _profileLoginBonus;
	/// <summary>
	/// Holds every button this view registered with ButtonManager; enableButton toggles them all
	/// and release unregisters and releases them.
	/// </summary>
	private System.Collections.Generic.List<ButtonBase> _aButton;
	private ButtonBase _signButton;
	private InStayOutClip _mesAnime;
	private MovieClip _gemPurchaseRequestWindowContentsMc;
	private WindowYesNoWindow _cannotResignWindow;
	private GemRequestLoginBonus _gemPurchaseRequestWindow;
	/// <summary>
	/// Frames since the stamp started; the two sound effects play when it reaches 5.
	/// </summary>
	private int _seCount;
	private System.Action<int> _onTodayBonusReceived;

	/// <summary>
	/// -1 means no stamp is running, and control() only calls _controlStamp while this is 0 or
	/// more. It counts down, shows the message at 0, and the next frame takes it to -1.
	/// </summary>
	private int _count = -1;

	private System.Action<int> _switchContentButton;

	private int _currentType;

	public LoginBonusContentView(
		DisplayObjectContainer parent,
		MovieClip contentsArea,
		System.Action<int> onTodayBonusReceived,
		System.Action<int> switchContentButton,
		int currentType):
		base(parent, contentsArea, rootSymbolName, SWF_PATH)
	{
		// The profile makes a new login bonus object for each reply, so the replies read it again.
		_profileLoginBonus = ProfileSystem.getInstance().m_profileLoginBonus;
		_aButton = new System.Collections.Generic.List<ButtonBase>();
		_onTodayBonusReceived = onTodayBonusReceived;

		this.rootMc.visible = false;
		this._switchContentButton = switchContentButton;
		_currentType = currentType;
		// The reply to this request runs _onReceivedLoginBonusDisp, which builds the sheets and
		// makes the root clip visible.
		NetMediator.getInstance().request(new NetTaskLoginBonusDisp(_onReceivedLoginBonusDisp));
	}


	public override CampaignInformation.ContentPhase contentPhase
	{
		get
		{
			return CampaignInformation.ContentPhase._LOGIN_BONUS;
		}
	}
	
	void _onReceivedLoginBonusDisp(NetResult ret){
		_profileLoginBonus = ProfileSystem.getInstance().m_profileLoginBonus;
		this.rootMc.visible = true;
		
		// Month length is the number of list entries, so a 30-item list gives 30.
		this._currentMonthLastDay = this._profileLoginBonus.m_aList.Count;

		// Stops the month image on a label built from the month number, for example "month4" for
		// 4.
		ZnUtils.StopLabel(rootMc.getChildByTree("baseMc.monthImageMc"), "month" + _profileLoginBonus.m_currentMonth);
		// m_getDay marks today; earlier days become missed (with a button) or got, and later days
		// keep their default frame.
		_createSheet(this._profileLoginBonus.m_aList, this.rootMc.getChildByTree("baseMc") as MovieClip, this._profileLoginBonus.m_getDay);

		if (this._profileLoginBonus.isCurrentMonthLastDay)
		{
			// Index -1 means no day counts as today or as earlier, so next month's items only get
			// an icon and date, except items of type -1, which still show as got.
			_createSheet(this._profileLoginBonus.m_aNextList, this.rootMc.getChildByTree("nextBaseMc") as MovieClip, -1);
		}

		ZnUtils.playLabel(this.rootMc, "in");

		// The owner is notified only after the sheets exist, with the type given to the
		// constructor.
		this._switchContentButton(this._currentType);
	}


	/// <summary>
	/// ボタンの有効状態切り替え
	/// ボタンを止めたい時も使ってください
	/// </summary>
	public void enableButton(bool bEnable)
	{
		foreach (ButtonBase button in _aButton){
			button.enable(bEnable);
		}
		// Runs after enabling, so re-enabling all buttons after a missed-day claim never turns the
		// current month's sign button back on once today's bonus is earned.
		if (_signButton != null && this._profileLoginBonus.isEarnedTodaysBonus)
		{
			_signButton.enable(false);
		}
	}
	

	public override void control ()
	{
		        if (_gemPurchaseRequestWindow != null)
        {
            _gemPurchaseRequestWindow.control();
        }
        // Forwards the frame to the open gem window, and runs the stamp countdown only while one
        // is active.
        if (_count >= 0) { _controlStamp(); }
	}


	public override void release ()
	{
		base.release ();
		if (_mesAnime != null){
			_mesAnime.release();
			_mesAnime = null;
		}

        // The contents clip is detached from its parent and dropped only when it is attached; the
        // gem window itself is released separately below.
        if (_gemPurchaseRequestWindowContentsMc != null && _gemPurchaseRequestWindowContentsMc.parent != null)
        {
            _gemPurchaseRequestWindowContentsMc.parent.removeChild(_gemPurchaseRequestWindowContentsMc);
            _gemPurchaseRequestWindowContentsMc = null;
        }

        if (_gemPurchaseRequestWindow != null)
        {
            _gemPurchaseRequestWindow.release();
            _gemPurchaseRequestWindow = null;
        }

        if (_cannotResignWindow != null)
        {
            _cannotResignWindow.release();
            _cannotResignWindow = null;
        }

		foreach (ButtonBase button in _aButton){
			ButtonManager.getInstance().delButton(button, true);

			button.release();
		}
		// Emptying the list keeps a later enableButton or release from touching released buttons.
		_aButton.Clear();
	}


	/// <summary>
	/// Walks the reward list, filling slots item1Mc, item2Mc and so on with a centred 64-pixel
	/// icon, a date and a state label chosen against index. With index 10, an unearned day 3 gets a
	/// button and "missed", day 10 gets "today" with its stamp at "end" if already earned, and day
	/// 12 keeps its default frame. It returns the icons it created.
	/// </summary>
	ArrayList _createSheet(ArrayList aList, MovieClip sheetMc, int index)
	{
		int day = 1;

		ArrayList aPng = new ArrayList();

		foreach (ProfileRewardItem item in aList){
			PngImageLoader png = item.createPng(_ICON_SIZE);
			png.setIconCenter();
			
			string itemName = "item" + day + "Mc";
			MovieClip itemMc = sheetMc.getChildByTree(itemName) as MovieClip;

			// Type -1 is tested first, so such a day always shows as got, with icon and stamp
			// hidden, whatever its position relative to today.
			if (item.m_type == -1) {
				ZnUtils.StopLabel(itemMc, "got");
				itemMc.getChildByTree("iconMc").visible = false;
				itemMc.getChildByTree("stampMc").visible = false;
			} else
			if (day == index)
			{
				ZnUtils.StopLabel(itemMc, "today");
				if (this._profileLoginBonus.isEarnedTodaysBonus)
				{
					ZnUtils.StopLabel(itemMc.getChildByName("stampMc"), "end");
				}

			}
			else
			if (day < index)
			{
				if (! this._profileLoginBonus.isEarnedBonus(day))
				{
					// The button callback recovers the day from the clip name, so the slot name
					// format must stay item{day}Mc.
					this.addButton(itemMc, this._onPressLoginBonusItem);
					ZnUtils.StopLabel(itemMc, "missed");
				}
				else
				{
					ZnUtils.StopLabel(itemMc, "got");
				}
			}
			showVipBonus(itemMc, item);

            (itemMc.getChildByTree("iconMc") as DisplayObjectContainer).addChild(png);
			TextControl.setText(itemMc.getChildByTree("dateTextMc.textDt"), day.ToString(), false, true);
			aPng.Add(png);

			day ++;
		}

		// day is now one past the last filled slot, so hiding starts right after it.
		this.toHideNotUsedDate(sheetMc, day);
		// Both sheets call this, so on the last day _aButton holds both sign buttons, while
		// _signButton keeps the current month's sheet button.
		this.setSignButton(sheetMc, ! this._profileLoginBonus.isEarnedTodaysBonus);

		return aPng;
	}

	void showVipBonus(MovieClip itemMc, ProfileRewardItem item) {
		// The VIP panel is hidden when the item has no VIP rank bonus or is of type -1; otherwise
		// the message text is formatted with the item's VIP title.
		if (item.m_bonusVipRank==0 || item.m_type==-1) {
			// 無し
			itemMc.getChildByName("vipBonusMc").visible = false;
			return;
		}
		string mess  = MessageManager.getInstance().getMessage(2738);
		string bonus = string.Format(mess, item.m_bonusVipTitle);
		TextControl.setText(itemMc.getChildByTree("vipBonusMc.textMc.textDt"), bonus, false, true);
	}

	private void toHideNotUsedDate(MovieClip sheetMc, int day)
	{
		// Inclusive bound, so slot 31 is hidden too when the month is shorter.
		for (int i = day; i <= _BONUS_PAGE_MAX; i ++){
			string itemName = "item" + i + "Mc";
			MovieClip itemMc = sheetMc.getChildByTree(itemName) as MovieClip;
			itemMc.visible = false;
		}
	}

	private void addButton(DisplayObject displayObject, ZnCallback.ButtonCallback callbackFunc)
	{
		ButtonBase button = new ButtonBase(displayObject, callbackFunc, null, null, null);
		this.addButton(button);
	}

	private void addButton(ButtonBase button)
	{
		this._aButton.Add(button);
		ButtonManager.getInstance().addButton(button, 0, false);
	}


	/// <summary>
	/// All buttons are disabled while the request is out; the claimed day is m_getDay, the same day
	/// the sheet marks as today.
	/// </summary>
	private void _onPressSignButton(ButtonBase buttonbase, AsPoint pt)
	{
		this.enableButton(false);
		_sendSignDay = _profileLoginBonus.m_getDay;
		NetMediator.getInstance().request(new NetTaskLoginBonusReceive(_onReceivedLoginBonusReceive, _sendSignDay, false));
	}


	private void _onReceivedLoginBonusReceive(NetResult ret)
	{
		_profileLoginBonus = ProfileSystem.getInstance().m_profileLoginBonus;

		// A non-zero result returns without touching the buttons or starting a stamp.
		if (AScomp.toInt(ret.data["result"]) != 0)
		{
			return;
		}

		// Only a claim for today notifies the owner and turns off the sign button; the stamp
		// animation starts in either case.
		if (_sendSignDay == _profileLoginBonus.m_getDay)
		{
			_onTodayBonusReceived(0);
			_signButton.enable(false);
		}
		startStampAnimation(_sendSignDay);
	}

	private void setSignButton(MovieClip sheetMc, bool isReceivable)
	{
		TextControl.setIdText(sheetMc.getChildByTree("signButton.textMc.textDt"), 2735, false, true);
		// Each sheet supplies its own "signButton" clip; the first one created, from the current
		// month's sheet, is kept in _signButton.
		ButtonBase signButton = new ButtonBase(sheetMc.getChildByName("signButton"), this._onPressSignButton, null, null, null);
		this.addButton(signButton);
		if (_signButton == null)
		{
			_signButton = signButton;
		}

		if (!isReceivable)
		{
			signButton.enable(false);
		}
	}

	private void _onPressLoginBonusItem(ButtonBase buttonbase, AsPoint pt)
	{
		// Takes the day out of a name like "item12Mc": dropping the first four characters gives
		// "12Mc", and dropping the last two gives "12".
		string itemCode = buttonbase.m_name.Substring(4);
		itemCode = itemCode.Substring(0, itemCode.Length - 2);

		_sendSignDay = AScomp.toInt(itemCode);

		// A day that is already earned does nothing and leaves the buttons enabled.
		if (this._profileLoginBonus.isEarnedBonus(this._sendSignDay))
		{
			return;
		}

		this.enableButton(false);
		
		DebugUtil.assert(_profileLoginBonus.m_remainingResignNum >= 0, "invalid remainingResignNum");
		// With claims remaining, a gem confirmation window opens with the profile's cost and the
		// chosen day; with none left, a notice opens instead. Either window's close handler
		// decides whether the buttons come back.
		if (_profileLoginBonus.m_remainingResignNum > 0)
		{
			_gemPurchaseRequestWindowContentsMc = (MovieClip)ResourceManager.getInstance().createResource("receiveConfirmWindowMc", SWF_PATH);
			int cost = (int)_profileLoginBonus.m_cost;
			_gemPurchaseRequestWindow = new GemRequestLoginBonus(_onClosedGemPurchaseRequestWindow, _gemPurchaseRequestWindowContentsMc, cost, _sendSignDay);
		}
		else if (_profileLoginBonus.m_remainingResignNum == 0)
		{
			_openCannotResignWindow();
		}
	}


	private void _onClosedGemPurchaseRequestWindow()
    {
        // The result is read before release, because the field is nulled right after.
        bool isSuccess = _gemPurchaseRequestWindow.m_bSuccess;
        _gemPurchaseRequestWindow.release();
        _gemPurchaseRequestWindow = null;

        if (isSuccess)//正常終了した場合
        {
			// On success the buttons stay disabled until the reward message is closed.
			startStampAnimation(_sendSignDay);
        }
        else//ウィンドウキャンセルの場合
        {
            enableButton(true);
        }
    }
    /// <summary>
    /// Builds a one-button notice whose close callback re-enables the buttons and releases it.
    /// </summary>
    private void _openCannotResignWindow()
    {
        string message = MessageManager.getInstance().getMessage(2737);
        WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
        config.addTexts(new string[] { message });
        config.addCloseButton(1);
        config.addClosedCallback(_onClosedCannotResignWindow);
        _cannotResignWindow = new WindowYesNoWindow(config);
    }
    private void _onClosedCannotResignWindow(WindowYesNoWindow window)
    {
        enableButton(true);

        _cannotResignWindow.release();
        _cannotResignWindow = null;
    }

	private void startStampAnimation(int signedDay)
    {
		// The stamp is always looked up in the current month's sheet, under "baseMc".
		string groupName = "baseMc.item" + signedDay + "Mc.stampMc";
        MovieClip sign_eff = rootMc.getChildByTree(groupName) as MovieClip;
        ZnUtils.playLabel(sign_eff, "in");
		// The countdown covers the clip's length plus 30 frames, so a 20-frame stamp waits 50
		// frames before the message.
		this._count = sign_eff.getTotalFrames() + 30;
        _seCount = 0;
    }
	private void _controlStamp ()
	{
		this._count--;
        if (_count == 0)
        {
			ProfileRewardItem item = this._profileLoginBonus.getDayItem(this._sendSignDay);
			// A single item or any non-zero type uses the name-only message; otherwise the count
			// is included, so 3 of a type-0 item uses the second format with 3.
			if (item.m_num == 1 || item.m_type != 0)
			{
				this.setMessage(Printf.printf(MessageManager.getInstance().getMessage(1043), item.getName(false)));
			}
			else
			{
				this.setMessage(Printf.printf(MessageManager.getInstance().getMessage(1044), item.m_num, item.getName(false)));
			}
        }
		else
		{
			_seCount ++;
			if (_seCount == 5)
			{
		        AsSoundManager.getInstance().playSe(31, 1f, 2, 0);
			    AsSoundManager.getInstance().playSe(29, 1f, 2, 0);
			}
		}
	}

	private void showNextSheet ()
	{
		// The "next" label plays only once today's day has reached the month length, for example
		// day 30 of 30.
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_getDay < this._currentMonthLastDay)
		{
			return;
		}
		ZnUtils.playLabel(rootMc, "next");
	}

	private void setMessage(string mes)
	{
		// The message clip is created once and then reused; closing only detaches it.
		if (this._mesAnime == null)
		{
			this._mesAnime = new InStayOutClip(ResourceManager.getInstance().createResource("systemMessageMc", SWF_PATH), false);
		}
		TextControl.setText(this._mesAnime.m_mc.getChildByTree("textMc.textDt"), mes, false, true, null, false);
		// The click callback on the parent at level 1, together with starting level 1, routes
		// clicks to the message until it closes.
		InputManager.getInstance().addMouseCallback(this._parent, 1, null, this._onPressMessageWindow);
		InputManager.getInstance().startTypeLevel(1);
		this._parent.parent.addChild(_mesAnime.m_mc);
		this._mesAnime.startIn(null, false);
	}

	bool _onPressMessageWindow(CEvent a)
	{
		// Clicks are ignored until the clip is in its stay phase; the callback is removed as soon
		// as the out animation starts.
		if (this._mesAnime.m_bStay)
		{
			AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
			this._mesAnime.startOut(this._onClosedMessageWindow, false);
			InputManager.getInstance().delMouseCallback(this._parent);
		}
		return false;
	}

	private void _onClosedMessageWindow(InStayOutClip wnd)
    {
        // Reverses setMessage: buttons back on, input level 1 ended, clip detached from the
        // parent's parent.
        this.enableButton(true);
	    InputManager.getInstance().endTypeLevel(1);
        this._parent.parent.removeChild(this._mesAnime.m_mc);
    }
}
