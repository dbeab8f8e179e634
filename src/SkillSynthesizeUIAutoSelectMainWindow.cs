/*
 * Shows the auto-select settings popup for skill synthesis, with a rank filter and three exclude
 * checkboxes. open clones the caller's parameter so that edits stay local, loads the SWF on
 * demand, builds the window movie and rank sub-window once, and creates the buttons on the first
 * open. Decide can run a pre-check through m_preChecked and show a yes/no warning when it fails.
 * On acceptance the window raises m_parameterUpdated with the edited copy, then m_decided, then
 * closes, and m_windowClosed fires once the close finishes.
 */
using pumpkin.events;
using System;
using System.Collections.Generic;

public class SkillSynthesizeUIAutoSelectMainWindow : WindowInStayOut
{
    private const string _SYMBOL_NAME = "autoSelectListMc";
    private const string _RANK_MC_PATH = "baseMc.rankMc";

    private enum _BUTTON
    {
        RANK,
        COUPLE,
        LEVEL,
        NICKNAME,
        METAL,
        BACK,
        DECIDE,
    }

    /// <summary>
    /// These are child names under baseMc that _createButton looks up to find each button's movie.
    /// </summary>
    private static readonly Dictionary<_BUTTON, string> _BUTTON_NAME = new Dictionary<_BUTTON, string>()
    {
        { _BUTTON.RANK, "select1Btn" },
        { _BUTTON.COUPLE, "select2Btn" },
        { _BUTTON.LEVEL, "select3Btn" },
        { _BUTTON.NICKNAME, "select4Btn" },
        { _BUTTON.METAL, "select5Btn" },
        { _BUTTON.BACK, "backBtn" },
        { _BUTTON.DECIDE, "decideBtn" },
    };

    private static readonly string _SWF_PATH = "main/" + MonsterSynthesizeProcess.FILE;

    private pumpkin.display.DisplayObjectContainer _parent = null;
    private Dictionary<_BUTTON, ButtonBase> _buttonMap = new Dictionary<_BUTTON, ButtonBase>();

    /// <summary>
    /// This is the working copy of the caller's parameter, replaced on every open and set to null
    /// by release. enable and the button handlers dereference it, so they need open to have run
    /// first.
    /// </summary>
    private MonsterSynthesizeAutoSelectParameter _tmpParameter = null;
    private AndroidBackKey _backkey = null;

    private MonsterSynthesizeAutoSelectRankSelectWindow _rankSelectWindow = null;
    private MonsterSynthesizeAutoSelectRankSelectStatus _rankStatus = null;
    private WindowYesNoWindow _highRankConfirmYnWindow = null;

    private bool _bLoaded = false;
    private bool _bButtonCreated = false;
    private bool _bSetuped = false;

    /// <summary>
    /// When true, Decide asks m_preChecked before committing; outside code can set this but not
    /// read it.
    /// </summary>
    public bool m_bDisplayWarning { private get; set; }

    /// <summary>
    /// Each event starts with a no-op handler so it can be raised without a null check; release
    /// sets them to null, so none may be raised after that.
    /// </summary>
    public event Action<MonsterSynthesizeAutoSelectParameter> m_parameterUpdated = (a) => { };
    /// <summary>
    /// The default returns false, so with m_bDisplayWarning on and no subscriber the warning is
    /// always shown.
    /// </summary>
    public event Func<MonsterSynthesizeAutoSelectParameter, bool> m_preChecked = (a) => { return false; };
    public event Action m_decided = () => { };
    public event Action m_windowClosed = () => { };

    public SkillSynthesizeUIAutoSelectMainWindow(pumpkin.display.DisplayObjectContainer parent) : base(0)
    {
        _parent = parent;
        // If the SWF is not loaded yet, open loads it first and opens from the load callback.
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
        // The confirmation appears only when warnings are on and the pre-check fails; otherwise
        // the settings are committed at once.
        if (m_bDisplayWarning && !_onPreChecked(_tmpParameter))
        {
            // All buttons stay disabled while the confirmation is up; choosing No re-enables them
            // in _highRankConfirmWindowClosed.
            enable(false);
            // A confirmation left from an earlier Decide is released before a new one replaces it.
            if (_highRankConfirmYnWindow != null) { _highRankConfirmYnWindow.release(); }
            _highRankConfirmYnWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
                .addParent(_parent)
                .addYesNoButton(1, 2)
                .addTexts(new string[] { MessageManager.getInstance().getMessage(398) })
                .addClosedCallback(_highRankConfirmWindowClosed)
            );
        }
        else
        {
            // The parameter is published before m_decided so that listeners of m_decided already
            // see the new settings.
            _onParameterUpdated();
            _onDecided();
            close();
        }
    }

    /// <summary>
    /// Yes commits exactly like a Decide that passed the pre-check; No returns to editing.
    /// </summary>
    private void _highRankConfirmWindowClosed(WindowYesNoWindow ynWindow)
    {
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
        // The button's m_bCheck at callback time is copied into the working copy, so the caller's
        // parameter is untouched until Decide.
        MonsterSynthesizeCheckButton afterBtn = btn as MonsterSynthesizeCheckButton;
        _tmpParameter.m_bExcludeCoupled = afterBtn.m_bCheck;
    }

    private void _levelButtonClicked(ButtonBase btn, AsPoint pos)
    {
        MonsterSynthesizeCheckButton afterBtn = btn as MonsterSynthesizeCheckButton;
        _tmpParameter.m_bExcludeByLevel = afterBtn.m_bCheck;
    }

    private void _nickNameButtonClicked(ButtonBase btn, AsPoint pos)
    {
        MonsterSynthesizeCheckButton afterBtn = btn as MonsterSynthesizeCheckButton;
        _tmpParameter.m_bExcludeNicknamed = afterBtn.m_bCheck;
    }

    private void _metalButtonClicked(ButtonBase btn, AsPoint pos)
    {

    }

    private void _rankButtonClicked(ButtonBase btn, AsPoint pos)
    {
        // Buttons stay disabled while the rank window is open; _rankSelectWindowClosed enables
        // them again.
        enable(false);
        _rankSelectWindow.open(_tmpParameter.m_rankSelect);
    }

    private void _rankSelectWindowSelectDecided(Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> rankSelect)
    {
        // The returned selection replaces the old dictionary, and the rank display under
        // baseMc.rankMc is refreshed from it.
        _tmpParameter.m_rankSelect = rankSelect;
        _rankStatus.update(_tmpParameter.m_rankSelect);
    }

    private void _rankSelectWindowClosed()
    {
        enable(true);
    }

    protected override void _procStartOpen()
    {
        base._procStartOpen();
        // Buttons are created once; later opens reuse them and only re-sync their checks from the
        // new working copy.
        if (!_bButtonCreated)
        {
            _createButton();
        }
        // Each open brings a fresh clone, so the checks and rank display must be set from it
        // again.
        _reflectToButtonCheck(_tmpParameter);
        _rankStatus.update(_tmpParameter.m_rankSelect);
    }

    protected override void _procEndOpen()
    {
        base._procEndOpen();
        // Buttons become active only after the open transition ends and are disabled as soon as
        // closing starts, so clicks during transitions do nothing.
        enable(true);
    }

    protected override void _procStartClose()
    {
        enable(false);
        base._procStartClose();
    }

    protected override void _procEndClose()
    {
        base._procEndClose();
        // This runs for both Back and Decide, after the base close has finished.
        _onWindowClosed();
    }

    public override void control()
    {
        base.control();
        // The confirmation window is driven by this window's control call.
        if (_highRankConfirmYnWindow != null) { _highRankConfirmYnWindow.control(); }
    }

    public override void release()
    {
        // Buttons are unregistered from ButtonManager, and the map is then set to null, so enable
        // must not be called after release.
        foreach (ButtonBase button in _buttonMap.Values)
        {
            ButtonManager.getInstance().delButton(button, true);
        }
        _buttonMap.Clear();
        _buttonMap = null;

        if (_backkey != null) { _backkey.release(); _backkey = null; }

        if (_rankSelectWindow != null)
        {
            // Handlers are detached before the rank window is released so it cannot call back into
            // this window.
            _rankSelectWindow.m_rankSelected -= _rankSelectWindowSelectDecided;
            _rankSelectWindow.m_windowClosed -= _rankSelectWindowClosed;
            _rankSelectWindow.release();
            _rankSelectWindow = null;
        }
        if (_rankStatus != null) { _rankStatus.release(); _rankStatus = null; }
        if (_highRankConfirmYnWindow != null) { _highRankConfirmYnWindow.release(); _highRankConfirmYnWindow = null; }

        _parent = null;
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
        // Edits go to a clone, so cancelling with Back leaves the caller's parameter unchanged.
        _tmpParameter = parameter.Clone() as MonsterSynthesizeAutoSelectParameter;

        if (_bLoaded)
        {
            _open();
        }
        else
        {
            // The load is asynchronous, and _open runs only once the callback marks the SWF as
            // loaded.
            ResourceManager.getInstance().load(_SWF_PATH, (loader) =>
                {
                    _bLoaded = true;
                    _open();
                });
        }
    }

    /// <summary>
    /// Every registered button is set first, and the Decide rule below then overrides the result.
    /// Decide follows m_bSelectRank only when enable runs, for example when the rank window closes.
    /// </summary>
    public void enable(bool bEnable)
    {
        foreach (ButtonBase btn in _buttonMap.Values)
        {
            btn.enable(bEnable);
        }
        // 何も選択していない場合は決定ボタンを常に非活性
        if (!_tmpParameter.m_bSelectRank)
        {
            _buttonMap[_BUTTON.DECIDE].enable(false);
        }
    }

    private void _open()
    {
        // The window movie and rank sub-window are built once and survive close and reopen.
        if (!_bSetuped)
        {
            _setup();
        }
        _openCore();
    }

    private void _setup()
    {
        _setWndMc(ResourceManager.getInstance().createResource(_SYMBOL_NAME, _SWF_PATH));
        _parent.addChild(_wndMc);

        TextControl.setIdText(_wndMc.getChildByTree("baseMc.titleMc.textDt"), 2450, false);

        // The rank window is added to the same parent as this window.
        _rankSelectWindow = new MonsterSynthesizeAutoSelectRankSelectWindow(_parent);
        _rankSelectWindow.m_rankSelected += _rankSelectWindowSelectDecided;
        _rankSelectWindow.m_windowClosed += _rankSelectWindowClosed;

        _rankStatus = new MonsterSynthesizeAutoSelectRankSelectStatus(_wndMc.getChildByTree(_RANK_MC_PATH) as pumpkin.display.DisplayObjectContainer);

        _bSetuped = true;
    }

    private void _createButton()
    {
        // Each check button starts from the working copy's flag and shows the given text id.
        ButtonBase levelBtn = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.LEVEL]), _levelButtonClicked, _tmpParameter.m_bExcludeByLevel, 2453);
        ButtonManager.getInstance().addButton(levelBtn, 0);
        _buttonMap[_BUTTON.LEVEL] = levelBtn;
        ButtonBase coupleButton = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.COUPLE]), _coupleButtonClicked, _tmpParameter.m_bExcludeCoupled, 2452);
        ButtonManager.getInstance().addButton(coupleButton, 0);
        _buttonMap[_BUTTON.COUPLE] = coupleButton;
        ButtonBase nicknameBtn = new MonsterSynthesizeCheckButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.NICKNAME]), _nickNameButtonClicked, _tmpParameter.m_bExcludeNicknamed, 2454);
        ButtonManager.getInstance().addButton(nicknameBtn, 0);
        _buttonMap[_BUTTON.NICKNAME] = nicknameBtn;

        // The metal button's movie is hidden and no button is registered for it, so _BUTTON.METAL
        // never appears in _buttonMap.
        _wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.METAL]).visible = false;

        ButtonBase rankButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.RANK]), _rankButtonClicked);
        TextControl.setIdText(rankButton.movie.getChildByTree("textMc.textDt"), 2451, false);
        _buttonMap[_BUTTON.RANK] = rankButton;

        ButtonBase decideButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.DECIDE]), _decideButtonClicked);
        TextControl.setIdText(decideButton.movie.getChildByTree("textMc.textDt"), 9, false);
        _buttonMap[_BUTTON.DECIDE] = decideButton;

        ButtonBase backButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("baseMc." + _BUTTON_NAME[_BUTTON.BACK]), _backButtonClicked);
        TextControl.setIdText(backButton.movie.getChildByTree("textMc.textDt"), 3, false);
        _buttonMap[_BUTTON.BACK] = backButton;

        // The Android back key is bound to the Back button and closes the window the same way.
        _backkey = new AndroidBackKey(this);
        _backkey.addBackKeyButton(backButton);

        _bButtonCreated = true;
    }

    private void _reflectToButtonCheck(MonsterSynthesizeAutoSelectParameter parameter)
    {
        Dictionary<_BUTTON, bool> checks = new Dictionary<_BUTTON, bool>()
        {
            { _BUTTON.COUPLE, parameter.m_bExcludeCoupled },
            { _BUTTON.LEVEL, parameter.m_bExcludeByLevel },
            { _BUTTON.NICKNAME, parameter.m_bExcludeNicknamed },
        };

        foreach (var entry in checks)
        {
            // The as cast yields null for anything that is not a check button, and such entries
            // are skipped.
            MonsterSynthesizeCheckButton checkBtn = _buttonMap[entry.Key] as MonsterSynthesizeCheckButton;
            if (checkBtn != null) { checkBtn.check(entry.Value); }
        }
    }
}
