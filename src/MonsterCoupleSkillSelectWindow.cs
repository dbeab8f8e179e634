/*
 * Lets the user choose one of two monsters' skill sets, LEFT and RIGHT, and then confirm or
 * cancel. The first open builds the window clip from the SWF resource, wraps four child regions
 * per side in a MonsterCoupleSkillSetWindow, and subscribes to their events. Later opens only
 * clear the selection and assign the new monsters. The decide and cancel buttons are created when
 * opening ends, and mouse callbacks are registered then and removed when closing starts. Choosing
 * a side records its monster and enables the main decide button; after close, m_bSelected and the
 * getters report the outcome.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public sealed class MonsterCoupleSkillSelectWindow : WindowInStayOut
{
	private const string _SYMBOL_NAME = "skillSetSelectMc";

	private const string _SWF_PATH = "main/MonsterCouple.swf";

	private DisplayObjectContainer _parent;

	private DisplayObjectContainer _baseMc;

	private MonsterAbilityDetailWindow _abilityWindow;

	private ButtonBase _decideButton;

	private ButtonBase _cancelButton;

	private bool _bIsSetuped;

	private bool _bIsButtonCreated;

	private bool _bEnded;

	/// <summary>
	/// Records whether a side has been chosen, so the decide button stays disabled until then, even
	/// through enable(true) or when the buttons are created later.
	/// </summary>
	private bool _bEnableDecideButton;

	/// <summary>
	/// Holds one entry per side, keyed by Type, and is filled by _setup. release clears it and sets
	/// it to null, so every method that iterates it assumes release has not run.
	/// </summary>
	private Dictionary<MonsterCoupleSkillSetWindow.Type, MonsterCoupleSkillSetWindow> _skillSetMap = new Dictionary<MonsterCoupleSkillSetWindow.Type, MonsterCoupleSkillSetWindow>();

	/// <summary>
	/// The width and side are stored when a detail button is pressed;
	/// _detailWindowSetPositionCallback reads them to place the popup beside that button.
	/// </summary>
	private float _detailButtonWidth;

	private bool _bIsRegisteringInputManager;

	private MonsterCoupleSkillSetWindow.Type _detailButtonClickedWindowType;

	public MonsterCoupleSkillSelectWindow(DisplayObjectContainer parant) : base(0)
	{
		this._parent = parant;
	}

	/// <summary>
	/// Reports closed only when the base window is closed and _procEndClose has also set _bEnded.
	/// </summary>
	public override bool m_bClosed
	{
		get
		{
			return base.m_bClosed && this._bEnded;
		}
	}

	public bool m_bSelected { get; private set; }

	/// <summary>
	/// This is the plain inverse of m_bSelected, so it is also true while the window is open and
	/// before any choice is made.
	/// </summary>
	public bool m_bCanceled
	{
		get
		{
			return !this.m_bSelected;
		}
	}

	public ProfileMonster m_selectedSkillSetMonster { get; private set; }

	/// <summary>
	/// m_bSelected is set before close() so the result is already fixed when the close steps run.
	/// </summary>
	private void _decideButtonClicked(ButtonBase btn, AsPoint p)
	{
		this.m_bSelected = true;
		base.close();
	}

	private void _cancelButtonClicked(ButtonBase btn, AsPoint p)
	{
		base.close();
	}

	/// <summary>
	/// A press goes to each side in turn; the first side that handles it stops the loop and makes
	/// this return true.
	/// </summary>
	private bool _mouseDowned(CEvent e)
	{
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow in this._skillSetMap.Values)
		{
			if (monsterCoupleSkillSetWindow.mouseDown(e))
			{
				return true;
			}
		}
		return false;
	}

	private bool _mouseUpped(CEvent e)
	{
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow in this._skillSetMap.Values)
		{
			if (monsterCoupleSkillSetWindow.mouseUp(e))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stores the chosen monster and enables the main decide button. It then marks the sender as
	/// selected and deselects every other side, which with two entries is the opposite side.
	/// </summary>
	private void _skillSetWindowDecideButtonClicked(MonsterCoupleSkillSetWindow sender, ProfileMonster selectMonster)
	{
		this.m_selectedSkillSetMonster = selectMonster;
		this._bEnableDecideButton = true;
		this._decideButton.enable(true);
		sender.select();
		using (IEnumerator<MonsterCoupleSkillSetWindow> enumerator = (from p in this._skillSetMap.Values
		where p.m_type != sender.m_type
		select p).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow = enumerator.Current;
				monsterCoupleSkillSetWindow.disSelect();
			}
		}
	}

	/// <summary>
	/// Opens a MonsterAbilityDetailWindow at the pressed button's top-left corner. Its final
	/// position comes from _detailWindowSetPositionCallback, so the side and width are stored
	/// first.
	/// </summary>
	private void _skillSetWindowDetailButtonDowned(MonsterCoupleSkillSetWindow sender, ProfileMonsterSkill skill, Rectangle detailButtonRect)
	{
		this._detailButtonWidth = detailButtonRect.width;
		this._detailButtonClickedWindowType = sender.m_type;
		this._abilityWindow = new MonsterAbilityDetailWindow(ProcessMain.getInstance().getPriority(1), new AsPoint(detailButtonRect.x, detailButtonRect.y), new MonsterAbilityDetailWindow.callbackPosition(this._detailWindowSetPositionCallback));
		this._abilityWindow.setSkill(skill);
	}

	/// <summary>
	/// Closes the detail popup when the press ends; the null check makes a release without a popup
	/// do nothing.
	/// </summary>
	private void _skillSetWindowDetailButtonUpped()
	{
		if (this._abilityWindow != null)
		{
			this._abilityWindow.release();
			this._abilityWindow = null;
		}
	}

	/// <summary>
	/// The point is cloned so the caller's point is not changed. Example: for a button at x=500
	/// with width 40, the LEFT side places the popup at 540, to the right of the button; the RIGHT
	/// side, with a popup 200 wide, places it at 300, to the left.
	/// </summary>
	private AsPoint _detailWindowSetPositionCallback(AsPoint point, MovieClip mc)
	{
		AsPoint asPoint = point.clone();
		if (this._detailButtonClickedWindowType == MonsterCoupleSkillSetWindow.Type.LEFT)
		{
			asPoint.x += this._detailButtonWidth;
		}
		else
		{
			asPoint.x -= mc.width;
		}
		return asPoint;
	}

	/// <summary>
	/// Unsubscribes from each side before releasing it, then deletes both buttons, detaches the
	/// window clip from its parent, and drops the input callback.
	/// </summary>
	public override void release()
	{
		base.release();
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow in this._skillSetMap.Values)
		{
			monsterCoupleSkillSetWindow.m_decideButtonClicked -= this._skillSetWindowDecideButtonClicked;
			monsterCoupleSkillSetWindow.m_detailButtonDowned -= this._skillSetWindowDetailButtonDowned;
			monsterCoupleSkillSetWindow.m_detailButtonUpped -= this._skillSetWindowDetailButtonUpped;
			monsterCoupleSkillSetWindow.release();
		}
		this._skillSetMap.Clear();
		this._skillSetMap = null;
		if (this._decideButton != null)
		{
			ButtonManager.getInstance().delButton(this._decideButton, true);
			this._decideButton = null;
		}
		if (this._cancelButton != null)
		{
			ButtonManager.getInstance().delButton(this._cancelButton, true);
			this._cancelButton = null;
		}
		if (this._wndMc != null)
		{
			ZnUtils.removeParent<MovieClip>(this._wndMc);
		}
		this._unRegisterMouseCallback();
	}

	/// <summary>
	/// Resets the selection state on every open. Only the first call runs _setup; later calls
	/// deselect both sides and swap in the new monsters before _openCore starts opening.
	/// </summary>
	public void open(ProfileMonster leftMonster, ProfileMonster rightMonster)
	{
		this._bEnded = false;
		this.m_bSelected = false;
		this._bEnableDecideButton = false;
		this.m_selectedSkillSetMonster = null;
		// The button exists only after an earlier open has finished, so on the first open this
		// step is skipped.
		if (this._decideButton != null)
		{
			this._decideButton.enable(false);
		}
		if (!this._bIsSetuped)
		{
			this._setup(leftMonster, rightMonster);
		}
		else
		{
			this._skillSetMap[MonsterCoupleSkillSetWindow.Type.LEFT].disSelect();
			this._skillSetMap[MonsterCoupleSkillSetWindow.Type.RIGHT].disSelect();
			this._skillSetMap[MonsterCoupleSkillSetWindow.Type.LEFT].setMonster(leftMonster);
			this._skillSetMap[MonsterCoupleSkillSetWindow.Type.RIGHT].setMonster(rightMonster);
		}
		this._openCore();
	}

	/// <summary>
	/// The decide button follows bEnable only once a side has been chosen; before that it stays
	/// disabled.
	/// </summary>
	public void enable(bool bEnable)
	{
		if (this._decideButton != null && this._bEnableDecideButton)
		{
			this._decideButton.enable(bEnable);
		}
		if (this._cancelButton != null)
		{
			this._cancelButton.enable(bEnable);
		}
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow in this._skillSetMap.Values)
		{
			monsterCoupleSkillSetWindow.enable(bEnable);
		}
	}

	/// <summary>
	/// Returns null when nothing was chosen; otherwise it returns the chosen monster's skills
	/// ordered by slot.
	/// </summary>
	public List<ProfileMonsterSkill> getSelectMonsterSkillIgnoreEquip()
	{
		if (!this.m_bSelected)
		{
			return null;
		}
		return this.m_selectedSkillSetMonster.getAllSkillOrderbySlot(true);
	}

	/// <summary>
	/// Returns -1 when no side was chosen.
	/// </summary>
	public int getSelectMonsterUniqueId()
	{
		if (!this.m_bSelected)
		{
			return -1;
		}
		return this.m_selectedSkillSetMonster.m_uniqId;
	}

	/// <summary>
	/// Input is turned off before the window starts opening.
	/// </summary>
	protected override void _procStartOpen()
	{
		this.enable(false);
		base._procStartOpen();
	}

	/// <summary>
	/// Buttons are created once, on the first completed open. Callbacks are then registered and
	/// input turned on, so no click can arrive while the window is still opening.
	/// </summary>
	protected override void _procEndOpen()
	{
		base._procEndOpen();
		if (!this._bIsButtonCreated)
		{
			this._createButton();
		}
		this._registerMouseCallback();
		this.enable(true);
	}

	/// <summary>
	/// Input is disabled and the mouse callback removed before the base close begins, so neither
	/// clicks nor detail presses act during closing.
	/// </summary>
	protected override void _procStartClose()
	{
		this.enable(false);
		this._unRegisterMouseCallback();
		base._procStartClose();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();
		this._bEnded = true;
	}

	/// <summary>
	/// Adds the resource clip to the parent and hides warningMc. The LEFT side is bound to the
	/// female-named children and TraitCount1Mc, the RIGHT side to the male-named children and
	/// TraitCount2Mc. It then subscribes to all three events of each side.
	/// </summary>
	private void _setup(ProfileMonster leftMonster, ProfileMonster rightMonster)
	{
		MovieClip movieClip = ResourceManager.getInstance().createResource("skillSetSelectMc", "main/MonsterCouple.swf");
		this._parent.addChild(movieClip);
		this._baseMc = (movieClip.getChildByName("baseMc") as MovieClip);
		base._setWndMc(movieClip);
		this._baseMc.getChildByTree("warningMc").visible = false;
		MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow = new MonsterCoupleSkillSetWindow(MonsterCoupleSkillSetWindow.Type.LEFT);
		monsterCoupleSkillSetWindow.initialize(this._baseMc.getChildByName("skillFemaleTitleDt") as DisplayObjectContainer, this._baseMc.getChildByName("TraitCount1Mc") as DisplayObjectContainer, this._baseMc.getChildByName("skillFemaleMc") as DisplayObjectContainer, this._baseMc.getChildByName("femaleBtn") as DisplayObjectContainer).setMonster(leftMonster);
		this._skillSetMap[monsterCoupleSkillSetWindow.m_type] = monsterCoupleSkillSetWindow;
		MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow2 = new MonsterCoupleSkillSetWindow(MonsterCoupleSkillSetWindow.Type.RIGHT);
		monsterCoupleSkillSetWindow2.initialize(this._baseMc.getChildByName("skillMaleTitleDt") as DisplayObjectContainer, this._baseMc.getChildByName("TraitCount2Mc") as DisplayObjectContainer, this._baseMc.getChildByName("skillMaleMc") as DisplayObjectContainer, this._baseMc.getChildByName("maleBtn") as DisplayObjectContainer).setMonster(rightMonster);
		this._skillSetMap[monsterCoupleSkillSetWindow2.m_type] = monsterCoupleSkillSetWindow2;
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow3 in this._skillSetMap.Values)
		{
			monsterCoupleSkillSetWindow3.m_decideButtonClicked += this._skillSetWindowDecideButtonClicked;
			monsterCoupleSkillSetWindow3.m_detailButtonDowned += this._skillSetWindowDetailButtonDowned;
			monsterCoupleSkillSetWindow3.m_detailButtonUpped += this._skillSetWindowDetailButtonUpped;
		}
		this._bIsSetuped = true;
	}

	/// <summary>
	/// Text ids 9 and 5 label the decide and cancel buttons. The decide button starts in whatever
	/// state _bEnableDecideButton holds.
	/// </summary>
	private void _createButton()
	{
		this._decideButton = ButtonManager.getInstance().createButton(this._baseMc.getChildByName("decideBtn"), new ZnCallback.ButtonCallback(this._decideButtonClicked), null, null);
		TextControl.setIdText(this._decideButton.movie.getChildByTree("textMc.textDt"), 9, false, true);
		this._decideButton.enable(this._bEnableDecideButton);
		this._cancelButton = ButtonManager.getInstance().createButton(this._baseMc.getChildByName("cancelBtn"), new ZnCallback.ButtonCallback(this._cancelButtonClicked), null, null);
		TextControl.setIdText(this._cancelButton.movie.getChildByTree("textMc.textDt"), 5, false, true);
		foreach (MonsterCoupleSkillSetWindow monsterCoupleSkillSetWindow in this._skillSetMap.Values)
		{
			monsterCoupleSkillSetWindow.createButton();
		}
		this._bIsButtonCreated = true;
	}

	/// <summary>
	/// The flag keeps the window from registering twice with the InputManager; note that the up
	/// handler is passed before the down handler.
	/// </summary>
	private void _registerMouseCallback()
	{
		if (!this._bIsRegisteringInputManager)
		{
			this._bIsRegisteringInputManager = true;
			InputManager.getInstance().addMouseCallback(this, InputManager.HandlerType.WINDOWINSTAYOUT, null, null, new InputManager.InputCallbackFunc(this._mouseUpped), new InputManager.InputCallbackFunc(this._mouseDowned), InputManager.HandlerPriority.NORMAL_PRIORITY);
		}
	}

	private void _unRegisterMouseCallback()
	{
		if (this._bIsRegisteringInputManager)
		{
			InputManager.getInstance().delMouseCallback(this);
			this._bIsRegisteringInputManager = false;
		}
	}
}
