/// <summary>
/// Shows a rotating display of pickup monsters inside a parent movie clip, driven by a phase
/// machine that control() advances once per frame. FIRST_LOADING starts loading the first monster's
/// swf and waits for focus and the finished load; OUT plays the out animation, after which
/// _cbMonsterOut builds the icon for the preloaded index and starts loading the next one; WAIT
/// counts down frames; IN plays the in animation; VIEW holds until the icon's motion-round callback
/// finds every change condition met, which returns to OUT. Monster swfs stay loaded while the list
/// has five or fewer entries, and are otherwise unloaded as each icon is replaced. Tapping the icon
/// opens a shortcut menu that can open a status window.
/// </summary>
public class ExpeditionPickupMonsterView
{
	/// <summary>
	/// Wraps one skill slot clip found by name under the skill panel; if the clip is missing,
	/// m_bExist is false and every child reference stays null.
	/// </summary>
	public class ExpeditionPickupMonsterSkillSlotContainer : HelperSkillSlot.ISkillSlotContainer
	{
		private const string _PREFIX = "skillName";

		private const string _SUFFIX = "Mc";

		public bool m_bExist
		{
			get { return null != m_skillMc; }
		}

		public int m_slot
		{
			get;
			private set;
		}

		public pumpkin.display.MovieClip m_skillMc
		{
			get;
			private set;
		}

		public pumpkin.display.MovieClip m_skillSeatMc
		{
			get;
			private set;
		}

		public pumpkin.text.TextField m_skillTextDt
		{
			get;
			private set;
		}

		public pumpkin.text.TextField m_noSkillTextDt
		{
			get;
			private set;
		}

		public pumpkin.text.TextField m_levelTextField
		{
			get;
			private set;
		}

		/// <summary>
		/// Always builds four containers for slots 1 to 4, even when some slot clips are absent, so
		/// callers must check m_bExist or null fields.
		/// </summary>
		public static System.Collections.Generic.List<HelperSkillSlot.ISkillSlotContainer> createContainers(pumpkin.display.DisplayObjectContainer objectContainer)
		{
			System.Collections.Generic.List<HelperSkillSlot.ISkillSlotContainer> lhsSkillSlotContainer = new System.Collections.Generic.List<HelperSkillSlot.ISkillSlotContainer>(4);
			for (int i = 1; i <= 4; ++i)
			{
				lhsSkillSlotContainer.Add(new ExpeditionPickupMonsterView.ExpeditionPickupMonsterSkillSlotContainer(objectContainer, i));
			}

			return lhsSkillSlotContainer;
		}

		public ExpeditionPickupMonsterSkillSlotContainer(pumpkin.display.DisplayObjectContainer objectContainer, int slot)
		{
			m_slot = slot;

			// For example slot 3 looks up "skillName3Mc".
			m_skillMc = objectContainer.getChildByName(_PREFIX + slot + _SUFFIX) as pumpkin.display.MovieClip;
			if (m_bExist)
			{
				// The seat uses the nullable lookup, so it may be null; every member that uses a
				// child clip checks it for null first.
				m_skillSeatMc = m_skillMc.getChildByNameNullable("skillSeatMc") as pumpkin.display.MovieClip;
				m_skillTextDt = m_skillMc.getChildByTree("textDt") as pumpkin.text.TextField;
				m_levelTextField = m_skillMc.getChildByTree("lvDt") as pumpkin.text.TextField;
				m_noSkillTextDt = m_skillMc.getChildByTree("noTextDt") as pumpkin.text.TextField;
			}
		}

		public void reset()
		{
			changeVisibleSeat(true);
			resetText();
		}

		public void resetText()
		{
			if (null != m_skillTextDt)
			{
				TextControl.setText(m_skillTextDt, string.Empty);
			}

			if (null != m_levelTextField)
			{
				TextControl.setText(m_levelTextField, string.Empty);
			}

			if (null != m_noSkillTextDt)
			{
				TextControl.setText(m_noSkillTextDt, string.Empty);
			}
		}

		/// <summary>
		/// Besides setting visibility, it parks the seat clip on its "skill1" label.
		/// </summary>
		public void changeVisibleSeat(bool bVisible)
		{
			if (null != m_skillSeatMc)
			{
				m_skillSeatMc.visible = bVisible;
				ZnUtils.StopLabel(m_skillSeatMc, "skill1");
			}
		}
	}

	protected const float _PICKUP_MONSTER_FIRST_IN_WAIT_SEC = 0.5f;

	protected const float _PICKUP_MONSTER_INOUT_WAIT_SEC = 0.25f;

	protected const float _PICKUP_MONSTER_OUT_PAGE_MOVE_INTERVAL_SEC = 5.0f;
	/// <summary>
	/// Makes only the first WAIT phase use the longer 0.5 s delay; later rotations use 0.25 s.
	/// </summary>
	private bool _bFirst = true;
	protected pumpkin.display.MovieClip _mcParent;

	protected InStayOutClip _isoParent;

	protected ExpeditionPickupMonsterIcon _pickupMonsIcon;

	protected ExpeditionPickupMonsterStatus _nowDispPickupMons;

	protected System.Collections.Generic.List<ExpeditionPickupMonsterStatus> _aPickupMons;

	/// <summary>
	/// Index -1 means no monster is pending; swfName holds the full resource path including the
	/// "Monster/" prefix.
	/// </summary>
	protected _NextDispPickupMonsterInfo _nextDispPickupMonsterInfo;

	protected int _pickupMonsChangeFrame;

	protected int _countFrame;

	/// <summary>
	/// Frames left before VIEW may change to the next monster; counted down in _controlView and
	/// reset to 5 s by enable(true).
	/// </summary>
	protected int _pageMoveIntervalCountFrame;

	private _PHASE _phase;

	protected bool _bEnable;

	private MonsterShortCutMenu _monsMenu;

	private MonsterStatusWindow _monsStatusWindow;

	private System.Action<bool> _cbMonsStatusWnd;

	private bool _bFocus;

	/// <summary>
	/// Swf paths loaded in cache mode; they are unloaded only in release().
	/// </summary>
	private System.Collections.Generic.List<string> _aCacheMonsSwfName;

	private bool _bTutorial;

	public bool m_bTutorial
	{
		get { return _bTutorial; }
		set { _bTutorial = value; }
	}

	/// <summary>
	/// With five or fewer monsters every loaded swf is kept for reuse; with more, each monster's
	/// swf is unloaded when its icon is replaced.
	/// </summary>
	private bool m_bUseCache
	{
		get { return _aPickupMons.Count <= 5; }
	}

	private enum _PHASE
	{
		NONE = 0,
		FIRST_LOADING,
		OUT,
		WAIT,
		IN,
		VIEW,
		EXIT
	}

	protected struct _NextDispPickupMonsterInfo
	{
		public int index;

		public string swfName;

		public _NextDispPickupMonsterInfo(int i, string fName)
		{
			index = i;
			swfName = fName;
		}
	}

	/// <summary>
	/// The parent must be a MovieClip for the in/out clip. An empty list goes straight to VIEW, so
	/// nothing is loaded or shown. Because _phase starts at NONE, the first _setPhase always runs
	/// its entry action.
	/// </summary>
	public ExpeditionPickupMonsterView(pumpkin.display.DisplayObjectContainer parent, System.Collections.Generic.List<ExpeditionPickupMonsterStatus> aPickupMons, System.Action<bool> cbMonsStatusWnd)
	{
		_mcParent = parent as pumpkin.display.MovieClip;
		_isoParent = new InStayOutClip(_mcParent, false);
		_nowDispPickupMons = null;
		_nextDispPickupMonsterInfo = new _NextDispPickupMonsterInfo(-1, string.Empty);
		_aPickupMons = aPickupMons;

		_bEnable = true;

		_monsMenu = new MonsterShortCutMenu();
		_cbMonsStatusWnd = cbMonsStatusWnd;

		_aCacheMonsSwfName = new System.Collections.Generic.List<string>();
		_pageMoveIntervalCountFrame = ASutil.CalcSecondToFrame(_PICKUP_MONSTER_OUT_PAGE_MOVE_INTERVAL_SEC);
		_setPhase(0 < _aPickupMons.Count ? _PHASE.FIRST_LOADING : _PHASE.VIEW);
	}

	/// <summary>
	/// Setting EXIT last makes pending out and in animation callbacks return without acting. In
	/// non-cache mode the pending next swf is unloaded here too, since nothing else tracks it.
	/// </summary>
	public virtual void release()
	{
		_monsIconRelease();
		_aCacheMonsSwfName.ForEach(delegate(string a) { ResourceManager.getInstance().unload(a); });
		_aCacheMonsSwfName.Clear();
		if (false == m_bUseCache && false == string.IsNullOrEmpty(_nextDispPickupMonsterInfo.swfName))
		{
			ResourceManager.getInstance().unload(_nextDispPickupMonsterInfo.swfName);
		}

		if (null != _monsMenu)
		{
			_monsMenu.release();
		}

		_monsMenu = null;
		if (null != _monsStatusWindow)
		{
			_monsStatusWindow.release();
		}

		_monsStatusWindow = null;
		if (null != _isoParent)
		{
			_isoParent.release();
		}

		_isoParent = null;
		_mcParent = null;

		_cbMonsStatusWnd = null;

		_setPhase(_PHASE.EXIT);
	}

	public void focus()
	{
		_bFocus = true;

		if (null != _pickupMonsIcon)
		{
			_pickupMonsIcon.focus();
		}
	}

	public void unfocus()
	{
		_bFocus = false;

		if (null != _pickupMonsIcon)
		{
			_pickupMonsIcon.unfocus();
		}
	}

	/// <summary>
	/// Runs the entry action only when the phase actually changes, so setting the same phase again
	/// is a no-op; EXIT and NONE have no entry action.
	/// </summary>
	private void _setPhase(_PHASE phase)
	{
		if (_phase == phase)
		{
			return;
		}

		_phase = phase;
		switch (_phase)
		{
		case _PHASE.FIRST_LOADING:
			_phaseFirstLoading();
			break;
		case _PHASE.OUT:
			_phaseOut();
			break;
		case _PHASE.WAIT:
			_phaseWait();
			break;
		case _PHASE.IN:
			_phaseIn();
			break;
		case _PHASE.VIEW:
			_phaseView();
			break;
		}
	}

	/// <summary>
	/// Advances the current phase first, then ticks the icon, menu and status window, skipping any
	/// that are null.
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
		case _PHASE.FIRST_LOADING:
			_controlFirstLoading();
			break;
		case _PHASE.OUT:
			_controlOut();
			break;
		case _PHASE.WAIT:
			_controlWait();
			break;
		case _PHASE.IN:
			_controlIn();
			break;
		case _PHASE.VIEW:
			_controlView();
			break;
		}

		if (null != _pickupMonsIcon)
		{
			_pickupMonsIcon.control();
		}

		if (null != _monsMenu)
		{
			_monsMenu.control();
		}

		if (null != _monsStatusWindow)
		{
			_monsStatusWindow.control();
		}
	}

	private void _phaseFirstLoading()
	{
		_loadFirstPickupMonster();
	}

	/// <summary>
	/// Stays here until the view has focus and the first swf has finished loading, so an unfocused
	/// view never starts its animation.
	/// </summary>
	private void _controlFirstLoading()
	{
		if (false == _bFocus)
		{
			return;
		}

		if (true == ResourceManager.getInstance().isLoaded(_nextDispPickupMonsterInfo.swfName))
		{
			_setPhase(_PHASE.OUT);
		}
	}

	/// <summary>
	/// If the parent clip has already reached its end state, the callback runs at once instead of
	/// waiting for an out animation.
	/// </summary>
	private void _phaseOut()
	{
		if (false == _isoParent.m_bEnd)
		{
			_isoParent.startOut(_cbMonsterOut);
		}
		else
		{
			_cbMonsterOut(null);
		}
	}

	private void _controlOut()
	{

	}

	/// <summary>
	/// Builds the icon for the preloaded index, then immediately starts loading the following
	/// monster so it can be ready by the next rotation. With index -1 the current icon is kept and
	/// the phase still moves on to WAIT.
	/// </summary>
	protected void _cbMonsterOut(InStayOutClip a)
	{
		if (_phase == _PHASE.EXIT)
		{
			return;
		}

		if (-1 != _nextDispPickupMonsterInfo.index && _nextDispPickupMonsterInfo.index < _aPickupMons.Count)
		{
			_createMonster(_aPickupMons[_nextDispPickupMonsterInfo.index]);

			_nextMonsterSetup();
		}

		_setPhase(_PHASE.WAIT);
	}

	/// <summary>
	/// Converts the wait in seconds to a frame count with ASutil.CalcSecondToFrame.
	/// </summary>
	private void _phaseWait()
	{
		_countFrame = ASutil.CalcSecondToFrame(_PICKUP_MONSTER_INOUT_WAIT_SEC);
		if (true == _bFirst)
		{
			_bFirst = false;
			_countFrame = ASutil.CalcSecondToFrame(_PICKUP_MONSTER_FIRST_IN_WAIT_SEC);
		}
	}

	private void _controlWait()
	{
		if (0 < _countFrame)
		{
			// Subtracts the frames elapsed since the last call, so the count may go below zero;
			// the switch to IN happens on the next call after that.
			_countFrame -= (int)ASutil.GetProgressFrame();
		}
		else
		{
			_setPhase(_PHASE.IN);
		}
	}

	private void _phaseIn()
	{
		_isoParent.startIn(delegate(InStayOutClip a)
		{
			if (_phase == _PHASE.EXIT)
			{
				return;
			}

			_setPhase(_PHASE.VIEW);
		});
	}

	private void _controlIn()
	{

	}

	private void _phaseView()
	{

	}

	/// <summary>
	/// VIEW only counts down the suppression timer; the change to the next monster is triggered
	/// from _cbMonsterIconMotionRound.
	/// </summary>
	private void _controlView()
	{
		if (0 < _pageMoveIntervalCountFrame)
		{
			_pageMoveIntervalCountFrame -= (int)ASutil.GetProgressFrame();
		}
	}

	/// <summary>
	/// In non-cache mode the current species swf is unloaded here, so this must run before
	/// _nowDispPickupMons is cleared.
	/// </summary>
	protected void _monsIconRelease()
	{
		if (null != _pickupMonsIcon)
		{
			_pickupMonsIcon.release();
		}

		_pickupMonsIcon = null;
		if (false == m_bUseCache && null != _nowDispPickupMons)
		{
			ResourceManager.getInstance().unload("Monster/" + _nowDispPickupMons.m_status.m_profSpecies.m_swfName);
		}

		_nowDispPickupMons = null;
	}

	/// <summary>
	/// Releases the previous icon, sizes the new one to the mask width (206 when the mask is
	/// absent), centres it in the "monsters" clip, then fills the name, rank and skill slots.
	/// </summary>
	protected void _createMonster(ExpeditionPickupMonsterStatus monsStatus)
	{
		_monsIconRelease();

		const float DEFAULT_MONSTER_SIZE = 206;
		pumpkin.display.MovieClip monsterMask = _mcParent.getChildByTree("monsters.monstersMask") as pumpkin.display.MovieClip;
		float monsterSize = null != monsterMask ? monsterMask.width : DEFAULT_MONSTER_SIZE;
		MonsterIcon tempMonsIcon = new MonsterIcon(monsStatus.m_status.m_speciesId, false);
		tempMonsIcon.m_iconSize = monsterSize;
		tempMonsIcon.m_bIcon = true;
		tempMonsIcon.m_bIconCenter = true;
		tempMonsIcon.setMotion("stay", false, false);
		tempMonsIcon.setParent(_getMonsterParent());
		tempMonsIcon.m_posX = 0.0f;
		tempMonsIcon.m_posY = 0.0f;
		_pickupMonsIcon = new ExpeditionPickupMonsterIcon(tempMonsIcon, _cbMonsterIconMotionRound);
		if (true == _bFocus)
		{
			_pickupMonsIcon.focus();
		}

		_nowDispPickupMons = monsStatus;

		ProfileMonsterSpecies temp = monsStatus.m_status.m_profSpecies;
		TextControl.setText(_mcParent.getChildByTree("monsterNameMc.textDt"), temp.m_name);
		ZnUtils.StopLabel(_mcParent.getChildByTree("rankMc"), MonsterCommon.A_LABEL_RANK[temp.m_rank]);

		pumpkin.display.MovieClip skillMc = _mcParent.getChildByTree("monsSkillMc") as pumpkin.display.MovieClip;
		TextControl.setText(((pumpkin.display.DisplayObject)skillMc.getChildByTree("titleMc.textDt")) as pumpkin.text.TextField, MessageManager.getInstance().getMessage(88));

		System.Collections.Generic.List<HelperSkillSlot.ISkillSlotContainer> aSkillContainer = ExpeditionPickupMonsterSkillSlotContainer.createContainers(skillMc);
		HelperSkillSlot.reset(aSkillContainer);

		HelperSkillSlot.setupSkill(aSkillContainer, monsStatus.m_status);
		HelperSkillSlot.changeTextColorOnlyNothingSkill(aSkillContainer, monsStatus.m_status);

		// Writes the level text for default skills: for each slot up to the rank's slot count, a
		// present id other than -1 puts message 217 plus the level into that slot's lvDt. For
		// example, default skill 0 at level 3 gives slot 1 the text with " 3", because %2d pads to
		// two characters.
		int defaultSlotCount = MonsterCommon.getNumSkillSlotByRank(temp.m_rank);
		int numDefaultSkill = 0;
		int slotNum = 1;
		while (numDefaultSkill < defaultSlotCount)
		{
			if (temp.m_aDefaultSkillIds.Count > numDefaultSkill)
			{
				int skillId = AScomp.toInt(temp.m_aDefaultSkillIds[numDefaultSkill]);
				if (skillId != -1)
				{
					int skillLv = AScomp.toInt(temp.m_aDefaultSkillLvs[numDefaultSkill]);

					pumpkin.display.MovieClip skill = skillMc.getChildByName("skillName" + slotNum + "Mc") as pumpkin.display.MovieClip;
					TextControl.setText(skill.getChildByTree("lvDt"), MessageManager.getInstance().getMessage(217) + Printf.printf("%2d", skillLv));
				}
			}

			++numDefaultSkill;
			++slotNum;
		}
	}

	/// <summary>
	/// With a single monster nothing more is loaded and the index is cleared, so later OUT
	/// callbacks keep the same icon.
	/// </summary>
	protected void _nextMonsterSetup()
	{
		if (_isNeedChangePickupMonster())
		{
			_loadNextPickupMonster();
		}
		else
		{
			_nextDispPickupMonsterInfo.index = -1;
			_nextDispPickupMonsterInfo.swfName = string.Empty;
		}
	}

	protected void _loadFirstPickupMonster()
	{
		_nextDispPickupMonsterInfo.index = -1;
		_loadNextPickupMonster();
	}

	/// <summary>
	/// Advances the index with wraparound: -1 becomes 0, and with three monsters index 2 becomes 0.
	/// In cache mode each swf path is loaded only once.
	/// </summary>
	protected void _loadNextPickupMonster()
	{
		int curIndex = _nextDispPickupMonsterInfo.index;
		curIndex = (curIndex + 1 < _aPickupMons.Count) ? curIndex + 1 : 0;
		_nextDispPickupMonsterInfo.swfName = "Monster/" + _aPickupMons[curIndex].m_status.m_profSpecies.m_swfName;
		_nextDispPickupMonsterInfo.index = curIndex;

		if (true == m_bUseCache)
		{
			if (false == _aCacheMonsSwfName.Exists(delegate(string a) { return a == _nextDispPickupMonsterInfo.swfName; }))
			{
				ResourceManager.getInstance().load(_nextDispPickupMonsterInfo.swfName, null, null, false);
				_aCacheMonsSwfName.Add(_nextDispPickupMonsterInfo.swfName);
			}
		}
		else
		{
			ResourceManager.getInstance().load(_nextDispPickupMonsterInfo.swfName, null, null, false);
		}
	}

	protected bool _isNeedChangePickupMonster()
	{
		return _aPickupMons.Count >= 2;
	}

	/// <summary>
	/// A change is allowed only in VIEW with at least two monsters, while enabled, with no open
	/// status window, after the suppression timer has run out, with the next swf loaded, with the
	/// menu idle, and while focused.
	/// </summary>
	protected bool _isPossibleChangePickupMonster()
	{
		return _phase == _PHASE.VIEW && _isNeedChangePickupMonster() &&
				_bEnable && (null == _monsStatusWindow || _monsStatusWindow.m_bClosed) &&
				!_isPageMovedSuppress() &&
				ResourceManager.getInstance().isLoaded(_nextDispPickupMonsterInfo.swfName) &&
				(null == _monsMenu || _monsMenu.m_bWait) &&
				_bFocus;
	}

	protected bool _isPageMovedSuppress()
	{
		return 0 < _pageMoveIntervalCountFrame;
	}

	/// <summary>
	/// Re-enabling restarts the 5 s suppression so the monster does not change right away.
	/// </summary>
	public void enable(bool b)
	{
		_bEnable = b;
		if (true == _bEnable)
		{
			_pageMoveIntervalCountFrame = ASutil.CalcSecondToFrame(_PICKUP_MONSTER_OUT_PAGE_MOVE_INTERVAL_SEC);
		}
	}

	public bool mouseDown(pumpkin.events.CEvent cevent)
	{
		return _cbMouseDown(cevent);
	}

	/// <summary>
	/// Ignores input outside VIEW, while disabled, without an icon, or during the tutorial; a hit
	/// on the icon's clip opens the menu and consumes the event.
	/// </summary>
	private bool _cbMouseDown(pumpkin.events.CEvent cevent)
	{
		if (_phase != _PHASE.VIEW || false == _bEnable || null == _pickupMonsIcon || true == _bTutorial)
		{
			return false;
		}

		AsPoint pt = InputManager.getInstance().getPoint();
		pumpkin.display.MovieClip mc = _pickupMonsIcon.m_monsIcon.getMc();
		if (AScomp.hitTestPoint(mc, pt.x, pt.y))
		{
			_monsMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterMenu, true, 1);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only selection 2 is handled: it opens the status window for the current monster, creating
	/// the window once with a close listener, and reports true to the owner's callback.
	/// </summary>
	protected void _cbMonsterMenu(int select)
	{
	switch (select)
	{
	case 2:
			if (null != _pickupMonsIcon)
			{
				if (null == _monsStatusWindow)
				{
					_monsStatusWindow = new MonsterStatusWindow(ProcessMain.getInstance().getPriority(1), false);
					_monsStatusWindow.m_bHideGender = true;
					_monsStatusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _cbCloseMonsterStatusWindow);
				}

				_monsStatusWindow.open(_nowDispPickupMons.m_status, false, false, false, false, null, false, false, true, false, true);
				if (null != _cbMonsStatusWnd)
				{
					_cbMonsStatusWnd(true);
				}
			}

			break;
	}
	}

	/// <summary>
	/// Clearing the window reference lets _isPossibleChangePickupMonster allow rotation again.
	/// </summary>
	private void _cbCloseMonsterStatusWindow(pumpkin.events.CEvent cevent)
	{
		if (null != _cbMonsStatusWnd)
		{
			_cbMonsStatusWnd(false);
		}

		if (null != _monsStatusWindow)
		{
			_monsStatusWindow.release();
		}

		_monsStatusWindow = null;
	}

	/// <summary>
	/// Called by the icon each time its motion loops; this is the only path from VIEW back to OUT.
	/// </summary>
	private void _cbMonsterIconMotionRound()
	{
		if (_isPossibleChangePickupMonster())
		{
			_setPhase(_PHASE.OUT);
		}
	}

	private pumpkin.display.DisplayObjectContainer _getMonsterParent()
	{
		return _mcParent.getChildByName("monsters") as pumpkin.display.DisplayObjectContainer;
	}
}
