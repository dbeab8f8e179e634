/*
 * The pause button clip stays on priority sprite 114 for the object's whole life. The menu clip,
 * its retire and close buttons and the status panels are created on sprite 120 at opening and
 * removed again by _closeMenu. Whether the button is active comes from the flags combined in
 * m_bButtonActive, and each setter of those flags calls _updateButton. forceDisablePause closes
 * without calling the callback; release closes the menu before removing the button.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// The battle's pause menu. The pause button opens it (changePause(true)): the battle pauses and
/// a status panel (BattlePauseMenuStatus) is shown for each player monster; closing it resumes the
/// battle. The callback given at construction is told of every change. From the open menu the
/// player can retire from the quest (setRetireCallback), unless an event forbids escaping.
/// </summary>
public class BattlePauseMenu
{
	public const string SWF_PATH = "UserInterface/UI_ParadeMenu.swf";
	/// <summary>
	/// y of the first status panel in the menu clip; each following panel sits 96 lower, so the
	/// third is at 96 + 2 * 96 = 288.
	/// </summary>
	protected const float _STATUS_TOP = 96f;
	protected const float _STATUS_HEIGHT = 96f;

	protected BattleParam _battleParam;
	protected CreatureManager _creatureManager;
	protected ZnCallback.BoolCallback _cbChangePause;
	protected ZnCallback.DefaultCallback _cbRetire;

	protected MovieClip _buttonMc;			// ポーズボタン
	protected MovieClip _menuMc;			// 開いたメニュー
	protected ButtonBase _pauseButton;
	protected ButtonBase _retireButton;
	protected ButtonBase _closeButton;
	protected ArrayList _aStatus = new ArrayList();	// BattlePauseMenuStatus

	protected bool _bPauseMenu;
	protected bool _bEnable = true;
	protected bool _bGameEnable = true;
	protected bool _bEventMode;
	protected bool _bShowButton = true;
	protected bool _bForbidEscape;
	protected string _forbidEscapeText;
	protected int _defaultMessageCharId = -1;

	/// <summary>
	/// Set from outside; while it is true the button is inactive and retire refuses.
	/// </summary>
	public bool m_bBattleEnd;
	public int m_retireYnMessageId = -1;

	public BattlePauseMenu(BattleParam battleParam, CreatureManager creatureManager, ZnCallback.BoolCallback cbChangePause)
	{
		_battleParam = battleParam;
		_creatureManager = creatureManager;
		_cbChangePause = cbChangePause;
		_buttonMc = ResourceManager.getInstance().createResource("PauseButtonMc", SWF_PATH);
		battleParam.getPrioritySpr(114).addChild(_buttonMc);
		_pauseButton = ButtonManager.getInstance().createButton(_buttonMc, _cbClickPause);
		_updateButton();
	}

	public static ArrayList getRegistFileNameArray()
	{
		ArrayList list = new ArrayList(new string[] { SWF_PATH });
		list.AddRange(BattlePauseMenuStatus.getRegistFileNameArray());
		return list;
	}

	public void release()
	{
		// Closing first removes the panels and the menu buttons without calling the pause
		// callback.
		_closeMenu();
		if (_pauseButton != null) {
			ButtonManager.getInstance().delButton(_pauseButton);
			_pauseButton = null;
		}
		if (_buttonMc != null && _buttonMc.parent != null) {
			_buttonMc.parent.removeChild(_buttonMc);
		}
		_buttonMc = null;
		_battleParam = null;
		_creatureManager = null;
		_cbChangePause = null;
		_cbRetire = null;
	}

	public bool m_bPauseMenu { get { return _bPauseMenu; } }
	public bool m_bShowPauseMenu { get { return _menuMc != null; } }
	/// <summary>
	/// Returns a copy of the list of panels.
	/// </summary>
	public ArrayList m_aStatus { get { return new ArrayList(_aStatus); } }

	public bool m_bVisible {
		get { return _buttonMc != null && _buttonMc.visible; }
		set { if (_buttonMc != null) _buttonMc.visible = value; }
	}

	/// <summary>
	/// Opens (true) or closes (false) the menu; a request that changes nothing is ignored.
	/// </summary>
	public void changePause(bool bPause)
	{
		// Ignoring a repeat keeps a second menu clip from being made and the callback from firing
		// twice.
		if (bPause == _bPauseMenu) {
			return;
		}
		_bPauseMenu = bPause;
		if (bPause) {
			_openMenu();
		} else {
			_closeMenu();
		}
		// The callback receives the new state after the menu has been opened or closed.
		if (_cbChangePause != null) {
			_cbChangePause(bPause);
		}
	}

	// 終了時：通知せずに閉じる
	public void forceDisablePause()
	{
		// Unlike changePause(false), this does not call _cbChangePause.
		_bPauseMenu = false;
		_closeMenu();
	}

	public void control()
	{
		foreach (BattlePauseMenuStatus status in _aStatus) {
			status.control();
		}
	}

	public void setGameEnable(bool bEnable) { _bGameEnable = bEnable; _updateButton(); }
	public void setEnable(bool bEnable) { _bEnable = bEnable; _updateButton(); }
	public void setEventMode(bool bEventMode) { _bEventMode = bEventMode; _updateButton(); }
	public void showPauseButton(bool bShow) { _bShowButton = bShow; _updateButton(); }

	public void setRetireCallback(ZnCallback.DefaultCallback cbRetire) { _cbRetire = cbRetire; }

	public void setForbidEscape(bool bForbid, string text, int forbid)
	{
		// Both the flag and a nonzero forbid are needed; for example, (true, text, 0) still allows
		// escape. retire reads the flag on every call, but the retire button reads it only when
		// the menu opens.
		_bForbidEscape = bForbid && forbid != 0;
		_forbidEscapeText = text;
	}

	public void setDefaultMessageCharId(int id) { _defaultMessageCharId = id; }

	// ボタンを光らせる(イベント誘導)
	public void eventButtonLight(bool bLight)
	{
		if (_buttonMc != null) ZnUtils.StopLabel(_buttonMc, bLight ? "light" : "normal");
	}

	// 押しっぱなしのボタンを戻す
	public void forceDefauleButton()
	{
		if (_buttonMc != null) ZnUtils.StopLabel(_buttonMc, "normal");
	}

	// にげる：禁止されていなければリタイアを伝えて閉じる
	public bool retire()
	{
		// Refuses when the menu is closed, escape is forbidden or the battle has ended; the return
		// value tells whether the retire went ahead.
		if (!_bPauseMenu || _bForbidEscape || m_bBattleEnd) {
			return false;
		}
		// Closing first means the owner receives the pause-off callback before the retire
		// callback.
		changePause(false);
		if (_cbRetire != null) _cbRetire();
		return true;
	}

	protected bool m_bButtonActive { get { return _bEnable && _bGameEnable && !_bEventMode && _bShowButton && !m_bBattleEnd; } }

	protected void _updateButton()
	{
		if (_buttonMc == null) return;
		// Visibility follows _bShowButton alone; the other flags only disable the button.
		_buttonMc.visible = _bShowButton;
		if (_pauseButton != null) _pauseButton.enable(m_bButtonActive);
	}

	protected void _cbClickPause(ButtonBase button, AsPoint pt)
	{
		// While the menu is open, a click closes it whatever the other flags say.
		if (m_bButtonActive || _bPauseMenu) {
			changePause(!_bPauseMenu);
		}
	}

	protected void _cbClickRetire(ButtonBase button, AsPoint pt) { retire(); }
	protected void _cbClickClose(ButtonBase button, AsPoint pt) { changePause(false); }

	// 味方全員のステータスを並べる
	protected void _openMenu()
	{
		_menuMc = ResourceManager.getInstance().createResource("PauseMenuMc", SWF_PATH);
		_battleParam.getPrioritySpr(120).addChild(_menuMc);
		_retireButton = ButtonManager.getInstance().createButton(_menuMc.getChildByName("retireBtn"), _cbClickRetire);
		_closeButton = ButtonManager.getInstance().createButton(_menuMc.getChildByName("closeBtn"), _cbClickClose);
		// The retire button's state is set once here, from the forbid flag at opening time.
		_retireButton.enable(!_bForbidEscape);
		float y = _STATUS_TOP;
		// One panel for each player-side monster, stacked downwards from _STATUS_TOP.
		foreach (BattleMonster mons in _creatureManager.getMonsters(BattleConfig.DIVISION_PLAYER)) {
			BattlePauseMenuStatus status = new BattlePauseMenuStatus();
			status.SetMonster(mons);
			status.y = y;
			y += _STATUS_HEIGHT;
			_menuMc.addChild(status);
			_aStatus.Add(status);
		}
	}

	protected void _closeMenu()
	{
		foreach (BattlePauseMenuStatus status in _aStatus) {
			// Each panel is detached from its monster before it is released.
			status.setMonsterParent(null);
			status.release();
		}
		// Each part below is checked for null, so this can run when nothing is open, as release
		// and forceDisablePause require.
		_aStatus.Clear();
		if (_retireButton != null) { ButtonManager.getInstance().delButton(_retireButton); _retireButton = null; }
		if (_closeButton != null) { ButtonManager.getInstance().delButton(_closeButton); _closeButton = null; }
		if (_menuMc != null && _menuMc.parent != null) {
			_menuMc.parent.removeChild(_menuMc);
		}
		_menuMc = null;
	}
}
