/*
 * Manages the decide and back buttons and a skill-select button set, registering the two plain
 * buttons with ButtonManager and passing every click on through its own events. Enabling works in
 * two layers: _enableMap holds whether each button may be active, set by changeEnableByMode or
 * enable(bool, type), and enable(bool) turns on only the buttons it allows while forcing the rest
 * off. initialize must run before enable, changeEnableByMode or resetSkillSelect, because they use
 * the skill set without a null check. release frees the buttons, the back key and the skill set,
 * and drops outside handlers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using pumpkin.display;

/**
	グリッド型リストボタン管理クラス
*/
public class SkillSynthesizeUIPartsInstructorButtonManager :
	ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
{
	// ======================================================================
	// field
	// ======================================================================
	private bool _bInitialized;								// 初期化済みフラグ
	/// <summary>
	/// Filled by initialize with DECIDE and BACK only; the skill-select set is held separately in
	/// _skillSelectButton, so loops over this map never reach it.
	/// </summary>
	private Dictionary<BUTTON, ButtonBase> _buttonMap = new Dictionary<BUTTON, ButtonBase>();
	/// <summary>
	/// Whether each button may be active; enable(bool) switches a button on only where its entry is
	/// true. The three keys are fixed, so indexing by any BUTTON value finds an entry.
	/// </summary>
	private Dictionary<BUTTON, bool> _enableMap = new Dictionary<BUTTON, bool>() {
		{ BUTTON.DECIDE, false },			// 決定ボタン有効状態
		{ BUTTON.BACK, false },				// バックボタン有効状態
		{ BUTTON.SKILLSELECT, false },		// スキル選択ボタン有効状態
	};
	private SkillSynthesizeUIPartsInstructorSkillButtonSet _skillSelectButton;		// スキル選択ボタン
	private bool _bVisibleAutoSelect;										// 自動選択を表示
	/// <summary>
	/// Each event starts with an empty handler so it can be raised without a null check until
	/// release sets it to null.
	/// </summary>
	public event Action<BUTTON> m_buttonClicked = (BUTTON a) => { return; };
	public event Action<SkillSynthesizeSkillSlot> m_skillSelectButtonClicked = (SkillSynthesizeSkillSlot a) => { return; };
	public event Action<SkillSynthesizeSkillSlot, AsPoint> m_detailButtonDowned = (SkillSynthesizeSkillSlot a, AsPoint b) => { return; };
	public event Action m_detailButtonUpped = () => { return; };
    private AndroidBackKey _backKey;

	// ======================================================================
	// private
	// ======================================================================

	// スキル選択ボタン押下リスナー
	private void _skillSelectButtonClicked(SkillSynthesizeSkillSlot slot){
		m_skillSelectButtonClicked(slot);
	}

	/// <summary>
	/// Click callback shared by both buttons; _createButton stores the enum value as the id, so the
	/// cast recovers which one, e.g. id 101 becomes BACK.
	/// </summary>
	public void _buttonClick(ButtonBase btn, AsPoint point)
	{
		var type = (BUTTON)btn.m_id;
		m_buttonClicked(type);
	}

	// スキル詳細ボタン（左クリック）押下時
	private void _skillDetailButtonDowned(SkillSynthesizeSkillSlot slot, AsPoint point){
        m_detailButtonDowned(slot, point);
	}
    // スキル詳細ボタン（左クリック）押下後離された時
	private void _skillDetailButtonUpped(){
        m_detailButtonUpped();
	}

	//
	// Notify
	//
	// ステータス通知
	public void notify(SkillSynthesizeSelectMonsterStatus status){
		// A status can arrive before initialize has created the skill set, in which case it is not
		// passed on.
		if (_skillSelectButton != null) {
			_skillSelectButton.notify(status);
		}
	}


	//
	// Initialize
	//
	// 初期化
	public void initialize(DisplayObjectContainer container)
	{
		// 再初期化
		foreach (var button in _buttonMap.Values) {
			// Removes buttons from an earlier call so a repeated initialize does not leave stale
			// registrations behind.
			ButtonManager.getInstance().delButton(button, true);
		}
		_buttonMap.Clear();

		// ボタン生成
		_buttonMap[BUTTON.DECIDE] = _createButton(BUTTON.DECIDE, container.getChildByName("decisionBtn") as DisplayObjectContainer, 9);
		// The last argument is a message id for the label, applied by _createButton through
		// TextControl.setIdText.
		_buttonMap[BUTTON.BACK] = _createButton(BUTTON.BACK, container.getChildByTree("backBtn.backBtn") as DisplayObjectContainer, 3);
		
		// ボタン登録
		foreach (var pair in _buttonMap) {
			// The id registered here is the enum value, the same one _createButton sets on the
			// button.
			ButtonManager.getInstance().addButton(pair.Value, (int)pair.Key, false);
		}
        // The back button is also bound to the Android back key; release frees this key before the
        // buttons.
        _backKey = new AndroidBackKey(this, 0);
        _backKey.addBackKeyButton(_buttonMap[ BUTTON.BACK ]);

		// スキル選択ボタン生成
		if (_skillSelectButton == null) {
			_skillSelectButton = new SkillSynthesizeUIPartsInstructorSkillButtonSet(container.getChildByName("skillBtnSetMc") as MovieClip);
			_skillSelectButton.m_buttonClicked += _skillSelectButtonClicked;
			_skillSelectButton.m_detailButtonDowned += _skillDetailButtonDowned;
			_skillSelectButton.m_detailButtonUpped += _skillDetailButtonUpped;
			
		}

		// Every button starts disallowed and disabled until a phase is set through
		// changeEnableByMode.
		_disableAll();
	}
	
	// 終了処理
	public void release()
	{
        if( _backKey != null ) {
            _backKey.release();
            _backKey = null;
        }

		// ボタン削除
		foreach (var button in _buttonMap.Values) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_buttonMap.Clear();

		// スキルボタン削除
		if (_skillSelectButton != null) {
			_skillSelectButton.m_buttonClicked -= _skillSelectButtonClicked;
			_skillSelectButton.m_detailButtonDowned -= _skillDetailButtonDowned;
			_skillSelectButton.m_detailButtonUpped -= _skillDetailButtonUpped;
			_skillSelectButton.release();
			_skillSelectButton = null;
		}
		// Clearing the events drops the references to outside handlers.
		m_buttonClicked = null;
		m_skillSelectButtonClicked = null;
		m_detailButtonDowned = null;
		m_detailButtonUpped = null;
	}

	// 有効状態を切り替え
	public void enable(bool bEnable)
	{
		// The requested state reaches only allowed buttons; in the SUPPORTER phase, for example,
		// enable(true) turns on DECIDE and BACK and keeps skill select off.
		foreach (var pair in _buttonMap) {
			if (_enableMap[pair.Key]) {
				pair.Value.enable(bEnable);
			}
			else {
				pair.Value.enable(false);
			}
		}
		if (_enableMap[BUTTON.SKILLSELECT]) {
			_skillSelectButton.enable(bEnable);
		}
		else {
			_skillSelectButton.enable(false);
		}
	}

	// 特定ボタンの有効状態をフラグで切り替え
	public void enable(bool bEnable, BUTTON type) {
		// Stores the new permission and applies it at once, whatever state enable(bool) last
		// requested.
		if (type != BUTTON.SKILLSELECT) {
			_enableMap[type] = bEnable;
			_buttonMap[type].enable(_enableMap[type]);
		}
		else {
			_enableMap[type] = bEnable;
			_skillSelectButton.enable(bEnable);
		}
	}


	// モードに応じてボタンの有効状態を設定
	public void changeEnableByMode (SkillSynthesizeUISelectInstructor.PHASE mode){
		// SKILL_SLOT and INSTRUCTOR allow skill select and back, SUPPORTER allows decide and back,
		// and any other phase allows nothing.
		switch (mode) {
		case SkillSynthesizeUISelectInstructor.PHASE.SKILL_SLOT:
			_enableMap[BUTTON.DECIDE] = false;
			_enableMap[BUTTON.SKILLSELECT] = true;
			_enableMap[BUTTON.BACK] = true;
			break;
		case SkillSynthesizeUISelectInstructor.PHASE.INSTRUCTOR:
			_enableMap[BUTTON.DECIDE] = false;
			_enableMap[BUTTON.SKILLSELECT] = true;
			_enableMap[BUTTON.BACK] = true;
			break;
		case SkillSynthesizeUISelectInstructor.PHASE.SUPPORTER:
			_enableMap[BUTTON.DECIDE] = true;
			_enableMap[BUTTON.SKILLSELECT] = false;
			_enableMap[BUTTON.BACK] = true;
			break;
		default:
			_enableMap[BUTTON.DECIDE] = false;
			_enableMap[BUTTON.SKILLSELECT] = false;
			_enableMap[BUTTON.BACK] = false;
			break;
		}
		// Applies the new permissions straight away.
		enable(true);
	}


	//
	// Utility
	//
	public void resetSkillSelect(){
		_skillSelectButton.reset();
	}
	// ボタンを生成
	private ButtonBase _createButton(BUTTON type, DisplayObjectContainer target, int messageId) {
		// Clicks go to _buttonClick; the other callback slots are left null.
		var button = new ButtonBase(
				target,
				new ZnCallback.ButtonCallback(_buttonClick),
				null,
				null,
				null);
		button.setId((int)type);
		// The label text field is looked up at textMc.textDt inside the button's movie.
		var textMc = button.movie.getChildByTree("textMc.textDt");
		TextControl.setIdText(textMc, messageId, false);
		return button;
	}

	// 有効状態を無効化
	private void _disableAll(){
		// The keys are copied first so the loop does not depend on writes to the dictionary it
		// reads.
		var allTypes = _enableMap.Keys.ToList();
		allTypes.ForEach((type) => {
			_enableMap[type] = false;
		});
		enable(false);
	}

	// ======================================================================
	// define
	// ======================================================================
	public enum BUTTON {
		/// <summary>
		/// The values are 100, 101 and 102; they serve as the button ids given to ButtonManager and
		/// read back in _buttonClick.
		/// </summary>
		DECIDE = 100,
		BACK,
		SKILLSELECT,
	}
}
