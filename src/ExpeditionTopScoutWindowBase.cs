/*
 * Shows one expedition scout event as an item in a side-scrolling list. Construction loads the
 * clip and runs _initialize, which creates the event-time display first, then chooses the announce
 * or held label, builds the buttons, and attaches the pickup-monster view and PNG images.
 * control() is meant to run every frame: it ticks the child components and the time display, and
 * when the held state changes it reruns the label and button setup through _onHeld. Scout buttons
 * record the choice and pass an ExpeditionSelectInfo to _cbSelected, with the payment details
 * supplied by the subclass. Buttons are enabled only while the window is both enabled and focused.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// m_left, m_right and m_globalX report positions in global coordinates, while x is in the parent's
/// coordinates.
/// </summary>
public abstract class ExpeditionTopScoutWindowBase : ISideScrollItem
{
	/// <summary>
	/// Records which button was pressed last; the click handlers set it and resetSelect clears it.
	/// </summary>
	protected enum _STATE
	{
		NONE,
		SELECT_SCOUT,
		SELECT_MONSTER_INFO
	}

	protected const string _ANNOUNCE_LABEL = "announce";

	private const float RELOAD_INTERVAL_TIME = 1f;

	protected MovieClip _mc;

	protected List<ButtonBase> _aButton;

	protected ButtonBase _btnOnce;

	protected ButtonBase _btnRepeat;

	protected ButtonBase _btnProbability;

	protected _STATE _state;

	protected ExpeditionPickupMonsterView _pickupMonsView;

	private bool _bTutorial;

	protected Action<ExpeditionSelectInfo> _cbSelected;

	protected Action<ExpeditionTopScoutWindowBase> _cbInfoSelected;

	private Action<ExpeditionTopScoutWindowBase, bool> _cbMonsStatusWndUpdate;

	private Action<ExpeditionInfoParam> _cbHeld;

	/// <summary>
	/// External enable flag. It is kept apart from _bFocused so that focus() and unFocus() can
	/// reapply it.
	/// </summary>
	private bool __bEnable;

	private bool _bFocused;

	protected ExpeditionScoutPngImage _titlePng;

	protected ExpeditionScoutPngImage _bgPng;

	protected ExpeditionScoutPngImage _bannerPng;

	protected ISideScrollSetting _setting;

	protected SideScrollPositionTransformComponent _transformComponent;

	protected SideScrollPositionHideComponent _hideComponent;

	private ExpeditionScoutEventDispTime _dispTime;

	/// <summary>
	/// Cached held state. control() compares it with _isHeld() each frame to catch a change of
	/// state.
	/// </summary>
	protected bool _bHeld;

	/// <summary>
	/// Starts at 0, so the first _updateGachaFreeTime call always refreshes the display.
	/// </summary>
	private float nextViewReloadTime;

	/// <summary>
	/// Created lazily the first time the tutorial arrow is needed and reused after that.
	/// </summary>
	private MovieClip _mcExpeditionArrow;

	public MovieClip m_mc
	{
		get
		{
			return _mc;
		}
	}

	public ExpeditionInfoParam m_expeditionInfo { get; private set; }

	public ExpeditionScoutTimesType m_selectTimes { get; protected set; }

	public bool m_bTutorial
	{
		get
		{
			return _bTutorial;
		}
		// Buttons are refreshed first, then the flag is passed to the pickup view, which is still
		// null while _initialize runs.
		set
		{
			_bTutorial = value;
			_updateButton();
			if (_pickupMonsView != null)
			{
				_pickupMonsView.m_bTutorial = _bTutorial;
			}
		}
	}

	protected bool _bEnableAndFocused
	{
		get
		{
			return __bEnable && _bFocused;
		}
	}

	public bool m_bFocused
	{
		get
		{
			return _bFocused;
		}
	}

	/// <summary>
	/// Passed as the first argument of each ExpeditionUserSelectInfo built by
	/// _onExpeditionUserSelectInfo.
	/// </summary>
	protected abstract int _paymentType { get; }

	public ExpeditionTopScoutWindowBase(ExpeditionInfoParam infoParam, Action<ExpeditionSelectInfo> cbSelected, Action<ExpeditionTopScoutWindowBase> cbInfoSelected, Action<ExpeditionTopScoutWindowBase, bool> cbMonsStatusWndUpdate, Action<ExpeditionInfoParam> cbHeld)
	{
		// The virtual _getSymbolName and _initialize run here, before any subclass constructor
		// body has run.
		_mc = ResourceManager.getInstance().createResource(_getSymbolName(), "Expedition/UI_Expedition.swf");
		_cbSelected = cbSelected;
		_cbInfoSelected = cbInfoSelected;
		_cbMonsStatusWndUpdate = cbMonsStatusWndUpdate;
		_cbHeld = cbHeld;
		_initialize(infoParam);
	}

	protected virtual string _getSymbolName()
	{
		return "ScoutSetAMc";
	}

	protected virtual string _getLabel()
	{
		return "oyabun";
	}

	protected virtual string _getBtnOnceText()
	{
		return string.Empty;
	}

	protected virtual string _getBtnRepeatText()
	{
		return string.Empty;
	}

	protected virtual string _getBtnProbabilityText()
	{
		return MessageManager.getInstance().getMessage(1448);
	}

	protected virtual void _initialize(ExpeditionInfoParam infoParam)
	{
		m_expeditionInfo = infoParam;
		_bTutorial = false;
		__bEnable = true;
		// Must be created before any _isHeld call, because _isHeld returns true while _dispTime is
		// null.
		_dispTime = new ExpeditionScoutEventDispTime(infoParam.m_startTimeSec, infoParam.m_endTimeSec, _mc);
		_dispTime.m_replaceHeldDateText = infoParam.m_replaceDateMessage;
		_dispTime.updateTime();
		_bHeld = _isHeld();
		resetSelect();
		// Until the event is held, the "announce" label is shown in place of the subclass label.
		_setupLabel((!_bHeld) ? "announce" : _getLabel());
		_setupButton();
		_updateButton();
		TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("titleMc.textDt"), infoParam.m_name);
		_pickupMonsView = new ExpeditionPickupMonsterView(((DisplayObjectContainer)_mc).getChildByName("pickupMonsterMc") as DisplayObjectContainer, infoParam.m_aPickupMonsterStatus, _cbPickupMonsterStatusUpdate);
		_pickupMonsView.m_bTutorial = _bTutorial;
		_titlePng = new ExpeditionScoutPngImage(infoParam.m_titleImageFileName, true);
		_titlePng.setParent(((DisplayObjectContainer)_mc).getChildByName("titleImageNull") as DisplayObjectContainer);
		_bgPng = new ExpeditionScoutPngImage(infoParam.m_bgImageFileName, true);
		_bgPng.setParent(((DisplayObjectContainer)_mc).getChildByName("bgImageNull") as DisplayObjectContainer);
		// A banner is created only when an ad image URL is given, so _bannerPng may stay null.
		if (!string.IsNullOrEmpty(infoParam.m_adImageUrl))
		{
			_bannerPng = new ExpeditionScoutPngImage(infoParam.m_adImageUrl, true);
			_bannerPng.setParent(((DisplayObjectContainer)_mc).getChildByName("imageNull") as DisplayObjectContainer);
		}
		if (!_bHeld)
		{
			DisplayObject tScoutEndTextMc = ((DisplayObjectContainer)_mc).getChildByTree("announceTextMc.textDt");
			if (tScoutEndTextMc != null)
			{
				TextControl.setIdText(tScoutEndTextMc, 1477);
			}
		}
	}

	protected void _setupLabel(string label)
	{
		ZnUtils.StopLabel(_mc, label);
	}

	/// <summary>
	/// Rebuilds every button from scratch, so it can be called again when the state becomes held.
	/// The scout buttons exist only while held, and a null result from _createAddButton leaves the
	/// field null.
	/// </summary>
	protected virtual void _setupButton()
	{
		_releaseButton();
		_aButton = new List<ButtonBase>();
		if (_isHeld())
		{
			_btnOnce = _createAddButton(((DisplayObjectContainer)_mc).getChildByName("scout01Btn") as MovieClip, _getBtnOnceText(), _cbScoutSingle);
		}
		// Windows that use the "coupon" label get no repeat button.
		if (_getLabel() != "coupon" && _isHeld())
		{
			_btnRepeat = _createAddButton(((DisplayObjectContainer)_mc).getChildByName("scout02Btn") as MovieClip, _getBtnRepeatText(), _cbScoutRepeat);
		}
		_btnProbability = _createAddButton(((DisplayObjectContainer)_mc).getChildByName("probabilityBtn") as MovieClip, _getBtnProbabilityText(), _cbMonsterInformation);
	}

	/// <summary>
	/// Drops every child and callback. After this, control() skips the null components, but
	/// mouseDown would fail because _pickupMonsView is null.
	/// </summary>
	public virtual void release()
	{
		_releaseButton();
		if (_pickupMonsView != null)
		{
			_pickupMonsView.release();
		}
		_pickupMonsView = null;
		if (_titlePng != null)
		{
			_titlePng.release();
		}
		_titlePng = null;
		if (_bgPng != null)
		{
			_bgPng.release();
		}
		_bgPng = null;
		if (_bannerPng != null)
		{
			_bannerPng.release();
		}
		_bannerPng = null;
		if (_dispTime != null)
		{
			_dispTime.release();
		}
		_dispTime = null;
		if (_mc != null && _mc.parent != null)
		{
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
		_cbSelected = null;
		_cbInfoSelected = null;
		_cbMonsStatusWndUpdate = null;
		_cbHeld = null;
	}

	protected virtual void _releaseButton()
	{
		if (_aButton != null)
		{
			// Each button is removed from ButtonManager before the list is cleared.
			_aButton.ForEach(delegate(ButtonBase a)
			{
				ButtonManager.getInstance().delButton(a, true);
			});
			_aButton.Clear();
		}
		_aButton = null;
		_btnOnce = null;
		_btnRepeat = null;
		_btnProbability = null;
	}

	/// <summary>
	/// Per-frame update. It also drives the held-state transition and, for type 2 events, the
	/// free-time countdown.
	/// </summary>
	public void control()
	{
		if (_pickupMonsView != null)
		{
			_pickupMonsView.control();
		}
		if (_transformComponent != null)
		{
			_transformComponent.control();
		}
		if (_hideComponent != null)
		{
			_hideComponent.control();
		}
		if (_dispTime != null)
		{
			_dispTime.updateTime();
		}
		// Fires on every change of held state, not only the first one.
		if (_isHeld() != _bHeld)
		{
			_bHeld = _isHeld();
			_onHeld();
		}
		if (m_expeditionInfo.m_type == 2)
		{
			_updateGachaFreeTime();
		}
	}

	/// <summary>
	/// Returns null when the named child clip is missing. The button is registered both with
	/// ButtonManager and in _aButton so that _releaseButton can remove it.
	/// </summary>
	protected ButtonBase _createAddButton(MovieClip mcBtn, string text, ZnCallback.ButtonCallback cbFunc)
	{
		if (mcBtn == null)
		{
			return null;
		}
		ButtonBase buttonBase = new ButtonBase(mcBtn, cbFunc);
		ButtonManager.getInstance().addButton(buttonBase);
		_aButton.Add(buttonBase);
		DisplayObject displayObject = ((DisplayObjectContainer)mcBtn).getChildByTree("textMc.textDt");
		if (displayObject != null)
		{
			TextControl.setText(displayObject, text);
		}
		return buttonBase;
	}

	/// <summary>
	/// Scout buttons show only while held. The probability button shows only when the monster list
	/// has at least one entry.
	/// </summary>
	protected virtual void _updateButton()
	{
		if (_btnOnce != null)
		{
			_btnOnce.visible(_bHeld);
		}
		if (_btnRepeat != null)
		{
			_btnRepeat.visible(_bHeld);
		}
		if (_btnProbability != null)
		{
			_btnProbability.visible(m_expeditionInfo.m_aMonster != null && m_expeditionInfo.m_aMonster.Count > 0);
		}
		// In tutorial mode this overrides the per-button enabling done in enable(): every button
		// is turned off, and then only the single-scout button is turned back on for type 2
		// events.
		if (_bEnableAndFocused && m_bTutorial)
		{
			foreach (ButtonBase btn in _aButton)
			{
				btn.enable(false);
			}
			if (isTutorialScout() && _btnOnce != null)
			{
				// _btnOnce is null when the event is not held, and then this branch is skipped.
				ButtonBase btnOnce = _btnOnce;
				btnOnce.enable(true);
				if (_mcExpeditionArrow == null)
				{
					_mcExpeditionArrow = ResourceManager.getInstance().createResource("directionArrowMc", "Event/howToWindow.swf");
					ZnUtils.StopLabel(_mcExpeditionArrow, "down");
					ZnUtils.playLabel(_mcExpeditionArrow.getChildByName("arrowAnimMc"), "in");
					btnOnce.movie.parent.addChild(_mcExpeditionArrow);
					// The arrow is placed in the button's parent, half the button's width to the
					// right of its x and at the same y.
					_mcExpeditionArrow.x = btnOnce.movie.x + btnOnce.movie.width * 0.5f;
					_mcExpeditionArrow.y = btnOnce.movie.y;
				}
			}
		}
	}

	/// <summary>
	/// Both HELD and AFTER_HOLDING count as held.
	/// </summary>
	protected bool _isHeld()
	{
		if (_dispTime != null)
		{
			return _dispTime.m_state == ExpeditionScoutEventDispTime.STATE.HELD || _dispTime.m_state == ExpeditionScoutEventDispTime.STATE.AFTER_HOLDING;
		}
		return true;
	}

	/// <summary>
	/// Notifies the owner first, then switches to the held label and rebuilds the buttons.
	/// </summary>
	protected virtual void _onHeld()
	{
		if (_cbHeld != null)
		{
			_cbHeld(m_expeditionInfo);
		}
		_setupLabel(_getLabel());
		_setupButton();
		_updateButton();
	}

	public void resetSelect()
	{
		_state = _STATE.NONE;
		m_selectTimes = ExpeditionScoutTimesType.None;
	}

	/// <summary>
	/// Every button gets the combined enabled-and-focused value. _updateButton then runs
	/// afterwards, so the tutorial rules override it.
	/// </summary>
	public virtual void enable(bool b)
	{
		__bEnable = b;
		_aButton.ForEach(delegate(ButtonBase a)
		{
			a.enable(_bEnableAndFocused);
		});
		_updateButton();
		if (_pickupMonsView != null)
		{
			_pickupMonsView.enable(_bEnableAndFocused);
		}
	}

	public bool isTutorialScout()
	{
		return m_expeditionInfo.m_type == 2;
	}

	/// <summary>
	/// Forwards to the pickup view, which must not have been released.
	/// </summary>
	public bool mouseDown(pumpkin.events.CEvent e)
	{
		return _pickupMonsView.mouseDown(e);
	}

	/// <summary>
	/// Builds the selection from the current coupon and free flags and hands it straight to
	/// _cbSelected, which must not be null.
	/// </summary>
	protected void _cbScoutSingle(ButtonBase btn, AsPoint pos)
	{
		_state = _STATE.SELECT_SCOUT;
		m_selectTimes = ExpeditionScoutTimesType.Single;
		ExpeditionSelectInfo expeditionSelectInfo = new ExpeditionSelectInfo();
		expeditionSelectInfo.select(m_expeditionInfo, ExpeditionScoutTimesType.Single, _onExpeditionUserSelectInfo(ExpeditionScoutTimesType.Single, _isAllowUseCoupon(), _isValidFree()));
		_cbSelected(expeditionSelectInfo);
	}

	protected void _cbScoutRepeat(ButtonBase btn, AsPoint pos)
	{
		_state = _STATE.SELECT_SCOUT;
		m_selectTimes = ExpeditionScoutTimesType.Repeat;
		ExpeditionSelectInfo expeditionSelectInfo = new ExpeditionSelectInfo();
		expeditionSelectInfo.select(m_expeditionInfo, ExpeditionScoutTimesType.Repeat, _onExpeditionUserSelectInfo(ExpeditionScoutTimesType.Repeat, _isAllowUseCoupon(), _isValidFree()));
		_cbSelected(expeditionSelectInfo);
	}

	/// <summary>
	/// Passes the window itself so the owner can read m_expeditionInfo.
	/// </summary>
	private void _cbMonsterInformation(ButtonBase btn, AsPoint pos)
	{
		_state = _STATE.SELECT_MONSTER_INFO;
		_cbInfoSelected(this);
	}

	protected void _cbPickupMonsterStatusUpdate(bool bOpen)
	{
		if (_cbMonsStatusWndUpdate != null)
		{
			_cbMonsStatusWndUpdate(this, bOpen);
		}
	}

	/// <summary>
	/// Single scouts count 1 and repeat scouts count 10. Any other value returns null.
	/// </summary>
	protected virtual ExpeditionUserSelectInfo _onExpeditionUserSelectInfo(ExpeditionScoutTimesType times, bool isValidCoupon, bool isValidFree)
	{
		switch (times)
		{
		case ExpeditionScoutTimesType.Single:
		{
			bool flag = isValidFree;
			// A free scout takes precedence: when both flags are true, free is true and coupon is
			// false.
			bool flag2 = isValidCoupon && !flag;
			return new ExpeditionUserSelectInfo(_paymentType, 1, flag, flag2, -1);
		}
		case ExpeditionScoutTimesType.Repeat:
		{
			// The repeat scout passes both flags through unchanged, and its last argument is 1
			// when campaign 1 is valid and -1 otherwise.
			bool flag3 = m_expeditionInfo.isValidCampaign(1);
			return new ExpeditionUserSelectInfo(_paymentType, 10, isValidFree, isValidCoupon, (!flag3) ? (-1) : 1);
		}
		default:
			return null;
		}
	}

	/// <summary>
	/// Runs at most once per real-time second and only while held.
	/// </summary>
	private void _updateGachaFreeTime()
	{
		if (!_isHeld())
		{
			return;
		}
		if (nextViewReloadTime > Time.realtimeSinceStartup)
		{
			return;
		}
		nextViewReloadTime = Time.realtimeSinceStartup + 1f;
		ProfileExpedition profileExpedition = ProfileSystem.getInstance().m_profileExpedition;
		// num is the number of seconds left. The countdown is hidden when the free scout is
		// already available or when num is 0 or less.
		int num = profileExpedition.m_freeLastTime + 129600 - ProfileSystem.getInstance().getNowEpochTime();
		bool flag = profileExpedition.m_bFree || num <= 0;
		((DisplayObjectContainer)_mc).getChildByName("gachaFreeTimeMc").visible = !flag;
		if (!flag)
		{
			DisplayObject displayObject = ((DisplayObjectContainer)_mc).getChildByTree("gachaFreeTimeMc.textMc.textDt");
			TimeSpan timeSpan = new TimeSpan(0, 0, num);
			string text = string.Empty;
			// For example, num = 3725 gives "01:02:05", while num = 125 (under an hour) gives
			// "02:05" with no hours field.
			text = ((!(timeSpan.TotalHours >= 1.0)) ? string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds) : string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds));
			TextControl.setText(displayObject, Printf.printf(MessageManager.getInstance().getMessage(2682), text));
		}
	}

	/// <summary>
	/// Converts the clip's position from its parent's coordinates to global coordinates, so the
	/// clip must have a parent.
	/// </summary>
	private Vector2 _globalPoint
	{
		get
		{
			return _mc.parent.localToGlobal(new Vector2(_mc.x, _mc.y));
		}
	}

	public string m_id
	{
		get
		{
			return m_expeditionInfo.m_uniqueId;
		}
	}

	public string m_buttonImageFileName
	{
		get
		{
			return m_expeditionInfo.m_buttonImageFileName;
		}
	}

	public float x
	{
		get
		{
			return _mc.x;
		}
		set
		{
			_mc.x = value;
		}
	}

	public float m_globalX
	{
		get
		{
			return _globalPoint.x;
		}
	}

	/// <summary>
	/// m_left and m_right treat the clip's position as its horizontal center and extend half its
	/// width to either side.
	/// </summary>
	public float m_left
	{
		get
		{
			return _globalPoint.x - _mc.width / 2f;
		}
	}

	public float m_right
	{
		get
		{
			return _globalPoint.x + _mc.width / 2f;
		}
	}

	public bool m_bCloned { get; set; }

	public float width
	{
		get
		{
			return _mc.width;
		}
	}

	public bool m_bNew
	{
		get
		{
			return m_expeditionInfo.m_bNew;
		}
	}

	public void setParant(DisplayObjectContainer parent)
	{
		parent.addChild(_mc);
	}

	public void visible(bool bVisible)
	{
		_mc.visible = bVisible;
	}

	/// <summary>
	/// focus() and unFocus() reapply the current enable flag, so the buttons pick up the new focus
	/// value.
	/// </summary>
	public void focus()
	{
		_bFocused = true;
		enable(__bEnable);
		_pickupMonsView.focus();
	}

	public void unFocus()
	{
		_bFocused = false;
		enable(__bEnable);
		_pickupMonsView.unfocus();
	}

	/// <summary>
	/// Requires a valid coupon, as _isValidCoupon checks, and the profile's m_bUseCoupon flag set.
	/// </summary>
	protected bool _isAllowUseCoupon()
	{
		return _isValidCoupon() && ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon;
	}

	protected bool _isValidCoupon()
	{
		return ExpeditionBitInterpreter.isValidCoupon(m_expeditionInfo) && ProfileSystem.getInstance().m_profileExpedition.m_bHasCoupon;
	}

	protected bool _isValidFree()
	{
		return ExpeditionBitInterpreter.isValidFreeOnceADay(m_expeditionInfo) && ProfileSystem.getInstance().m_profileExpedition.m_bFree;
	}

	/// <summary>
	/// Until this is called, control() skips the transform and hide components because they are
	/// null.
	/// </summary>
	public void setSetting(SideScrollSetting setting)
	{
		_setting = setting;
		_transformComponent = new SideScrollPositionTransformComponent(_mc, _setting.m_globalCenter, _setting.m_maskLeft, _setting.m_maskRight);
		_hideComponent = new SideScrollPositionHideComponent(_mc, _setting.m_maskLeft, _setting.m_maskRight);
	}
}
