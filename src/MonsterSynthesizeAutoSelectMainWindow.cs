/*
 * A modal dialog for editing auto-select settings. open clones the caller's parameter into
 * _tmpParameter and loads the SWF resource if needed. The first open runs _setup once, and the
 * open hook creates the buttons once. Check buttons, the rank sub-window and the metal select set
 * write only into that copy. The copy reaches listeners through m_parameterUpdated and m_decided
 * only when Decide is pressed, possibly after a yes/no confirmation. Buttons are disabled while a
 * sub-window or the confirmation is up, and are re-enabled by its close callback.
 */
using pumpkin.display;
using System.Collections.Generic;

public class MonsterSynthesizeAutoSelectMainWindow : WindowInStayOut
{
	private const string _SYMBOL_NAME = "autoSelectListMc";

	private enum _BUTTON
	{
		RANK,
		COUPLE,
		LEVEL,
		NICKNAME,
		BACK,
		DECIDE,
	};
	/// <summary>
	/// Child names of each button under "baseMc." in the window movie; _createButton builds its
	/// lookup paths from these.
	/// </summary>
	private static readonly Dictionary<_BUTTON, string> _BUTTON_NAME
		= new Dictionary<_BUTTON, string>
		{
			{ _BUTTON.RANK, "select1Btn" },
			{ _BUTTON.COUPLE, "select2Btn" },
			{ _BUTTON.LEVEL, "select3Btn" },
			{ _BUTTON.NICKNAME, "select4Btn" },
			{ _BUTTON.BACK, "backBtn" },
			{ _BUTTON.DECIDE, "decideBtn" },
		};

	private static readonly string _SWF_PATH = "main/" + MonsterSynthesizeProcess.FILE;
	private const string _RANK_MC_PATH = "baseMc.rankMc";

	private DisplayObjectContainer _parent;
    /// <summary>
    /// Working copy edited by this dialog; the caller's object stays untouched unless a listener of
    /// m_parameterUpdated applies it.
    /// </summary>
    private MonsterSynthesizeAutoSelectParameter _tmpParameter;
	private AndroidBackKey _backkey;
	private MonsterSynthesizeAutoSelectRankSelectWindow _rankSelectWindow;
	private MonsterSynthesizeAutoSelectRankSelectStatus _rankStatus;
	private WindowYesNoWindow _highRankConfirmYnWindow;
	private Dictionary<_BUTTON, ButtonBase> _buttonMap = new Dictionary<_BUTTON, ButtonBase>();
	private MonsterSynthesizeAutoSelectMetalSelectSet _metalSelectSet = new MonsterSynthesizeAutoSelectMetalSelectSet();
	/// <summary>
	/// Events start with empty delegates so they can be invoked without null checks.
	/// </summary>
	public event System.Action<MonsterSynthesizeAutoSelectParameter> m_parameterUpdated = delegate {};
	/// <summary>
	/// A multicast Func yields only its last handler's result, so with no added handler the default
	/// returns false.
	/// </summary>
	public event System.Func<MonsterSynthesizeAutoSelectParameter, bool> m_preChecked = delegate {return false;};
	public event System.Action m_decided = delegate {};
	public event System.Action m_windowClosed = delegate {};
	/// <summary>
	/// Only readable inside the class; when true, Decide consults m_preChecked before accepting.
	/// </summary>
	public bool m_bDisplayWarning
	{
		private get;
		set;
	}

	private bool _bLoaded = false;
	private bool _bButtonCreated = false;
	private bool _bSetuped = false;

	public MonsterSynthesizeAutoSelectMainWindow(DisplayObjectContainer parent) : base(0)
	{
		_parent = parent;
		// If the resource is already loaded, open can skip the asynchronous load.
		_bLoaded = ResourceManager.getInstance().isLoaded(_SWF_PATH);
	}

	private void _onParameterUpdated()
	{
		m_parameterUpdated(_tmpParameter);
	}

	private bool _onPreChecked(MonsterSynthesizeAutoSelectParameter parameter)
	{
		return m_preChecked(parameter);
	}

	private void _onDecided()
	{
		m_decided();
	}

	private void _onWindowClosed()
	{
		m_windowClosed();
	}

	private void _backButtonClicked(ButtonBase btn, AsPoint pos)
	{
		close();
	}

	private void _decideButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// The confirmation is shown only when the warning is on and the pre-check fails; otherwise
		// the copy is published, decided and the window closes.
		if (m_bDisplayWarning && !_onPreChecked(_tmpParameter))
		{
			enable(false);
			// Any earlier confirmation window is released before a new one replaces the field.
			if(_highRankConfirmYnWindow != null)
				_highRankConfirmYnWindow.release();
			_highRankConfirmYnWindow = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
				.addParent(_parent)
				.addYesNoButton(1,2)
				.addTexts(new string[] { MessageManager.getInstance().getMessage(398) })
				.addClosedCallback(_highRankConfirmWindowClosed)
			);
		}
		else
		{
			_onParameterUpdated();
			_onDecided();
			close();
		}
	}

	private void _highRankConfirmWindowClosed(WindowYesNoWindow ynWindow)
	{
		// Yes publishes the copy exactly as a direct Decide would; No just restores the buttons
		// disabled above.
		if (ynWindow.m_bWasYes)
		{
			_onParameterUpdated();
			_onDecided();
			close();
		}
		else
		{
			enable(true);
		}
	}
	
	private void _coupleButtonClicked(ButtonBase btn, AsPoint pos)
	{
		MonsterSynthesizeCheckButton checkBtn = btn as MonsterSynthesizeCheckButton;
		_tmpParameter.m_bExcludeCoupled = checkBtn.m_bCheck;
	}
	
	private void _levelButtonClicked(ButtonBase btn, AsPoint pos)
	{
		MonsterSynthesizeCheckButton checkBtn = btn as MonsterSynthesizeCheckButton;
		_tmpParameter.m_bExcludeByLevel = checkBtn.m_bCheck;
	}
	
	private void _nickNameButtonClicked(ButtonBase btn, AsPoint pos)
	{
		MonsterSynthesizeCheckButton checkBtn = btn as MonsterSynthesizeCheckButton;
		_tmpParameter.m_bExcludeNicknamed = checkBtn.m_bCheck;
	}

	private void _rankButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// Buttons stay disabled until _rankSelectWindowClosed re-enables them.
		enable(false);
		_rankSelectWindow.open(_tmpParameter.m_rankSelect);
	}

	private void _rankSelectWindowSelectDecided(Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> rankSelect)
	{
		// Stores the dictionary handed back by the rank window and refreshes the rank display from
		// it.
		_tmpParameter.m_rankSelect = rankSelect;
		_rankStatus.update(_tmpParameter.m_rankSelect);
	}

	private void _rankSelectWindowClosed()
	{
		enable(true);
	}

	private void _metalSelectWindowButtonClicked(MonsterSynthesizeAutoSelectMetalSelect selectType)
	{
	    _tmpParameter.m_metalSelectType = selectType;
		// Re-syncs the metal buttons' checks so only the chosen type shows as selected.
		_metalSelectSet.updateButtonCheck(_tmpParameter);
	}

	private void _metalSelectWindowClosed()
	{
		enable(true);
	}

	protected override void _procStartOpen()
	{
		base._procStartOpen();
		//パーツボタン初期ステート
		if (!_bButtonCreated)
		{
			_createButton();
		}
		// Buttons are created once with the first parameter's values, so each later open must push
		// the new copy's flags, rank and metal state into them.
		_reflectToButtonCheck(_tmpParameter);
		_rankStatus.update(_tmpParameter.m_rankSelect);
		_metalSelectSet.updateButtonCheck(_tmpParameter);
	}

	protected override void _procEndOpen()
	{
		base._procEndOpen();
		enable(true);
	}

	protected override void _procStartClose()
	{
		// Buttons are disabled before the base close so nothing reacts during closing.
		enable(false);
		base._procStartClose();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();
		// Listeners are told only after the base close work has finished.
		_onWindowClosed();
	}

	public override void control()
	{
		base.control();
		// The confirmation window receives its control ticks only through this forward.
		if(_highRankConfirmYnWindow != null)
			_highRankConfirmYnWindow.control();
	}

	public override void release()
	{
		// Buttons are removed from the ButtonManager before the map is discarded.
		foreach(ButtonBase btn in _buttonMap.Values)
		{
			ButtonManager.getInstance().delButton(btn, true);
		}
		_buttonMap.Clear();
		_buttonMap = null;

		if (_backkey != null)
		{
		    _backkey.release();
		    _backkey = null;
		}

		if (_rankSelectWindow != null)
		{
		    // Handlers are unhooked before release so the sub-windows hold no references back to
		    // this window.
		    _rankSelectWindow.m_rankSelected -= _rankSelectWindowSelectDecided;
		    _rankSelectWindow.m_windowClosed -= _rankSelectWindowClosed;
		    _rankSelectWindow.release();
		    _rankSelectWindow = null;
		}
		if (_metalSelectSet != null)
		{
		    _metalSelectSet.m_buttonClicked -= _metalSelectWindowButtonClicked;
			_metalSelectSet.release();
			_metalSelectSet = null;
		}
		if (_rankStatus != null)
		{
		    _rankStatus.release();
		    _rankStatus = null;
		}
		if (_highRankConfirmYnWindow != null)
		{
		    _highRankConfirmYnWindow.release();
		    _highRankConfirmYnWindow = null;
		}
		_parent = null;
		// The window movie is detached from its parent before the base release runs.
		ZnUtils.removeParent(_wndMc);
		_tmpParameter = null;
		m_parameterUpdated = null;
		m_preChecked = null;
		m_decided = null;
		m_windowClosed = null;
		
		base.release();
	}

	public void open(MonsterSynthesizeAutoSelectParameter parameter)
	{
		// Cloning gives the copy its own rank dictionary, so cancelling with Back discards all
		// edits.
		_tmpParameter = (MonsterSynthesizeAutoSelectParameter)parameter.Clone();
		if (_bLoaded)
		{
		    _open();
		}
		else
		{
			ResourceManager.getInstance().load(_SWF_PATH
			, (ResourceManager.IResourceLoader loader) => {
				_bLoaded = true;
				_open();
			}
			, null
			, false);
		}
	}

	/// <summary>
	/// Applies the flag to every mapped button and to the metal set, then overrides the Decide
	/// button.
	/// </summary>
	public void enable(bool bEnable)
	{
		foreach (ButtonBase btn in _buttonMap.Values)
		{
			btn.enable(bEnable);
		}
		// 何も選択肢がなければ決定も不可にする
		if (!_tmpParameter.m_bSelectRank)
		{
			_buttonMap[_BUTTON.DECIDE].enable(false);
		}
		if (_metalSelectSet != null)
		{
			_metalSelectSet.enable(bEnable);
		}
	}

	private void _open()
	{
		if (!_bSetuped)
		{
			_setup();
		}
		_openCore();
	}
	
	private void _setup()
	{
		// Must run before _createButton, because every button is looked up inside _wndMc.
		_setWndMc(ResourceManager.getInstance().createResource(_SYMBOL_NAME, _SWF_PATH));
		_parent.addChild(_wndMc);

		// title
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.titleMc.textDt"), 2450);
		// The rank sub-window shares this window's parent and is only opened from the rank button.
		_rankSelectWindow = new MonsterSynthesizeAutoSelectRankSelectWindow(_parent);
		_rankSelectWindow.m_rankSelected += _rankSelectWindowSelectDecided;
		_rankSelectWindow.m_windowClosed += _rankSelectWindowClosed;
		_rankStatus = new MonsterSynthesizeAutoSelectRankSelectStatus(_wndMc.getChildByTree(_RANK_MC_PATH) as DisplayObjectContainer);
		// The metal select set gets the base clip; its clicks arrive through m_buttonClicked.
		_metalSelectSet.setup(_wndMc.getChildByName("baseMc") as MovieClip);
		_metalSelectSet.m_buttonClicked += _metalSelectWindowButtonClicked;
		_bSetuped = true;
	}

	private void _createButton()
	{
		//絞込みボタン
		ButtonBase levelButton = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.LEVEL]), _levelButtonClicked, _tmpParameter.m_bExcludeByLevel, 2453);
		ButtonManager.getInstance().addButton(levelButton, 0, false);
		_buttonMap[_BUTTON.LEVEL] = levelButton;

		ButtonBase pluralButton = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.COUPLE]), _coupleButtonClicked, _tmpParameter.m_bExcludeCoupled, 2452);
		ButtonManager.getInstance().addButton(pluralButton, 0, false);
		_buttonMap[_BUTTON.COUPLE] = pluralButton;

		ButtonBase nickNameButton = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.NICKNAME]), _nickNameButtonClicked, _tmpParameter.m_bExcludeNicknamed, 2454);
		ButtonManager.getInstance().addButton(nickNameButton, 0, false);
		_buttonMap[_BUTTON.NICKNAME] = nickNameButton;
		
		// The rank, decide and back buttons are plain buttons made by createButton, each labelled
		// by a text id.
		ButtonBase rankSelectButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.RANK]), _rankButtonClicked);
		TextControl.setIdText(rankSelectButton.movie.getChildByTree("textMc.textDt"), 2451);
		_buttonMap[_BUTTON.RANK] = rankSelectButton;

		ButtonBase decideButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.DECIDE]), _decideButtonClicked);
		TextControl.setIdText(decideButton.movie.getChildByTree("textMc.textDt"), 9);
		_buttonMap[_BUTTON.DECIDE] = decideButton;

		ButtonBase backButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.BACK]), _backButtonClicked);
		TextControl.setIdText(backButton.movie.getChildByTree("textMc.textDt"), 3);
		_buttonMap[_BUTTON.BACK] = backButton;

		// Binds the back button to the Android back key, so that key behaves like pressing Back.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(backButton);
		
		_bButtonCreated = true;
	}

	private void _reflectToButtonCheck(MonsterSynthesizeAutoSelectParameter parameter)
	{
	    // The rank button is left out because it is not a check button; a failed cast is skipped.
	    Dictionary<_BUTTON, bool> checkMap = new Dictionary<_BUTTON, bool>
		{
			{ _BUTTON.COUPLE, parameter.m_bExcludeCoupled },
			{ _BUTTON.LEVEL, parameter.m_bExcludeByLevel },
			{ _BUTTON.NICKNAME, parameter.m_bExcludeNicknamed }
		};
	    foreach (KeyValuePair<_BUTTON, bool> kvp in checkMap)
	    {
	        MonsterSynthesizeCheckButton checkButton = _buttonMap[kvp.Key] as MonsterSynthesizeCheckButton;
	        if (checkButton != null)
	        {
	            checkButton.check(kvp.Value);
	        }
	    }
	}

}
