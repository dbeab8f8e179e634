/*
 * Runs a step-by-step selection screen: the user picks a skill slot, then one target monster, then
 * supporter monsters, and the result is raised through m_decided. _step records the PHASE, resets
 * the buttons for it and runs that phase's setup; the PLAY_TO_* phases play a label animation
 * whose callback calls _step again. All parts read one temporary selection manager, whose
 * m_updateSelectStatus event pushes each change to the list, buttons, icon, skill text and meter.
 * The notify overloads store data and may arrive before open, which builds the UI on first use and
 * then seeds the selection. Resolver warnings pause the flow in a dialog whose answer resumes or
 * repeats a phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.data;
using Fx = pumpkin.display.Fx;
using DisplayObject = pumpkin.display.DisplayObject;
using DisplayObjectContainer = pumpkin.display.DisplayObjectContainer;
using DisplayObjectUtil = pumpkin.display.DisplayObjectUtil;
using Event = pumpkin.events.Event;
using EventDispatcher = pumpkin.events.EventDispatcher;
using MovieClip = pumpkin.display.MovieClip;
using Point = pumpkin.geom.Point;
using TextField = pumpkin.text.TextField;

/// <summary>
/// スキル継承UI 継承先選択
///		元のUI        : UI_CommonMonsList
///		シンボル      : MonsListSkillSynthesizeSkillSetMc
///		利用元画面    : sample_skill
/// </summary>
public sealed class SkillSynthesizeUISelectInstructor :
		WindowInStayOut,
		ISkillSynthesizeObservable<SkillSynthesizeData>,
		ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>,
		ISkillSynthesizeObservable<SkillSynthesizeEditData>,
		ISkillSynthesizeObservable<SkillSynthesizeBuff>,
		ISkillSynthesizeObservable<SkillSynthesizeSortSetting>,
		ISkillSynthesizeUI
{
	/// <summary>シンボル名</summary>
	private const string _SYMBOL_NAME = "MonsListSkillSynthesizeSkillSetMc";
	
	/// <summary>処理フェーズ</summary>
	public enum PHASE
	{
		/// <summary>
		/// NONE is the field default, so _phase holds it until the first _step; PLAY_TO_INSTRUCTOR
		/// and PLAY_TO_SUPPORTER only last while a label animation plays.
		/// </summary>
		NONE = 0,
		SKILL_SLOT,
		PLAY_TO_INSTRUCTOR,
		INSTRUCTOR,
		PLAY_TO_SUPPORTER,
		SUPPORTER,
		RETURN_ON_SUPPORTER,
		DECIDE,
		CLOSE
	}

	/// <summary>継承先の決定イベント</summary>
	public event Action<SkillSynthesizeSelectMonsterStatus> m_decided = (a) => {};

	/// <summary>スキル継承UI 継承先選択のキャンセルイベント</summary>
	public event Action m_canceled = () => {};
	
	/// <summary>
	/// Raised from _procEndClose once the closing transition has finished, later than m_decided or
	/// m_canceled, which fire as closing begins.
	/// </summary>
	public event Action m_windowClosed = () => {};

	/// <summary>スキル継承UI 継承先選択のソート順変更イベント</summary>
	public event Action<SkillSynthesizeSortType> m_sortSettingChanged = (a) => {};

	/// <summary>継承スキル情報の格納場所</summary>
	private SkillSynthesizeData _data;
	
	/// <summary>継承の土台になるモンスター、選択中モンスター情報の格納場所</summary>
	private SkillSynthesizeSelectMonsterStatus _selectStatus;
	
	/// <summary>継承の土台になるモンスター、選択中モンスター情報の格納場所</summary>
	private SkillSynthesizeEditData _editData;
	
	/// <summary>スキル継承のゲージ ※経験値増加量などが格納されています格納場所</summary>
	private SkillSynthesizeBuff _buff;
	
	/// <summary>SkillSynthesizeSortSetting</summary>
	private SkillSynthesizeSortSetting _sortSetting;
	
	/// <summary>
	/// Receives the window clip and is also handed to the list manager, the ability window and the
	/// warning window as their container.
	/// </summary>
	private DisplayObjectContainer _parent;
	
	/// <summary>MonsListSkillSynthesizeSkillSetMc</summary>
	private MovieClip _baseMc;
	
	/// <summary>
	/// Holds the in-progress picks (skill slot, target, supporters) for one session; open reseeds
	/// it from _selectStatus, and _initialize hooks five parts to its update event.
	/// </summary>
	private SkillSynthesizeSelectMonsterManager	_temporarySelectManager = new SkillSynthesizeSelectMonsterManager();
	private SkillSynthesizeUILabelManager			_labelManager = new SkillSynthesizeUILabelManager();
	private SkillSynthesizeUIPartsInstructorListManager	_listManager = new SkillSynthesizeUIPartsInstructorListManager();
	private SkillSynthesizeUIPartsInstructorButtonManager	_button = new SkillSynthesizeUIPartsInstructorButtonManager();
	private SkillSynthesizeUIPartsInstructorIcon	_icon = new SkillSynthesizeUIPartsInstructorIcon();
	private SkillSynthesizeUIPartsInstructorSkillText	_skillText = new SkillSynthesizeUIPartsInstructorSkillText();
	/// <summary>
	/// Built anew on each sort button click and replaced on the next one, so it stays null until
	/// the first sort.
	/// </summary>
	private SkillSynthesizeUIPartsInstructorSortWindow	_sortWindow;
	private SkillSynthesizeUIPartsAbilityWindow		_abilityWindow = new SkillSynthesizeUIPartsAbilityWindow();
	private SkillSynthesizeUIPartsInstructorMeterManager _meterManager = new SkillSynthesizeUIPartsInstructorMeterManager();
	
	/// <summary>スキル継承自動選択のコントロール</summary>
	private SkillSynthesizeUIAutoSelectControl _autoSelect;
	
	/// <summary>
	/// Created in _initialize; its close events drive warningWindowClosed and _errorWindowClosed.
	/// </summary>
	private SkillSynthesizeUIWarningWindow _warningWindow;
	
	/// <summary>一度でもinitialize関数を呼出していたかどうか</summary>
	private bool _bInitialize = false;
	
	/// <summary>リセットされてからすでに初期化されているかどうか</summary>
	private bool _bSetup = false;
	
	/// <summary>
	/// Checks the edit data against the monsters to be consumed each time DECIDE is pressed.
	/// </summary>
	private SkillSynthesizeSelectResolver _resolver = new SkillSynthesizeSelectResolver();
	
	/// <summary>現在の処理</summary>
	private PHASE _phase;
	
	/// <summary>WarningWindowをオンにしたタイミング</summary>
	private PHASE _phaseWarningOn;
	
	/// <summary> コンストラクタ</summary>
	public SkillSynthesizeUISelectInstructor(DisplayObjectContainer parent) : base(0)
	{
		// Only the container is kept; no clip exists until the first open calls _initialize.
		_parent = parent;
	}
	
	/// <summary>継承先の決定イベントの発行</summary>
	private void _onDecided()
	{
		// The status is raised before close, so the handler sees it while the list is still open;
		// close then runs _step(PHASE.CLOSE).
		m_decided(_temporarySelectManager.m_selectStatus);
		close();
	}
	
	/// <summary>キャンセルイベントの発行</summary>
	private void _onCanceled()
	{
		m_canceled();
	}
	
	/// <summary>結果画面が閉じきったイベントの発行</summary>
	private void _onWindowClosed()
	{
		m_windowClosed();
	}
	
	/// <summary>ソート順設定が変更されたイベントの発行</summary>
	private void _onSortSettingChanged(SkillSynthesizeSortType type)
	{
		m_sortSettingChanged(type);
	}
	
	/// <summary>継承先モンスターのセレクト通知が来たら</summary>
	private void _instructorMonsterSelected(ProfileMonster selectedInstructor)
	{
		_temporarySelectManager.m_instructor = selectedInstructor;
		// DECIDE is usable as soon as a target exists; _instructorMonsterSelectCanceled turns it
		// off again.
		_button.enable(true, SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.DECIDE);
	}
	
	/// <summary>継承先モンスターのセレクトキャンセルが来たら</summary>
	private void _instructorMonsterSelectCanceled()
	{
		_temporarySelectManager.m_instructor = null;
		_button.enable(false, SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.DECIDE);
	}
	
	/// <summary>継承先モンスターのステータスを更新</summary>
	private void _instructorStatusUpdated(ProfileMonster instuctor)
	{
		_icon.updateInstructor(instuctor);
	}
	
	/// <summary>継承先ソートボタンが押されたら</summary>
	private void _instructorSortButtonClicked()
	{
		// List and buttons stay disabled while the sort window is up; _instructorSortWindowClosed
		// turns them back on.
		_listManager.enable(false);
		_button.enable(false);
		
		/// ソートウィンドウを開く
		if (_sortWindow != null)
		{
			// Handlers are removed before release so the old window cannot call back into this
			// class alongside the new one.
			_sortWindow.m_sortTypeSelected -= _instructorSortWindowSortTypeSelected;
			_sortWindow.m_closed -= _instructorSortWindowClosed;
			
			_sortWindow.release();
		}
		
		_sortWindow = new SkillSynthesizeUIPartsInstructorSortWindow();
		_sortWindow.initialize(ProcessMain.getInstance().getPriority(1));
		
		_sortWindow.m_sortTypeSelected += _instructorSortWindowSortTypeSelected;
		_sortWindow.m_closed += _instructorSortWindowClosed;
		
		_sortWindow.open();
	}
	
	/// <summary>サポーターモンスターのセレクトが来たら</summary>
	private void _supporterMonsterSelected(List<ProfileMonster> aSelectedSupporter)
	{
		_temporarySelectManager.m_aSupporter = aSelectedSupporter;
	}
	
	/// <summary>リスト開始通知が来たら</summary>
	private void _windowOnListOpened()
	{
		// The skill text is toggled only in SUPPORTER, the one phase where _stepSupporter enables
		// it.
		if (_phase == PHASE.SUPPORTER) {
			_skillText.enable(false);
		}
		
		_button.enable(false);
	}
	
	/// <summary>リスト終了通知が来たら</summary>
	private void _windowOnListClosed()
	{
		if (_phase == PHASE.SUPPORTER) {
			_skillText.enable(true);
		}
		
		// The per-phase button state is restored first, then DECIDE is turned on again when a
		// target is held, as _stepInstructor does.
		_button.changeEnableByMode(_phase);
		if (_temporarySelectManager.m_instructor != null) {
			_button.enable(true, SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.DECIDE);
		}
	}
	
	/// <summary>継承先ソートウィンドウからソートタイプを受け取ったら</summary>
	private void _instructorSortWindowSortTypeSelected(SkillSynthesizeSortType type)
	{
		// The owner is told the new sort type before the list re-sorts.
		_onSortSettingChanged(type);
		_listManager.sortInstructor();
	}
	
	/// <summary>継承先ソートウィンドウが閉じたら</summary>
	private void _instructorSortWindowClosed()
	{
		_listManager.enable(true);
		_button.enable(true);
	}
	
	/// <summary>スキル継承自動選択ウィンドウからサポーターの選択を受け取ったら</summary>
	private void _autoSelectDecided(List<ProfileMonster> aSelectedMonster)
	{
		// The auto-selected list replaces any supporters picked by hand and is mirrored into the
		// list view.
		_temporarySelectManager.m_aSupporter = aSelectedMonster;
		_listManager.selectSupporter(aSelectedMonster);
	}
	
	/// <summary>スキル継承自動選択ウィンドウが閉じたら</summary>
	private void _autoSelectClosed()
	{
		// Undoes the disabling done in _autoSelectButtonClicked, using the current phase for the
		// buttons.
		_button.changeEnableByMode(_phase);
		_skillText.enable(true);
		_listManager.enable(true);
	}

	/// <summary>
	/// FROM shows the base monster and TO the chosen target, both for the selected slot;
	/// m_skillSlot.Value requires a slot to be set, and other types are ignored.
	/// </summary>
	private void _skillTextDetailButtonDowned(SkillSynthesizeUIPartsInstructorSkillText.TYPE downType, AsPoint downPoint)
	{
		switch (downType)
		{
		case SkillSynthesizeUIPartsInstructorSkillText.TYPE.FROM:
			_abilityWindow.open(_temporarySelectManager.m_baseMonster, _temporarySelectManager.m_skillSlot.Value, downPoint);
			break;
		case SkillSynthesizeUIPartsInstructorSkillText.TYPE.TO:
			_abilityWindow.open(_temporarySelectManager.m_instructor, _temporarySelectManager.m_skillSlot.Value, downPoint);
			break;
		}
	}
	
	/// <summary>
	/// Shared by the button manager and the skill text, so either release closes the ability popup.
	/// </summary>
	private void _skillDetailButtonUpped()
	{
		_abilityWindow.close();
	}
	
	/// <summary>
	/// A yes answer from SUPPORTER moves on to DECIDE; a no answer re-runs the phase stored in
	/// _phaseWarningOn, which re-enables its list and buttons through _step.
	/// </summary>
	private void warningWindowClosed(bool bUserAnswer)
	{
		if (bUserAnswer)
		{
			if (_phaseWarningOn == PHASE.INSTRUCTOR) {
				_step(PHASE.PLAY_TO_SUPPORTER); //ここに飛んでくるのはほぼ三色のみ
			} else {
				_step(PHASE.DECIDE);
			}
		} else {
			_step(_phaseWarningOn);
		}
	}
	
	/// <summary>
	/// An error has only a close button, so the flow always returns to the phase that opened it.
	/// </summary>
	private void _errorWindowClosed()
	{
		_step(_phaseWarningOn);
	}
	
	
	
	//=========================================================================
	/// ラベル上
	//=========================================================================
	/// <summary>SLOT選択ボタンが押されたら</summary>
	private void _skillSelectButtonClicked(SkillSynthesizeSkillSlot slot)
	{
		//変更なければ遷移しない
		if (_temporarySelectManager.m_skillSlot != slot) {
			// Targets depend on the slot, so a new slot drops the chosen target and clears its
			// highlight in the list.
			_temporarySelectManager.m_instructor = null;
			_temporarySelectManager.m_skillSlot = slot;
			_listManager.resetSelectInstructor();
			
			// The first slot pick plays the intro animation; later picks re-enter INSTRUCTOR at
			// once, rebuilding the target list for the new slot. Picking the same slot does
			// nothing.
			if (_phase == PHASE.SKILL_SLOT) {
				_step(PHASE.PLAY_TO_INSTRUCTOR);
			}else{
				_step(PHASE.INSTRUCTOR);
			}
		}
	}
	
	/// <summary>スキル詳細ボタンが押されたら</summary>
	private void _skillDetailButtonDowned(SkillSynthesizeSkillSlot slot, AsPoint point)
	{
		// Uses the slot whose detail button was pressed, not the selected slot.
		_abilityWindow.open(_temporarySelectManager.m_baseMonster, slot, point);
	}
	
	//=========================================================================
	/// ラベル下
	//=========================================================================
	/// <summary>ボタンがクリックされたら</summary>
	private void _buttonClicked(SkillSynthesizeUIPartsInstructorButtonManager.BUTTON type)
	{
		switch (type)
		{
		case SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.DECIDE:
			_decideButtonClicked();
			break;
		case SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.BACK:
			_backButtonClicked();
			break;
		}
	}
	
	/// <summary>決定ボタンが押されたら</summary>
	private void _decideButtonClicked()
	{
		// The resolver runs in every phase but only gates SUPPORTER; in INSTRUCTOR an answer with
		// a warning or error is ignored and the flow goes on to PLAY_TO_SUPPORTER.
		SkillSynthesizeResolverAnswer answer = _resolver.resolveSelectConsume(_editData, _temporarySelectManager.getConsumeMonsterList());
		if (answer.m_bHasErrorOrWarning && _phase == PHASE.SUPPORTER)
		{
			// Stored so the dialog's close handlers know which phase to resume or repeat.
			_phaseWarningOn = _phase;
			
			// The whole UI is disabled while the dialog is open; the _step run by its close
			// handler re-enables it.
			enable(false);
			_warningWindow.setMessage(answer);
			_warningWindow.open();
		}
		else 
		{
			switch (_phase)
			{
			case PHASE.INSTRUCTOR:
				_step(PHASE.PLAY_TO_SUPPORTER);
				break;
			case PHASE.SUPPORTER:
				_step(PHASE.DECIDE);
				break;
			}
		}
	}
	
	/// <summary>戻るボタンが押されたら</summary>
	private void _backButtonClicked()
	{
		// SKILL_SLOT and INSTRUCTOR leave the screen with a cancel, SUPPORTER steps back to target
		// selection, and other phases ignore the button.
		switch (_phase)
		{
		case PHASE.SKILL_SLOT:
		case PHASE.INSTRUCTOR:
			_onCanceled();
			close();
			break;
		case PHASE.SUPPORTER:
			_step(PHASE.RETURN_ON_SUPPORTER);
			break;
		}
	}
	
	/// <summary>スキル継承自動選択ボタンが押されたら</summary>
	private void _autoSelectButtonClicked()
	{
		// Stays disabled until _autoSelectClosed restores list and buttons.
		_button.enable(false);
		_listManager.enable(false);
		
		// The monster list is copied into a new ArrayList before it goes to auto select, together
		// with the current base monster and target.
		_autoSelect.setMonsterInfo(new ArrayList(_editData.m_aMonster), _temporarySelectManager.m_baseMonster, _temporarySelectManager.m_instructor);
		_autoSelect.start();
	}
	
	/// <summary>通知を受け取る</summary>
	public void notify(SkillSynthesizeData data)
	{
		// Stored even before _initialize; the part managers exist from construction and are nulled
		// only by release, so the null checks just skip notifications that come after release.
		_data = data;
		
		if (_listManager != null) {
			_listManager.notify(data);
		}
	}
	
	/// <summary>通知を受け取る</summary>
	public void notify(SkillSynthesizeBuff buff)
	{
		// A buff can arrive before _initialize, which then hands the stored _buff to the meter
		// itself.
		_buff = buff;
		
		if (_meterManager != null) {
			_meterManager.notify(buff);
		}
		if (_listManager != null) {
			_listManager.notify(buff);
		}
	}
	
	/// <summary>通知を受け取る</summary>
	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		// Only stored; open reads it to seed the temporary manager, and _initialize passes it to
		// the meter.
		_selectStatus = status;
	}
	
	/// <summary>通知を受け取る</summary>
	public void notify(SkillSynthesizeEditData editData)
	{
		_editData = editData;
		
		if (_listManager != null) {
			_listManager.notify(editData);
		}
	}
	
	/// <summary>通知を受け取る</summary>
	public void notify(SkillSynthesizeSortSetting sortSetting)
	{
		_sortSetting = sortSetting;
		
		if (_listManager != null) {
			_listManager.notify(_sortSetting);
		}
	}
	
	/// <summary>開放</summary>
	public override void release()
	{
		// Each part is unhooked before it is released and nulled.
		base.release();
		
		if (_temporarySelectManager != null) {
			// The temporary manager is unhooked first because these method-group removals need
			// _listManager, _button, _icon, _skillText and _meterManager still non-null; creating
			// a delegate on a null target throws.
			_temporarySelectManager.m_updateSelectStatus -= _listManager.notify;
			_temporarySelectManager.m_updateSelectStatus -= _button.notify;
			_temporarySelectManager.m_updateSelectStatus -= _icon.notify;
			_temporarySelectManager.m_updateSelectStatus -= _skillText.notify;
			_temporarySelectManager.m_updateSelectStatus -= _meterManager.notify;
			
			_temporarySelectManager.release();
			_temporarySelectManager = null;
		}
		
		if (_listManager != null) {
			_listManager.release();
			
			_listManager.m_instructorSelected -= _instructorMonsterSelected;
			_listManager.m_instructorSelectCanceled -= _instructorMonsterSelectCanceled;
			_listManager.m_instructorStatusUpdated -= _instructorStatusUpdated;
			_listManager.m_instructorSortButtonClicked -= _instructorSortButtonClicked;
			_listManager.m_supporterSelected -= _supporterMonsterSelected;
			_listManager.m_windowOnListOpened -= _windowOnListOpened;
			_listManager.m_windowOnListClosed -= _windowOnListClosed;
			
			_listManager.release();
			_listManager = null;
		}
		
		if (_sortWindow != null) {
			_sortWindow.m_sortTypeSelected -= _instructorSortWindowSortTypeSelected;
			_sortWindow.m_closed -= _instructorSortWindowClosed;
			_sortWindow.release();
			_sortWindow = null;
		}

		if (_button != null) {
			_button.m_buttonClicked -= _buttonClicked;
			_button.m_skillSelectButtonClicked -= _skillSelectButtonClicked;
			_button.m_detailButtonDowned -= _skillDetailButtonDowned;
			_button.m_detailButtonUpped -= _skillDetailButtonUpped;
			_button.release();
			_button = null;
		}

		if (_icon != null) {
			_icon.release();
			_icon = null;
		}
		
		if (_skillText != null) {
			_skillText.m_detailButtonDowned -= _skillTextDetailButtonDowned;
			_skillText.m_detailButtonUpped -= _skillDetailButtonUpped;
			_skillText.release();
			_skillText = null;
		}

		if (_autoSelect != null) {
			_autoSelect.m_decided -= _autoSelectDecided;
			_autoSelect.m_closed -= _autoSelectClosed;
			_autoSelect.release();
			_autoSelect = null;
		}
		
		if (_abilityWindow != null) {
			_abilityWindow.release();
			_abilityWindow = null;
		}
		
		if (_warningWindow != null)
		{
			_warningWindow.m_warningWindowClosed -= warningWindowClosed;
			_warningWindow.m_errorWindowClosed -= _errorWindowClosed;
			
			_warningWindow.release();
			_warningWindow = null;
		}
		
		if (_meterManager != null) {
			_meterManager.release();
			_meterManager = null;
		}

		if (_labelManager != null) {
			_labelManager.release();
			_labelManager = null;
		}

		// The events are raised without null checks, so none may fire after release.
		m_decided = null;
		m_canceled = null;
		m_windowClosed = null;
		m_sortSettingChanged = null;
	}
	
	/// <summary>開く</summary>
	public void open()
	{
		// The UI is built once; later opens reuse it.
		if (!_bInitialize) {
			_initialize();
		}
		
		// Each open seeds the selection from the status last passed to notify, then resets the
		// list title and meter.
		_temporarySelectManager.setSelectStatus(_selectStatus);
		_listManager.resetListTitle();
		_meterManager.reset();
		
		_openCore();
	}
	
	/// <summary>ボタン情報の設定</summary>
	public void enable(bool bEnable)
	{
		if (_button != null) {
			_button.enable(bEnable);
		}
		if (_listManager != null) {
			_listManager.enable(bEnable);
		}
		if (_skillText != null) {
			_skillText.enable(bEnable);
		}
		if (_button != null) {
			_button.enable(bEnable);
		}
	}
	
	/// <summary>
	/// Goes through _step so the phase becomes CLOSE and the list closes before the base window
	/// starts closing.
	/// </summary>
	public override void close()
	{
		_step(PHASE.CLOSE);
	}
	
	/// <summary>開き始め</summary>
	protected override void _procStartOpen()
	{
		// Input stays off during the opening transition; the label is set to "skillSelect1"
		// beforehand.
		enable(false);
		_labelManager.stopLabel("skillSelect1");
		
		base._procStartOpen();
	}
	
	/// <summary>開き終わり</summary>
	protected override void _procEndOpen()
	{
		base._procEndOpen();
		
		// Slot selection starts only after the opening animation ends.
		_step(PHASE.SKILL_SLOT);
	}
	
	/// <summary>終了後</summary>
	protected override void _procEndClose()
	{
		base._procEndClose();
		
		_onWindowClosed();
	}

	/// <summary>初期化関数</summary>
	private void _initialize()
	{
		// The clip is created from the UI resource, added under the parent and registered via
		// _setWndMc, which makes _wndMc available for the next line.
		MovieClip wnd = ResourceManager.getInstance().createResource (_SYMBOL_NAME, "UserInterface/UI_CommonMonsList.swf");
		_parent.addChild(wnd);
		_setWndMc(wnd);
		
		_baseMc = _wndMc.getChildByName("baseMc") as MovieClip;
		
		// 説明
		TextControl.setIdText(_baseMc.getChildByTree("captionTextMc.textDt"), 2587, false, true);

		_listManager.initialize(_parent, wnd);
		_listManager.m_instructorSelected += _instructorMonsterSelected;
		_listManager.m_instructorSelectCanceled += _instructorMonsterSelectCanceled;
		_listManager.m_instructorStatusUpdated += _instructorStatusUpdated;
		_listManager.m_instructorSortButtonClicked += _instructorSortButtonClicked;
		_listManager.m_supporterSelected += _supporterMonsterSelected;
		_listManager.m_windowOnListOpened += _windowOnListOpened;
		_listManager.m_windowOnListClosed += _windowOnListClosed;
		
		// The list starts in INSTRUCTOR mode but disabled until the INSTRUCTOR phase; edit data
		// and sort setting are pushed here because their notify calls may have come before it
		// existed.
		_listManager.open(SkillSynthesizeUIPartsInstructorListManager.TYPE.INSTRUCTOR);
		_listManager.enable(false);
		_listManager.notify(_editData);
		_listManager.notify(_sortSetting);
		
		_button.initialize(_baseMc);
		_button.m_buttonClicked += _buttonClicked;
		_button.m_skillSelectButtonClicked += _skillSelectButtonClicked;
		_button.m_detailButtonDowned += _skillDetailButtonDowned;
		_button.m_detailButtonUpped += _skillDetailButtonUpped;
		
		_icon.initalize(_baseMc);
		
		_skillText.initialize(_baseMc);
		_skillText.m_detailButtonDowned += _skillTextDetailButtonDowned;
		_skillText.m_detailButtonUpped += _skillDetailButtonUpped;
		
		_abilityWindow.intialize(_parent);
		
		_warningWindow = new SkillSynthesizeUIWarningWindow(_parent);
		_warningWindow.m_warningWindowClosed += warningWindowClosed;
		_warningWindow.m_errorWindowClosed += _errorWindowClosed;
		
		TextControl.setIdText(_baseMc.getChildByTree("giveExpTitleMc.textDt"), 2579, false, true);
		
		MovieClip meterMc = _baseMc.getChildByName("selectMonsNumMc") as MovieClip;
		_meterManager.initialize(meterMc, _selectStatus, _data);
		// _buff may still be null at this point.
		_meterManager.notify(_buff); //※ここに来る前は都合上nullの可能性がある
		
		_labelManager.initialize(_baseMc);
		
		//マネージャーの通知先を設定する（MVCの考え方だとモデルのnotify的なもの）
		_temporarySelectManager.m_updateSelectStatus += _listManager.notify;
		_temporarySelectManager.m_updateSelectStatus += _button.notify;
		_temporarySelectManager.m_updateSelectStatus += _icon.notify;
		_temporarySelectManager.m_updateSelectStatus += _skillText.notify;
		_temporarySelectManager.m_updateSelectStatus += _meterManager.notify;
		
		// Set last, so later opens skip _initialize.
		_bInitialize = true;
	}
	
	/// <summary>動作</summary>
	public override void control()
	{
		// Called once per update; forwards only to list, label and meter managers.
		base.control();
		
		if (_listManager != null) {
			_listManager.control();
		}
		if (_labelManager != null) {
			_labelManager.control();
		}
		if (_meterManager != null) {
			_meterManager.control();
		}
		
	}
	
	/// <summary>処理ステップ用関数 大きい流れを分けてるだけですが、わかりやすく</summary>
	private void _step(PHASE phase)
	{
		// The phase is stored before the buttons and handlers run, so callbacks such as
		// _windowOnListClosed see the new phase.
		_phase = phase;
		_button.changeEnableByMode(_phase);
		
		switch (_phase)
		{
		case PHASE.SKILL_SLOT:
			_stepSkillSlot();
			break;
		case PHASE.PLAY_TO_INSTRUCTOR:
			_stepPlayToInstructor();
			break;
		case PHASE.INSTRUCTOR:
			_stepInstructor();
			break;
		case PHASE.PLAY_TO_SUPPORTER:
			_stepPlayLabelToSupporter();
			break;
		case PHASE.SUPPORTER:
			_stepSupporter();
			break;
		case PHASE.RETURN_ON_SUPPORTER:
			_stepReturnOnSupporter();
			break;
		case PHASE.DECIDE:
			_stepDecide();
			break;
		case PHASE.CLOSE:
			_stepClose();
			break;
		}
	}
	
	/// <summary>スキルスロット選択フェーズ</summary>
	private void _stepSkillSlot()
	{
		/// リストが動かないように
		_listManager.enable(false);
		// In slot selection only the slot buttons respond.
		_skillText.enable(false);

		/// SKILLボタンを有効にする
		_button.resetSkillSelect();
	}
	
	/// <summary>継承先フェーズへの移行フェーズ</summary>
	private void _stepPlayToInstructor()
	{
		// _phase stays PLAY_TO_INSTRUCTOR until the "start1" animation calls back.
		_labelManager.playLabel("start1", _cbPlayLabelToInstructorEnded);
	}
	
	/// <summary>継承先フェーズへの移行フェーズの終了フェーズ</summary>
	private void _cbPlayLabelToInstructorEnded()
	{
		_step(PHASE.INSTRUCTOR);
	}
	
	/// <summary>継承先フェーズ</summary>
	private void _stepInstructor()
	{
		/// リスト開始
		_listManager.open(SkillSynthesizeUIPartsInstructorListManager.TYPE.INSTRUCTOR);
		
		/// 継承先の抽出
		ArrayList aliveMonsterStatus = SkillSynthesizeMonsterExtractor.createInstructors(new ArrayList(_editData.m_aMonster), _temporarySelectManager.m_selectStatus, _temporarySelectManager.m_skillSlot.Value);
		
		// Targets are taken from a copy of the edit data's monsters, filtered by the selection
		// status and the chosen slot, which must be set here.
		_listManager.setMonsterList(SkillSynthesizeUIPartsInstructorListManager.TYPE.INSTRUCTOR, aliveMonsterStatus);
		_listManager.enable(true);
		
		/// スキルテキスト（白「from」→黄色「to」）を無効にする
		_skillText.enable(false);
		
		/// すでにモンスターが選択されていたら決定ボタンを有効化
		if (_temporarySelectManager.m_instructor != null) {
			// On return from SUPPORTER or from a rejected warning the earlier target is still
			// held, so DECIDE is enabled without a new pick.
			_button.enable(true, SkillSynthesizeUIPartsInstructorButtonManager.BUTTON.DECIDE);
		}
	}
	
	/// <summary>継承元へのフェーズへの移行フェーズ</summary>
	private void _stepPlayLabelToSupporter()
	{
		// List and skill text stay off while "start2" plays.
		_listManager.enable(false);
		_skillText.enable(false);
		_labelManager.playLabel("start2", _cbPlayLabelToSupporterEnded);
	}
	
	/// <summary>継承元へのフェーズへの移行フェーズの終了フェーズ</summary>
	private void _cbPlayLabelToSupporterEnded()
	{
		_step(PHASE.SUPPORTER);
	}
	
	/// <summary>継承元へのフェーズ</summary>
	private void _stepSupporter()
	{
		/// リスト開始
		_listManager.open(SkillSynthesizeUIPartsInstructorListManager.TYPE.SUPPORTER);

		/// 継承元の抽出
		ArrayList aliveMonsterStatus = SkillSynthesizeMonsterExtractor.createSupporters(new ArrayList(_editData.m_aMonster), _temporarySelectManager.m_selectStatus);
		// Supporter candidates are filtered without the skill slot.
		_listManager.setMonsterList(SkillSynthesizeUIPartsInstructorListManager.TYPE.SUPPORTER, aliveMonsterStatus);
		_listManager.enable(true);

		/// スキルテキスト（白「from」→黄色「to」）を有効化する
		_skillText.enable(true);
	}
	
	/// <summary>継承先フェーズに戻る</summary>
	private void _stepReturnOnSupporter()
	{
		// Going back drops the supporters but keeps the chosen target.
		_temporarySelectManager.m_aSupporter = null;
		
		// Jumps to the "skillSelect2" label without animation, then rebuilds the target list.
		_labelManager.stopLabel("skillSelect2");
		_step(PHASE.INSTRUCTOR);
	}

	/// <summary>決定フェーズ</summary>
	private void _stepDecide()
	{
		// Raises m_decided and then closes the screen.
		_onDecided();
	}
	
	/// <summary>終了フェーズ</summary>
	private void _stepClose()
	{
		// Disables input and closes the list before the base close begins, which ends in
		// _procEndClose.
		enable(false);
		_listManager.close();
		base.close();
	}
}
