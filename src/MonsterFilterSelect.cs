/*
 * Runs a filter window where the player picks up to two resist filters and up to two skill
 * filters, driven by a phase machine. The constructor builds the window, registers its four
 * buttons on a new ButtonManager layer and starts the in animation. The owner then calls control
 * each frame until m_bEnd is true, reads m_bSelect and the two filter arrays, and calls release.
 * The resist and skill buttons open a MonsterFilterTypeSelect that edits _aResistFilter or
 * _aSkillFilter in place. When that picker ends, the chosen names go into the condition texts and
 * the window returns to the base phase.
 */
using System.Collections;

using pumpkin.display;

public class MonsterFilterSelect {
	private const int _PHASE_NONE = 0;
	private const int _PHASE_IN   = 1;
	private const int _PHASE_BASE = 2;
	private const int _PHASE_RESIST = 3;
	private const int _PHASE_SKILL  = 4;
	private const int _PHASE_OUT    = 5;
	private const int _PHASE_EXIT   = 6;

	/// <summary>
	/// Skill filter ids. Those below 100 are named through MonsterCommon.getDispResistName by
	/// getFilterName's default branch, and 100 to 106 map to fixed message ids. None may be -1,
	/// which marks an empty slot.
	/// </summary>
	public const int FILTER_MERA = 0;
	public const int FILTER_HYADO = 3;
	public const int FILTER_IO = 1;
	public const int FILTER_BAGI = 2;
	public const int FILTER_DEIN = 4;
	public const int FILTER_GIRA = 6;
	public const int FILTER_DORUMA = 5;
	public const int FILTER_ZAKI = 18;

	public const int FILTER_AILMENT = 100;
	public const int FILTER_DEBUFF = 101;
	public const int FILTER_SEAL = 102;
	public const int FILTER_HEAL = 103;
	public const int FILTER_RECOVERY = 104;
	public const int FILTER_RESURRECT = 105;
	public const int FILTER_BUFF = 106;

	private int _phase;
	private	MovieClip _baseMc;
	private ButtonBase _decideBtn;
	private ButtonBase _cancelBtn;
	private ButtonBase _resistBtn;
	private ButtonBase _skillBtn;
	/// <summary>
	/// The order here is the order of buttons in the skill picker: element i is shown on clip
	/// Btn(i+1).
	/// </summary>
	private ArrayList _aFilterList = new ArrayList(new int[] {FILTER_MERA,FILTER_HYADO,FILTER_IO,FILTER_BAGI,FILTER_DEIN,FILTER_GIRA,FILTER_DORUMA,FILTER_ZAKI,
		FILTER_AILMENT, FILTER_DEBUFF, FILTER_SEAL, FILTER_HEAL,FILTER_RECOVERY, FILTER_RESURRECT,FILTER_BUFF});

	private bool _bEnable;
	/// <summary>
	/// Each of the two filter arrays has two slots, and -1 means empty. The same arrays are handed
	/// to MonsterFilterTypeSelect, which writes selections into them directly.
	/// </summary>
	private int[] _aResistFilter;
	private int[] _aSkillFilter;
	/// <summary>
	/// True when any of the four slots is filled. It gates the decide button, and cancel forces it
	/// to false.
	/// </summary>
	private bool _bSelect;
	private MonsterFilterTypeSelect _filter;
	protected AndroidBackKey _backKey;

	public MonsterFilterSelect(DisplayObjectContainer parent) {
		_baseMc = ResourceManager.getInstance().createResource("filteringWinMc", "UserInterface/UI_SystemMenu.swf");
		parent.addChild(_baseMc);
		MovieClip windowMc = _baseMc.getChildByName("WindowMc") as MovieClip;
		_decideBtn = new ButtonBase(windowMc.getChildByTree("decideBtnSetMc.decideBtn"), _cbDecide);
		_cancelBtn = new ButtonBase(windowMc.getChildByName("backBtn"), _cbCancel);
		_resistBtn = new ButtonBase(windowMc.getChildByName("Btn2"), _cbResist);
		_skillBtn = new ButtonBase(windowMc.getChildByName("Btn1"), _cbSkill);
		(_resistBtn.getMc().getChildByName("checkIconMc") as MovieClip).visible = false;
		(_skillBtn.getMc().getChildByName("checkIconMc") as MovieClip).visible = false;

		TextControl.setIdText(windowMc.getChildByTree("SortContentsTextMc.TextDt"), 2147, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("decideBtnSetMc.decideBtn.textMc.textDt"), 2150, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("backBtn.textMc.textDt"), 3, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("Btn1.textMc.textDt"), 2149, false, true);		
		TextControl.setIdText(windowMc.getChildByTree("Btn2.textMc.textDt"), 2148, false, true);		
		// Condition texts start as the same dash placeholder that getFilterName returns for -1.
		// conditionText1Mc shows the skill slots and conditionText2Mc the resist slots.
		TextControl.setText(windowMc.getChildByTree("conditionText1Mc.text1Dt"), "－－－－－－－－－－－－", false, true, null, false);
		TextControl.setText(windowMc.getChildByTree("conditionText1Mc.text2Dt"), "－－－－－－－－－－－－", false, true,null, false);
		TextControl.setText(windowMc.getChildByTree("conditionText2Mc.text1Dt"), "－－－－－－－－－－－－", false, true, null, false);
		TextControl.setText(windowMc.getChildByTree("conditionText2Mc.text2Dt"), "－－－－－－－－－－－－", false, true, null, false);

		// Buttons are added to a freshly pushed ButtonManager layer, which release pops, so each
		// construction must be matched by one release.
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton(_decideBtn);
		ButtonManager.getInstance().addButton(_cancelBtn);
		ButtonManager.getInstance().addButton(_resistBtn);
		ButtonManager.getInstance().addButton(_skillBtn);

		// The Android back key is routed to the cancel button.
		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelBtn);

		_aResistFilter = new int[2];
		_aResistFilter[0] = -1;
		_aResistFilter[1] = -1;
		_aSkillFilter = new int[2];
		_aSkillFilter[0] = -1;
		_aSkillFilter[1] = -1;
		_bSelect = false;

		// All buttons stay disabled until the in animation reaches its stay label.
		_enableButton(false);
		_step(_PHASE_IN);
	}

	/// <summary>
	/// Returns the live array rather than a copy, so the picker's edits are visible to the caller.
	/// </summary>
	public int[] m_aResustFileter{
		get{return _aResistFilter;}
	}

	public int[] m_aSkillFilter{
		get{return _aSkillFilter;}
	}

	public bool m_bSelect {
		get { return _bSelect; }
	}

	public bool m_bEnd {
		get { return (_phase == _PHASE_EXIT); }
	}

	/// <summary>
	/// Releases an open picker first, because it pushed its own ButtonManager layer above this one.
	/// Then it pops this window's layer, drops the back-key hook and detaches the clip.
	/// </summary>
	public void release() {
		if (_filter != null) {
			_filter.release();
		}
		_filter = null;
		ButtonManager.getInstance().pop();
		InputManager.getInstance().delBackKeyCallback(this);
		if (_backKey != null) {_backKey.release();}
		_backKey = null;
		if (_baseMc.parent != null) {		
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}

	/// <summary>
	/// Runs a phase's one-time setup only when the phase actually changes. A request for the
	/// current phase does nothing, so a repeated callback won't restart an animation or open a
	/// second picker.
	/// </summary>
	private void _step(int phase) {
		if (_phase != phase) {
			_phase = phase;
			switch (_phase) {
				case _PHASE_IN:		_stepIn();		break;
				case _PHASE_BASE:	_stepBase();	break;
				case _PHASE_RESIST:  _stepResist(); break;
				case _PHASE_SKILL:   _stepSkill(); break;
				case _PHASE_OUT:	_stepOut();		break;
				case _PHASE_EXIT:	break;
			}
		}
	}
	
	/// <summary>
	/// Per-frame update. The base and exit phases do no per-frame work, because in base the window
	/// just waits for button callbacks.
	/// </summary>
	public void control() {
		switch (_phase) {
			case _PHASE_IN:		_controlIn();	break;
			case _PHASE_BASE:	_controlBase();	break;
			case _PHASE_RESIST: _controlResist(); break;
			case _PHASE_SKILL: _controlSkill(); break;
			case _PHASE_OUT:	_controlOut();	break;
			case _PHASE_EXIT:	break;
		}
	}

	private void _stepIn() {
		ZnUtils.playLabel(_baseMc, "in");
		ZnUtils.playLabel(_baseMc.getChildByTree("WindowMc.decideBtnSetMc") , "end" );
	}

	private void _controlIn() {
		// Moves on when the animation reaches the stay label, not after a fixed time.
		if (_baseMc.currentLabel == "stay") {
			_step(_PHASE_BASE);
		}
	}

	private void _stepBase() {
		// The decide button is enabled only if _bSelect is already true (see _enableButton).
		_enableButton(true);
	}

	private void _controlBase() {

	}

	private void _stepResist() {
		_enableButton(false);
		// Copies MonsterCommon.A_RESIST_ID into an int array because the picker takes int[]. The
		// cast expects each entry to be a boxed int.
		int[] resistValue = new int[MonsterCommon.A_RESIST_ID.Count];
		for(int i = 0; i < MonsterCommon.A_RESIST_ID.Count; i++){
			resistValue[i] = (int)MonsterCommon.A_RESIST_ID[i];		
		}
		// The picker is added to this window's parent, so it appears as a sibling on top. Passing
		// _aResistFilter lets it edit the slots in place.
		_filter = new MonsterFilterTypeSelect(_baseMc.parent, MonsterFilterTypeSelect.FILTER_TYPE.RESIST, resistValue, 2151, _aResistFilter);
	}

	private void _controlResist() {
		// Once the picker ends, it is released before returning to base, so its ButtonManager
		// layer is popped before this window's buttons are re-enabled.
		_filter.control();
		if (_filter.m_bEnd) {
			_filter.release();
			_filter = null;
			MovieClip windowMc = _baseMc.getChildByName("WindowMc") as MovieClip;
			TextControl.setText(windowMc.getChildByTree("conditionText2Mc.text1Dt"), getFilterName(_aResistFilter[0]), false, true, null, false);
			TextControl.setText(windowMc.getChildByTree("conditionText2Mc.text2Dt"), getFilterName(_aResistFilter[1]), false, true, null, false);
			// Recomputed from all four slots. For example, resist {-1,-1} and skill {5,-1} give
			// true, so decide becomes clickable on the return to base.
			_bSelect = (_aResistFilter[0] != -1) || (_aResistFilter[1] != -1) || (_aSkillFilter[0] != -1) || (_aSkillFilter[1] != -1);
			_step(_PHASE_BASE);
		}
	}

	private void _stepSkill() {
		_enableButton(false);
		// Same copy as for resists, but from _aFilterList, whose 15 entries fill skill buttons
		// Btn1 to Btn15.
		int[] resistValue = new int[_aFilterList.Count];
		for(int i = 0; i < _aFilterList.Count; i++){
			resistValue[i] = (int)_aFilterList[i];		
		}
		_filter = new MonsterFilterTypeSelect(_baseMc.parent, MonsterFilterTypeSelect.FILTER_TYPE.SKILL, resistValue, 2152, _aSkillFilter);
	}

	private void _controlSkill() {
		_filter.control();
		if (_filter.m_bEnd) {
			_filter.release();
			_filter = null;
			MovieClip windowMc = _baseMc.getChildByName("WindowMc") as MovieClip;
			TextControl.setText(windowMc.getChildByTree("conditionText1Mc.text1Dt"), getFilterName(_aSkillFilter[0]), false, true, null, false);
			TextControl.setText(windowMc.getChildByTree("conditionText1Mc.text2Dt"), getFilterName(_aSkillFilter[1]), false, true, null, false);
			_bSelect = (_aResistFilter[0] != -1) || (_aResistFilter[1] != -1) || (_aSkillFilter[0] != -1) || (_aSkillFilter[1] != -1);
			_step(_PHASE_BASE);
		}
	}

	private void _stepOut() {
		// Buttons are disabled during the out animation, so no callback can change phase mid-exit.
		_enableButton(false);
		ZnUtils.playLabel(_baseMc, "out");
	}
	
	private void _controlOut() {
		// The window exits only once the out animation reaches its end label. From then on m_bEnd
		// is true.
		if (_baseMc.currentLabel == "end") {
			_step(_PHASE_EXIT);
		}
	}

	/// <summary>
	/// Decide needs both the requested state and at least one selected slot. The other three
	/// buttons follow bEnable alone.
	/// </summary>
	private void _enableButton(bool bEnable) {
		_decideBtn.enable(bEnable && _bSelect);
		_cancelBtn.enable(bEnable);
		_resistBtn.enable(bEnable);
		_skillBtn.enable(bEnable);
	}

	private void _cbDecide(ButtonBase button, AsPoint pt) {
		_step(_PHASE_OUT);
	}

	/// <summary>
	/// Cancel clears only the flag, so the slot arrays keep whatever was picked. The owner tells a
	/// cancel from a decide by m_bSelect.
	/// </summary>
	private void _cbCancel(ButtonBase button, AsPoint pt) {
		_bSelect = false;
		_step(_PHASE_OUT);
	}

	private void _cbSkill(ButtonBase button, AsPoint pt) {
		_step(_PHASE_SKILL);
	}

	private void _cbResist(ButtonBase button, AsPoint pt) {
		_step(_PHASE_RESIST);
	}

	/// <summary>
	/// Maps a filter id to display text. -1 gives the dash placeholder, 100 to 106 give fixed
	/// messages, and any other id goes through MonsterCommon.getDispResistName, which names both
	/// resist ids and the skill ids below 100. For example, FILTER_SEAL (102) returns message 361.
	/// </summary>
	public static string getFilterName(int id) {
		switch (id) {
		case -1:
			return "－－－－－－－－－－－－"; 
		case FILTER_AILMENT:
			return MessageManager.getInstance().getMessage(359);
		case FILTER_DEBUFF:
			return MessageManager.getInstance().getMessage(360);
		case FILTER_SEAL:
			return MessageManager.getInstance().getMessage(361);
		case FILTER_HEAL:
			return MessageManager.getInstance().getMessage(355);
		case FILTER_RECOVERY:
			return MessageManager.getInstance().getMessage(356);
		case FILTER_RESURRECT:
			return MessageManager.getInstance().getMessage(357);

		case FILTER_BUFF:
			return MessageManager.getInstance().getMessage(358);
		default:
			return MonsterCommon.getDispResistName(id);
		}
	}
}
