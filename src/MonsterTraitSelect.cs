/*
 * Lets the player choose which traits a monster keeps, from a base list and an added list, into a
 * limited set of chosen slots. The constructor builds a working copy of the monster with its
 * traits cleared, splits the traits into locked ones and choosable ones, and registers mouse
 * callbacks before building the screen. Choosable traits get buttons whose indexes line up across
 * _aButton, _aList and _aCheck. Clicking one calls _selectTrait, which fills a slot, rebuilds the
 * copy's trait list and reapplies the enabling rules; removal and reset undo this the same way.
 * Pressing a detail button shows a detail window until release, and the cancel button or the
 * monster menu opens a status window on the working copy.
 */
using System.Linq;
using UnityEngine;

public class MonsterTraitSelect : MonsterSelectBase {
    /// <summary>
    /// Number of slots in the baseMc.plusMc panel that _settingTrait fills; any further added
    /// traits get no slot.
    /// </summary>
    private const int INHERIT_MAX = 2;
    /// <summary>
    /// Slot count of the base panel and of the chosen-trait panel; chosen slots from _selectMax up
    /// to this count are hidden.
    /// </summary>
    private const int SELECT_MAX = (4);
    /// <summary>
    /// Locked trait type: such traits never get a choice button and are left out of every
    /// updateTrait call.
    /// </summary>
    private const int TRAIT_TYPE_FIX = 1;
    private const int TRAIT_TYPE_BASE = 2;
	/// <summary>
	/// First choice button for each trait id, keyed by id; it is read only by _selectOnFirst and
	/// set to null once that auto-selection runs.
	/// </summary>
	private System.Collections.Generic.SortedList<int, ButtonBase> _aTraitButtonForFirst = new System.Collections.Generic.SortedList<int, ButtonBase>();
	/// <summary>
	/// Index from which _cbReset clears _aSelect; _getSelectedListMax adds it to the number of
	/// choosable traits.
	/// </summary>
	private int _noSelect;
	private bool _bNoneSelect;
	/// <summary>
	/// Parallel to _aButton and _aList: true while that choice button's trait is counted as
	/// selected.
	/// </summary>
	private System.Collections.ArrayList _aCheck;
	private System.Collections.ArrayList _aFixTrait;
	private System.Collections.ArrayList _aDetailBtn;
	/// <summary>
	/// One detail button per chosen slot, null while the slot is empty; _initialize sizes it to
	/// _selectMax entries.
	/// </summary>
	private System.Collections.ArrayList _aSelectDetailBtn;
	private MonsterAbilityDetailWindow _abilityWindow;
	private MonsterIconProf _monsterIcon;
	private MonsterShortCutMenu _monsterMenu;
	private TraitSelectMonsProf _monster;	
	/// <summary>
	/// Added in _cbMouseDown to the x of a chosen slot's detail button, so the detail window for a
	/// chosen trait opens to the left of it.
	/// </summary>
	private const float _SELECT_DETAIL_POS_X = -800;
	private MonsterStatusWindow _statusWindow;
	/// <summary>
	/// aTrait and aNewTrait hold trait ids. The monster's locked traits are taken from
	/// monster.m_aTrait and never from these lists.
	/// </summary>
	public MonsterTraitSelect(pumpkin.display.DisplayObjectContainer parent, System.Collections.ArrayList aTrait, System.Collections.ArrayList aNewTrait, bool bNewFixTrait, MonsterIconProf monsterIcon, ProfileMonster monster, ZnCallback.DefaultCallback cbWarning) : base() {
		_monsterIcon = monsterIcon;
		_monster = new TraitSelectMonsProf();
		_monster.copy(monster);
		_monster.m_profLvup = monster.m_profLvup;
		// The copy starts with no traits; _selectTrait, _cbRemoveClick and _cbReset rebuild them
		// from the current selection.
		_monster.updateTrait(new System.Collections.ArrayList());
		_aCheck = new System.Collections.ArrayList();
		_aDetailBtn = new System.Collections.ArrayList();
		_aSelectDetailBtn = new System.Collections.ArrayList();
		_monsterMenu = new MonsterShortCutMenu();
		int monMax = (_monster.m_traitSlotNum - 1);
		_aFixTrait = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait trait in monster.m_aTrait) {
			if(trait.m_type == TRAIT_TYPE_FIX) {
				_aFixTrait.Add(new ProfileMonsterTrait(trait.m_id, TRAIT_TYPE_FIX));
		    }
	    }
		System.Collections.ArrayList aListTrait = new System.Collections.ArrayList();
		System.Collections.ArrayList aListNewTrait = new System.Collections.ArrayList();
    	// Locked traits are listed only when the monster reports trait release; each one then also
    	// adds a slot to monMax. Otherwise their ids are still filtered out of both lists below,
    	// so they do not appear at all.
    	if((_aFixTrait.Count > 0) && (monster.isTraitRelease()))
    	{
    		if(bNewFixTrait)
    		{
    			aListNewTrait.AddRange(_aFixTrait);
    		}
    		else
    		{
    			aListTrait.AddRange(_aFixTrait);
    		}
			monMax += _aFixTrait.Count;
    	}
		// An id matching a locked trait is skipped, so a locked trait is never listed a second
		// time as a base-type trait.
		foreach(int id in aTrait) {
			bool bAdd = true;
			foreach(ProfileMonsterTrait fix in _aFixTrait) {
			    if(fix.m_id == id) {
			        bAdd = false;
			    }
			}
			if(bAdd) {
				aListTrait.Add(new ProfileMonsterTrait(id, TRAIT_TYPE_BASE));
			}
		}
		foreach(int id in aNewTrait) {
			bool bAdd = true;
			foreach(ProfileMonsterTrait fix in _aFixTrait) {
			    if(fix.m_id == id) {
			        bAdd = false;
			    }
			}
			if(bAdd) {
				aListNewTrait.Add(new ProfileMonsterTrait(id, TRAIT_TYPE_BASE));
			}
		}
	    // Mouse down opens the detail window and mouse up closes it, so a detail window stays up
	    // only while the button is held.
	    InputManager.getInstance().addMouseCallback(this, (int)InputCtrl.INPUT_EVENT_CLICK, null, null, new InputManager.InputCallbackFunc(_cbMouseUp), new InputManager.InputCallbackFunc(_cbMouseDown), 0);
		pumpkin.display.MovieClip mc = ResourceManager.getInstance().createResource("traitSelectMc", MonsterCoupleProcess.getRegistFileNameArray()[0] as string);
		construct(parent, mc, aListTrait, aListNewTrait, monMax, cbWarning);
		TextControl.setIdText(mc.getChildByTree("baseMc.cancelBtn.textMc.textDt"), 93);
		_backkey.clearButton();
	}
	/// <summary>
	/// True when no choosable trait produced a button, in which case the decide, cancel and reset
	/// buttons are hidden.
	/// </summary>
	public bool m_bNoneSelect {
		get {
			return _bNoneSelect;
		}
	}
	public override void release() {
		base.release();
		if(_monsterMenu != null) {
			_monsterMenu.release();
		}
		_monsterMenu = null;
		InputManager.getInstance().delMouseCallback(this);
		_aFixTrait = null;
		_aDetailBtn = null;
		_aSelectDetailBtn = null;
	}
	/// <summary>
	/// _cbReset ignores both of its arguments, so null is passed here.
	/// </summary>
	public void restart() {
		_bSelect = false;
		_cbReset(null, null);
		_step(2);
	}
    public override void control() {
	    base.control();
	    if(_statusWindow != null) {
			_statusWindow.control();
		}
	    if(_monsterMenu != null) {
			_monsterMenu.control();
		}
	}
	/// <summary>
	/// num is zero-based: 0 gives the child named "skill1Mc".
	/// </summary>
	private pumpkin.display.MovieClip _getTraicMc(pumpkin.display.DisplayObject mc, int num) {
		return mc.getChildByName("skill" + (num +1) + "Mc") as pumpkin.display.MovieClip;
	}
	protected override void _initialize(System.Collections.ArrayList aTrait, System.Collections.ArrayList aNewTrait) {
		TextControl.setIdText(_mc.getChildByTree("baseMc.baseTitleDt"), 1555);
		TextControl.setIdText(_mc.getChildByTree("baseMc.plusTitleDt"), 1556);
		TextControl.setIdText(_mc.getChildByTree("baseMc.skillMaleTitleDt"), 1557);
		TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text1Mc.textDt"), 1551);
		TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text2Mc.textDt"), 1552);
		int index = 0;
		// Each chosen slot starts as a placeholder with its detail button hidden; this loop sizes
		// _aSelectDetailBtn to _selectMax.
		for(; index < _selectMax; ++index) {
			pumpkin.display.MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), index);			
			TextControl.setText(traitMc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true);
			(traitMc.getChildByName("DetailsBtnMc") as pumpkin.display.MovieClip).visible = false;
			_aSelectDetailBtn.Add(null);
		}
		_settingTrait(_mc.getChildByTree("baseMc.baseMc"), aTrait, SELECT_MAX);
		_settingTrait(_mc.getChildByTree("baseMc.plusMc"), aNewTrait, INHERIT_MAX);
		
		// Taken after _settingTrait has selected the locked traits, so those entries sit below
		// _noSelect and survive _cbReset.
		_noSelect = _aSelect.Count;
		for(; index < SELECT_MAX; ++index) {
			pumpkin.display.MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), index);
			traitMc.visible = false;
		}
		// With nothing to choose, the screen counts as already decided.
		if(_aButton.Count == 0) {
			_decideBtn.visible(false);
			_cancelBtn.visible(false);
			_resetBtn.visible(false);
			_bSelect = true;
			_bNoneSelect = true;
		}
		_checkSelectButton();
		_selectOnFirst(aTrait, aNewTrait);
	}
	
	/// <summary>
	/// Pre-selects every choosable trait when all of them fit. Choosable and locked traits are each
	/// counted once per distinct id across both lists. If the distinct choosable count is at most
	/// _selectMax minus the distinct locked count, each one is selected, and only the first button
	/// recorded for that id is marked. Example: _selectMax 4 with 2 locked ids leaves room for 2,
	/// so 2 choosable ids are all picked while 3 leave the selection to the player.
	/// </summary>
	private void _selectOnFirst(System.Collections.ArrayList aTraitX, System.Collections.ArrayList aTraitY)
	{
		var aCommonTraitX = aTraitX.OfType<ProfileMonsterTrait>().ToList();
		var aCommonTraitY = aTraitY.OfType<ProfileMonsterTrait>().ToList();
		var aCommonTraitAll = aCommonTraitX.Concat(aCommonTraitY).ToList();
		var aSelectableDistinct = aCommonTraitAll.Where(p => _monster.canRemoveTrait(p.m_id) && p.m_type != MonsterTraitSelect.TRAIT_TYPE_FIX).GroupBy(p => p.m_id).Select(p => p.First()).ToList();
		var otherCount = aCommonTraitAll.Where(p => !_monster.canRemoveTrait(p.m_id) || p.m_type == MonsterTraitSelect.TRAIT_TYPE_FIX).GroupBy(p => p.m_id).Count();
		if(aSelectableDistinct.Count <= _selectMax - otherCount){
			aSelectableDistinct.ForEach(_selectTrait);
			var buttons = _aTraitButtonForFirst.Where(p => aSelectableDistinct.Any(q => q.m_id == p.Key)).Select(p => p.Value).ToList();
			buttons.ForEach(p => (p.movie.getChildByName("checkIcon")).visible = true);
			buttons.ForEach(p => {var i = _aButton.IndexOf(p); _aCheck[i] = true;});
			_aTraitButtonForFirst.Clear();
			_aTraitButtonForFirst = null;
		}
	}
	
	/// <summary>
	/// Fills up to num slots of one panel; a trait past num gets no slot, and a slot with no trait
	/// is hidden. A choosable trait appends one entry each to _aButton, _aList and _aCheck, keeping
	/// their indexes aligned. A locked or non-removable trait is selected straight away and shown
	/// as disabled. Every listed trait gets a detail button.
	/// </summary>
	private void _settingTrait(pumpkin.display.DisplayObject mc, System.Collections.ArrayList aTrait, int num) {
		for(int index = 0; index < num; ++index) {
			bool bVisible = false;
			pumpkin.display.MovieClip traitMc = _getTraicMc(mc, index);
		    if(index < aTrait.Count) {
				ProfileMonsterTrait trait = aTrait[index] as ProfileMonsterTrait;
                bVisible = true;
                _setTrait(traitMc, trait);
            	if(_monster.canRemoveTrait(trait.m_id) && trait.m_type != TRAIT_TYPE_FIX) {
					ButtonBase button = new ButtonBase(traitMc, _cbTraitClick);
					_aButton.Add(button);
					
					// The first panel filled wins, so for an id present in both lists the base
					// panel's button is the one _selectOnFirst marks.
					if(!_aTraitButtonForFirst.ContainsKey(trait.m_id)){
						_aTraitButtonForFirst.Add(trait.m_id, button);
					}
					
					_aList.Add(trait);
					_aCheck.Add(false);
					ButtonManager.getInstance().addButton(button, 0, false);
				}
				else {
					++_noSelect;
					_selectTrait(trait);
					ZnUtils.StopLabel(traitMc, "disable");
				}
				((traitMc.getChildByName("checkIcon") as pumpkin.display.MovieClip)).visible = false;
				
				ButtonBase btnDetail = new ButtonBase(traitMc.getChildByName("DetailsBtnMc"));
				btnDetail.setId(trait.m_id);
				_aDetailBtn.Add(btnDetail);
	        }
			traitMc.visible = bVisible;
		}
	}
	/// <summary>
	/// With no trait parameter for the id, the slot's text is left unchanged.
	/// </summary>
	private void _setTrait(pumpkin.display.MovieClip traitMc, ProfileMonsterTrait trait) {
		TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
		if(param != null) {
			traitMc.visible = true;
	        TextControl.setText(traitMc.getChildByTree("textMc.textDt"), param.m_name, false, true);
		}
	}
	/// <summary>
	/// Clears only the selections at and above _noSelect, so locked traits chosen during setup
	/// stay. Each cleared slot's detail button reference is dropped, and every remove button is
	/// unregistered. All choice buttons are re-enabled before _checkSelectButton applies the count
	/// limit again.
	/// </summary>
	protected override void _cbReset(ButtonBase button, AsPoint pt) {
		int i = _noSelect;
		for(; i < _aSelect.Count; ++i) {
			// _resetSelectMc takes a one-based slot number.
			_resetSelectMc(i + 1);
			_aSelect[i] = null;
			if(i < _aSelectDetailBtn.Count) {
				_aSelectDetailBtn[i] = null;
			}
		}
		foreach(ButtonBase btn in _aButton) {
			btn.enable(true);
			((btn.movie.getChildByName("checkIcon")) as pumpkin.display.MovieClip).visible = false;
		}
		for(i = 0; i < _aCheck.Count; ++i) {
			_aCheck[i] = false;
		}
		if(_noSelect == 0) {
		   AScomp.splice(_aSelect, 0, -1, null);
		}
		for(i = 0; i < _aSelectButton.Count; ++i) {
			ButtonBase traitBtn = _aSelectButton[i] as ButtonBase;
			if(traitBtn != null) {
				ButtonManager.getInstance().delButton(traitBtn, true);
			}
			_aSelectButton[i] = null;
		}
		_checkSelectButton();
		// The copied monster goes back to the kept locked traits, matching the cleared selection.
		System.Collections.ArrayList aTrait = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait t in _aSelect) {
			if(t != null && t.m_type != TRAIT_TYPE_FIX) {
				aTrait.Add(t.m_id);
			}
		}
		_monster.updateTrait(aTrait);
	}
	/// <summary>
	/// num is one-based; it is converted to the zero-based slot index.
	/// </summary>
	protected override void  _resetSelectMc(int num) {
		pumpkin.display.MovieClip mc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), num - 1);
		ZnUtils.StopLabel(mc, "offMouse");
		TextControl.setText(mc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true);
		(mc.getChildByName("DetailsBtnMc") as pumpkin.display.MovieClip).visible = false;
	}
	/// <summary>
	/// The button's index in _aButton selects the matching entries in _aList and _aCheck.
	/// </summary>
	private void _cbTraitClick(ButtonBase button, AsPoint pt) {
		int index = _aButton.IndexOf(button);
		((button.movie.getChildByName("checkIcon")) as pumpkin.display.MovieClip).visible = true;		
		_aCheck[index] = true;
		ProfileMonsterTrait trait = _aList[index] as ProfileMonsterTrait;
		_selectTrait(trait);
		((button.movie.getChildByName("checkIcon")) as pumpkin.display.MovieClip).visible = true;
	}
	/// <summary>
	/// Does nothing when the id is already selected and its trait parameter is missing or does not
	/// allow duplicates. Otherwise it fills the slot returned by _addSelect and replaces the copy's
	/// traits with every non-locked selected id.
	/// </summary>
	private void _selectTrait(ProfileMonsterTrait trait) {
		foreach(ProfileMonsterTrait select in _aSelect) {
			if(select != null && select.m_id == trait.m_id) {
				TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
				bool bDetail = (param != null) && param.m_bDuplication;
				if(!bDetail){
					return;
				}
			}
		}
		int num = _addSelect(trait);
		System.Collections.ArrayList aTrait = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait t in _aSelect) {
			if(t != null && t.m_type != TRAIT_TYPE_FIX) {
				aTrait.Add(t.m_id);
			}
		}
		_monster.updateTrait(aTrait);
		pumpkin.display.MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), num);
		_setTrait(traitMc, trait);
		// Runs against the copy after its trait list was replaced above. Removable traits get a
		// remove button; any other trait is shown disabled and cannot be cleared by removal.
		if(_monster.canRemoveTrait(trait.m_id) && trait.m_type != TRAIT_TYPE_FIX) {
			ButtonBase button = new ButtonBase(traitMc, _cbRemoveClick);
			_aSelectButton[num] = button;
			ButtonManager.getInstance().addButton(button, 0, false);
		}
		else {
			_aSelectButton[num] = null;
			ZnUtils.StopLabel(traitMc, "disable");
		}
		_disableSelectButton();
		ButtonBase btnDetail = new ButtonBase(traitMc.getChildByName("DetailsBtnMc"));
		btnDetail.setId(trait.m_id);
		btnDetail.visible(true);
		_aSelectDetailBtn[num] = btnDetail;
		return;
	}
	
	/// <summary>
	/// Example: with _selectMax 3 and three non-null selections, every choice button is disabled;
	/// with two, all are enabled again before _disableSelectButton narrows them.
	/// </summary>
	private void _checkSelectButton() {
		int num = 0;
		foreach (ProfileMonsterTrait trait in _aSelect) {
			if (trait != null) {
				++num;
			}
		}
		foreach (ButtonBase btn in _aButton) {
			btn.enable(num < _selectMax);
		}
	}
	
	/// <summary>
	/// This only ever disables. A button stays enabled only if the count allows it, it is
	/// unchecked, and its id is either unselected or allows duplicates.
	/// </summary>
	protected override void _disableSelectButton() {
		_checkSelectButton();
		for(int index = 0; index < _aList.Count; ++index) {
			ButtonBase button = _aButton[index] as ButtonBase;
			if((bool)_aCheck[index]) {
				button.enable(false);
			}
			else {
				ProfileMonsterTrait trait = _aList[index] as ProfileMonsterTrait;
				foreach(ProfileMonsterTrait select in _aSelect) {
					if(select != null && trait.m_id == select.m_id) {
						TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
						bool bDetail = (param != null) && param.m_bDuplication;
						if(!bDetail){
							button.enable(false);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// After the base removal, empty slots lose their detail buttons, and each choice button's
	/// checked state is rebuilt from what is still selected.
	/// </summary>
	protected override void _cbRemoveClick(ButtonBase button, AsPoint pt) {
		base._cbRemoveClick(button, pt);
		
		for(int i = 0; i < _aSelect.Count; ++i) {
			if(_aSelect[i] == null) {
				ButtonBase btn = _aSelectDetailBtn[i] as ButtonBase;
				if(btn != null) {
					ButtonManager.getInstance().delButton(btn, true);
					btn.release();
				}
				_aSelectDetailBtn[i] = null;
			}
		}
		// Matching runs against a clone so that a duplicable selection can be used up. Example: id
		// 7 allows duplicates, is selected once, and has two buttons. The first button matches and
		// nulls the clone's entry, so the second stays enabled. Without duplicates, both buttons
		// match the same entry and both are disabled.
		System.Collections.ArrayList aSelectTmp = _aSelect.Clone() as System.Collections.ArrayList;
		for(int index = 0; index < _aList.Count; ++index) {
			ProfileMonsterTrait trait = _aList[index] as ProfileMonsterTrait;
			bool bEnable = true;
			for(int i = 0; i < aSelectTmp.Count; ++i) {
				ProfileMonsterTrait select = aSelectTmp[i] as ProfileMonsterTrait;
				if(select != null && trait.m_id == select.m_id) {
					TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
					bool bDetail = (param != null) && param.m_bDuplication;
					if(bDetail){
						aSelectTmp[i] = null;
					}
					bEnable = false;
					break;
				}
			}
			ButtonBase btn = _aButton[index] as ButtonBase;
			btn.enable(bEnable);
			((btn.movie.getChildByName("checkIcon")) as pumpkin.display.MovieClip).visible = !bEnable;
			_aCheck[index] = !bEnable;
		}
		_disableSelectButton();
		
		System.Collections.ArrayList aTrait = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait t in _aSelect) {
			if(t != null && t.m_type != TRAIT_TYPE_FIX) {
				aTrait.Add(t.m_id);
			}
		}
		_monster.updateTrait(aTrait);
	}
	/// <summary>
	/// Ignored while the status window is open. A hit on the monster icon opens the shortcut menu
	/// and takes the event.
	/// </summary>
	private bool _cbMouseDown(pumpkin.events.CEvent cevent) {
		AsPoint point = InputManager.getInstance().getPoint();
		int id = -1;
		AsPoint numPos = new AsPoint();
		if(_statusWindow == null) {
		  	if(_monsterIcon != null) {
				pumpkin.display.MovieClip monsterMc = _monsterIcon.getMc();
				if(AScomp.hitTestPoint(monsterMc, point.x, point.y)) {
					_monsterMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterMenu, true, 1);
					return true;
				}
			}
			// There is no break, so when bounds overlap the last detail button hit decides the id
			// and position. Listed traits open the window at the button's right edge.
			foreach(ButtonBase btnDetail in _aDetailBtn) {
				pumpkin.display.MovieClip detailMc = btnDetail.getMc();
				pumpkin.geom.Rectangle dRect = detailMc.getBounds(detailMc.stage);
				if(dRect.contains(point.x, point.y)) {
					Vector2 p = detailMc.parent.localToGlobal(new Vector2(detailMc.x, detailMc.y));
					id = btnDetail.m_id;
					numPos = new AsPoint((Vector2)p);
					numPos.x += detailMc.width;
				}
			}
			foreach(ButtonBase btnDetail in _aSelectDetailBtn) {
				if(btnDetail == null) {
					continue;
				}
				pumpkin.display.MovieClip detailMc = btnDetail.getMc();
				pumpkin.geom.Rectangle dRect = detailMc.getBounds(detailMc.stage);
				if(dRect.contains(point.x, point.y)) {
					Vector2 p = detailMc.parent.localToGlobal(new Vector2(detailMc.x, detailMc.y));
					id = btnDetail.m_id;
					numPos = new AsPoint((Vector2)p);
					numPos.x += _SELECT_DETAIL_POS_X;
				}
			}
			// The window shows the trait as locked when its id matches one of the monster's locked
			// traits; returning true takes the event.
			if(id != -1 && _abilityWindow == null) {
				bool bFix = false;
				foreach(ProfileMonsterTrait fix in _aFixTrait) {
				    if(fix.m_id == id) {
				        bFix = true;
				    }
				}
				if(_abilityWindow != null) {
					_abilityWindow.release();
				}
				_abilityWindow = new MonsterAbilityDetailWindow(ProcessMain.getInstance().getPriority(1), numPos, _cbTraitSetPosition);
				_abilityWindow.setTrait(new ProfileMonsterTrait(id, (bFix)?TRAIT_TYPE_FIX:TRAIT_TYPE_BASE));
		       	return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Centres the window vertically on the point and keeps it inside 0 to 576. Example: y 550 and
	/// height 100 give 500, which overflows to 600, so y becomes 476; y 40 and height 200 give -60,
	/// which becomes 0.
	/// </summary>
	private AsPoint _cbTraitSetPosition(AsPoint pos, pumpkin.display.MovieClip mc) {
		AsPoint point = pos.clone();
		float mcHeight = mc.height;
		point.y -= (mcHeight/2);
		if(point.y < 0) {
			point.y = 0;
		}
		if((point.y + mc.height) > 576) {
			point.y = 576 - mc.height;
		}
		return point; 
	}
	/// <summary>
	/// Takes the event only when a detail window was open.
	/// </summary>
	private bool _cbMouseUp(pumpkin.events.CEvent cevent) {
		if(_abilityWindow != null) {
			_abilityWindow.release();
			_abilityWindow = null;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns a new list holding every non-null selection, locked traits included.
	/// </summary>
	public System.Collections.ArrayList getSelectTrait() {
		System.Collections.ArrayList aTrait = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait trait in _aSelect) {
			if(trait != null) {
				aTrait.Add(trait);
		    }
	    }
		return aTrait;
	}
	/// <summary>
	/// The button state is pushed here and popped in _cbStatusExit; the two must stay paired.
	/// </summary>
	protected void _openStatusWindow()	{
		ButtonManager.getInstance().push();
		_statusWindow = new MonsterStatusWindow(_mc.parent,true);
		_statusWindow.open(_monster, false, true, false, false, null, false, false, true, false, true);
		_statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _cbStatusExit);
	}
	protected override void _cbCancel(ButtonBase button, AsPoint pt) {
		_openStatusWindow();
	}
	private void _cbStatusExit(pumpkin.events.CEvent cevent) {
		ButtonManager.getInstance().pop();
		_statusWindow.release();
		_statusWindow = null;
	}
	/// <summary>
	/// Menu choice 2 opens the status window. Choice 1 and any other value do nothing.
	/// </summary>
	protected void _cbMonsterMenu(int select) {
		switch(select) {
		case 1:		
		break;
		case 2:
		_openStatusWindow();
		break;
		}
	}
	protected override int _getSelectedNum() {
		return getSelectTrait().Count;
	}
	/// <summary>
	/// Counts each distinct id once, but a duplicable id once per listed occurrence. Example:
	/// _aList ids 5, 5, 9 gives 3 plus _noSelect if 5 allows duplicates, or 2 plus _noSelect if it
	/// does not.
	/// </summary>
	protected override int _getSelectedListMax() {
		System.Collections.ArrayList aId = new System.Collections.ArrayList();
		foreach(ProfileMonsterTrait trait in _aList) {
			TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
			bool bDetail = (param != null) && param.m_bDuplication;
			if(bDetail || aId.IndexOf(trait.m_id) == -1) {
				aId.Add(trait.m_id);
			}
		}
		return (aId.Count + _noSelect);
	}
	/// <summary>
	/// Locks the screen once the selection is decided.
	/// </summary>
	protected override void _decideNext() {
		_bSelect = true;
		_enableButton(false);
		_step(5);
	}
}
/// <summary>
/// Working copy whose traits this screen replaces by id list, recomputing trait offsets after each
/// update.
/// </summary>
public class TraitSelectMonsProf : ProfileMonster {
	public TraitSelectMonsProf() : base() {}
	public void updateTrait(System.Collections.ArrayList aTrait) {
		_updateTrait(aTrait);
		updateTraitOffset(true);
	}
}
