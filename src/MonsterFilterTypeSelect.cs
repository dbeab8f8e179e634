/*
 * Shows a picker of resist or skill filter buttons and lets the player mark at most two, writing
 * the choice into a two-slot int array owned by the caller. The constructor labels one button per
 * entry of aFilter, hides the remaining clips, saves the incoming slots for cancel and starts the
 * in animation. The caller runs control each frame until m_bEnd is true, then calls release. On
 * exit an empty first slot takes the second slot's value, so a single selection always ends up in
 * slot 0.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
public class MonsterFilterTypeSelect {
	public enum FILTER_TYPE{
		RESIST,
		SKILL,
	}

	private const int _PHASE_NONE = 0;
	private const int _PHASE_IN   = 1;
	private const int _PHASE_BASE = 2;
	private const int _PHASE_OUT  = 5;
	private const int _PHASE_EXIT = 6;
	/// <summary>
	/// The number of Btn clips the code expects in each layout. Clips past aFilter.Length, up to
	/// this count, are hidden.
	/// </summary>
	private const int _FILTER_MAX_RESIT = 30;
	private const int _FILTER_MAX_SKILL = 16;

	private int _phase;
	private	MovieClip _baseMc;
	private ButtonBase _decideBtn;
	private ButtonBase _cancelBtn;
	private ArrayList _aButton;
	private bool _bEnable;
	/// <summary>
	/// _aFilter is parallel to _aButton, with button i showing id _aFilter[i]. _aSelect is the
	/// caller's array, edited in place.
	/// </summary>
	private int[]   _aFilter;
	private int[]   _aSelect;
	private int[]   _aSelectBack;

	protected AndroidBackKey _backKey;

	public MonsterFilterTypeSelect(DisplayObjectContainer parent, FILTER_TYPE type, int[] aFilter,  int titleId, int[] aSelect) {
		string wineMc = (type == FILTER_TYPE.RESIST) ?"filteringResistWinMc" : "filteringSkillWinMc";

		_baseMc = ResourceManager.getInstance().createResource(wineMc, "UserInterface/UI_SystemMenu.swf");
		parent.addChild(_baseMc);
		MovieClip windowMc = _baseMc.getChildByName("WindowMc") as MovieClip;
		_decideBtn = new ButtonBase(windowMc.getChildByTree("decideBtn"), _cbDecide);
		_cancelBtn = new ButtonBase(windowMc.getChildByName("backBtn"), _cbCancel);

		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton(_decideBtn);
		ButtonManager.getInstance().addButton(_cancelBtn);

		// Clip names are 1-based. For example, a 15-entry skill list fills Btn1 to Btn15, and the
		// second loop hides Btn16.
		int count = 1;
		int maxFilter =  (type == FILTER_TYPE.RESIST) ?_FILTER_MAX_RESIT : _FILTER_MAX_SKILL;
		_aButton = new ArrayList();
		for (int i = 0; i < aFilter.Length; i++) {
			MovieClip mc =  windowMc.getChildByName("Btn"+count)as MovieClip;
			ButtonBase filteringButton = new ButtonBase(mc, _cbFilter);
			ButtonManager.getInstance().addButton(filteringButton);
			_aButton.Add(filteringButton);
			// Resist ids are named directly by MonsterCommon, while skill ids go through
			// MonsterFilterSelect.getFilterName so the 100-and-up ids get their messages.
			string strFilter = (type == FILTER_TYPE.RESIST) ? MonsterCommon.getDispResistName(aFilter[i]) : MonsterFilterSelect.getFilterName(aFilter[i]);
			TextControl.setText(mc.getChildByTree("textMc.textDt"), strFilter, false, true, null, false);		
			count ++;
		}
		for (; count <= maxFilter; count++) {
			MovieClip mc = windowMc.getChildByName("Btn" + count) as MovieClip;
			mc.visible = false;
		}

		TextControl.setIdText(windowMc.getChildByTree("titleMc.textDt"), titleId, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("decideBtn.textMc.textDt"), 2155, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("backBtn.textMc.textDt"), 3, false, true);	

		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelBtn);

		_aSelect = aSelect;
		_aFilter = aFilter;
		// The values are copied rather than the reference kept, so cancel can restore the slots as
		// they were on entry.
		_aSelectBack    = new int[2];
		_aSelectBack[0] = _aSelect[0];
		_aSelectBack[1] = _aSelect[1];

		_enableButton(false);
		_step(_PHASE_IN);

	}

	public bool m_bEnd {
		get {
			return (_phase == _PHASE_EXIT);
		}
	}

	public void release() {
		ButtonManager.getInstance().pop();
		InputManager.getInstance().delBackKeyCallback(this);
		if (_backKey != null) {_backKey.release();}
		_backKey = null;
		if (_baseMc.parent != null) {		
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}

	private void _step(int phase) {
		if (_phase != phase) {
			_phase = phase;
			switch (_phase) {
				case _PHASE_IN:		_stepIn();		break;
				case _PHASE_BASE:	_stepBase();	break;
				case _PHASE_OUT:	_stepOut();		break;
				case _PHASE_EXIT:	break;
			}
		}
	}
	
	public void control() {
		switch (_phase) {
			case _PHASE_IN:		_controlIn();	break;
			case _PHASE_BASE:	_controlBase();	break;
			case _PHASE_OUT:	_controlOut();	break;
			case _PHASE_EXIT:	break;
		}
	}

	private void _stepIn() {
		ZnUtils.playLabel(_baseMc, "in");
	}

	private void _controlIn() {
		if (_baseMc.currentLabel == "stay") {
			_step(_PHASE_BASE);
		}
	}

	private void _stepBase() {
		_enableButton(true);
	}

	private void _controlBase() {

	}

	private void _stepOut() {
		_enableButton(false);
		ZnUtils.playLabel(_baseMc, "out");
	}
	
	private void _controlOut() {
		if (_baseMc.currentLabel == "end") {
			// Moves a lone second selection into slot 0. For example, {-1,4} becomes {4,-1}, and
			// {-1,-1} stays as it is.
			if(_aSelect[0]==-1){
				_aSelect[0] = _aSelect[1];
				_aSelect[1] = -1;
			}
			_step(_PHASE_EXIT);
		}
	}

	/// <summary>
	/// Each check icon is shown when its button's id matches either slot. When enabling,
	/// ButtonFunction then applies the two-pick limit over the plain enable.
	/// </summary>
	private void _enableButton(bool bEnable) {
		_decideBtn.enable(bEnable);
		_cancelBtn.enable(bEnable);
		int index = 1; 
		foreach (ButtonBase button in _aButton) {
			button.enable(bEnable);
			MovieClip checkMc = (button.getMc().getChildByName("checkIconMc") as MovieClip);
			checkMc.visible = (_aSelect[0] == _aFilter[index - 1])||(_aSelect[1] == _aFilter[index - 1]);
			index++;
		}
		if (bEnable) {ButtonFunction();}
	}

	private void ButtonFunction(){
		// With both slots filled, disables every button whose id is in neither slot, leaving only
		// the two picked buttons clickable so they can be deselected. For example, slots {3,6}
		// leave just those two enabled. Otherwise all filter buttons are enabled.
		if((_aSelect[0] != -1) && (_aSelect[1] != -1)){
			for (int i = 0; i < _aButton.Count; i++) {
				if((_aSelect[0] != _aFilter[i]) && (_aSelect[1] != _aFilter[i])){
					(_aButton[i] as ButtonBase).enable(false);
				}
				
			}
		}else{
			for (int i = 0; i < _aButton.Count; i++) {
				(_aButton[i] as ButtonBase).enable(true);
			}
		}
	}

	private void _cbDecide(ButtonBase button, AsPoint pt) {
		_step(_PHASE_OUT);
	}

	private void _cbCancel(ButtonBase button, AsPoint pt) {
		// Restores the slots saved at construction, undoing every toggle made in this picker.
		_aSelect[0] = _aSelectBack[0];
		_aSelect[1] = _aSelectBack[1];
		_step(_PHASE_OUT);
	}

	/// <summary>
	/// Toggles the clicked id. A selected id clears its slot, and an unselected one goes into the
	/// first empty slot, slot 0 before slot 1. For example, {3,-1} clicking 6 gives {3,6}, then
	/// clicking 3 gives {-1,6}.
	/// </summary>
	private void _cbFilter(ButtonBase button, AsPoint pt) {
		int index = _aButton.IndexOf(button);
		MovieClip checkMc = (button.getMc().getChildByName("checkIconMc") as MovieClip);
		if (_aSelect[0] == _aFilter[index]) {
			checkMc.visible = false;
			_aSelect[0] = -1;
		} else if(_aSelect[1] == _aFilter[index]){
			checkMc.visible = false;
			_aSelect[1] = -1;
		}else if(_aSelect[0] == -1){
			checkMc.visible = true;
			_aSelect[0] = _aFilter[index];
		}else if(_aSelect[1] == -1){
			checkMc.visible = true;
			_aSelect[1] = _aFilter[index];
		}
		ButtonFunction();
	}
}
