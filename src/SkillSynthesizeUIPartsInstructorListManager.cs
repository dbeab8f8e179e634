/*
 * Hosts either the instructor list or the supporter list; open releases the other one, so at most
 * one exists at a time. It caches the latest notified data, buff, status and sort setting so a
 * list opened later receives them, and it passes list events on as its own events. initialize
 * finds the title text fields, open creates or re-enables a list and pushes the cached state, and
 * setMonsterList fills the list and updates the count line and the empty-list text. close releases
 * the lists, and release also clears every event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using pumpkin.display;
using pumpkin.text;

/**
	師匠/助人リスト管理クラス
*/
public class SkillSynthesizeUIPartsInstructorListManager :
	ISkillSynthesizeObservable<SkillSynthesizeData>,
	ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>,
	ISkillSynthesizeObservable<SkillSynthesizeEditData>,
	ISkillSynthesizeObservable<SkillSynthesizeBuff>,
	ISkillSynthesizeObservable<SkillSynthesizeSortSetting>
{
	// ======================================================================
	// field
	// ======================================================================
	private SkillSynthesizeData							_data;					// モンスターリスト
	/// <summary>
	/// Latest buff notified, replayed into whichever list is opened.
	/// </summary>
	private SkillSynthesizeBuff							_buff;					
	private SkillSynthesizeSelectMonsterStatus			_status;				// 現在のステータス
	private SkillSynthesizeEditData						_editData;				// 編集中データ
	/// <summary>
	/// Passed to the instructor list's constructor and pushed again on every open.
	/// </summary>
	private SkillSynthesizeSortSetting					_sortSetting;			// 師匠ソート設定
	// ・師匠・助人リスト選択
	private pumpkin.display.DisplayObjectContainer		_parent;				// ボタン親エレメント
	private pumpkin.display.MovieClip					_windowMc;				// ボタンマウスエレメント取得用
	private pumpkin.text.TextField						_listCenterText;		// 親モーションのテキストMC
	private pumpkin.text.TextField						_listTitleNumText;		// リストタイトルの数MC
	private pumpkin.text.TextField						_listTitleText;			// 選択リストタイトルのテキストMC
	private pumpkin.text.TextField						_titleText;				// 上部のテキストMC
	private SkillSynthesizeUIPartsMonsterListInstructor	_instructorList;		// 師匠リスト
	private SkillSynthesizeUIPartsMonsterListSupporters	_supporterList;			// 助人リスト
	/// <summary>
	/// Events start with empty handlers so they can be raised without a null check until release
	/// clears them.
	/// </summary>
	public event Action<ProfileMonster> m_instructorSelected = (ProfileMonster a) => { return; };
	public event Action m_instructorSelectCanceled = () => { return; };
	public event Action<ProfileMonster> m_instructorStatusUpdated = (ProfileMonster a) => { return; };
	public event Action<List<ProfileMonster>> m_supporterSelected = (List<ProfileMonster> a) =>		{ return; };
	public event Action m_windowOnListOpened = () => { return; };
	public event Action m_windowOnListClosed = () => { return; };
	public event Action m_instructorSortButtonClicked = () => { return; };


	// ======================================================================
	// private
	// ======================================================================

	// 師匠が選択された
	private void _onInstructorSelected(ProfileMonster monster){
		m_instructorSelected(monster);
	}

	// 師匠の選択が解除された
	private void _instructorSelectCanceled(){
		m_instructorSelectCanceled();
	}

	// 師匠のステータスが更新された
	private void _instructorStatusUpdated(ProfileMonster monster){
		m_instructorStatusUpdated(monster);
	}

	// 師匠のソートボタンが押された
	private void _instructorSortButtonClicked(){
		m_instructorSortButtonClicked();
	}

	// 師匠のリスト選択が完了した
	private void _cbInstructorSelected() {
		// Only the first selected entry is used, and an entry that is not a ProfileMonster raises
		// no event; an empty selection is reported as a cancel.
		if (_instructorList.m_aSelectMons.Count > 0) {
			ProfileMonster monster = _instructorList.m_aSelectMons[0] as ProfileMonster;
			if (monster != null) {
				_onInstructorSelected(monster);
			}
		} else {
			_instructorSelectCanceled();
		}
	}

	// 助人のリスト選択が完了した
	private void _cbSupportersSelected() {
		// A null selection is reported as an empty list, so subscribers always receive a list.
		if (_supporterList.m_aSelectMons == null) {
			m_supporterSelected(new List<ProfileMonster>());
		}
		else {
			// ToArray(Type) turns the ArrayList into a typed array, which is then wrapped in a new
			// List.
			var selectMonsters = (ProfileMonster[])_supporterList.m_aSelectMons.ToArray(typeof(ProfileMonster));
			m_supporterSelected(new List<ProfileMonster>(selectMonsters));
		}
	}

	// 助人選択がエラー等の理由で解除された際に通知
	private void _supporterSelectChangedByLock(List<ProfileMonster> aSelectMonster){
		// The given list is passed on unchanged.
		m_supporterSelected(aSelectMonster);
	}
	// リスト表示時
	private void _windowOnListOpened(){
		m_windowOnListOpened();
	}
	// リスト非表示時
	private void _windowOnListClosed(){
		m_windowOnListClosed();
	}

	//
	// Notify
	//
	// モンスターリストを通知
	public void notify(SkillSynthesizeData data){
		// Kept so a list opened later can be given the same data.
		_data = data;
		if (_instructorList != null) {
			_instructorList.notify(_data);
		}
		if (_supporterList != null) {
			_supporterList.notify(_data);
		}
	}
    // 助人の重ね順を通知
    public void notify(SkillSynthesizeBuff buff){
        _buff = buff;
        if (_instructorList != null) {
            _instructorList.notify(_buff);
        }
        if (_supporterList != null) {
            _supporterList.notify(_buff);
        }
    }
	// ステータス通知
	public void notify(SkillSynthesizeSelectMonsterStatus status){
		_status = status;
		if (_instructorList != null) {
			_instructorList.notify(status);
		}
		if (_supporterList != null) {
			_supporterList.notify(status);
		}
	}
	// 編集中のデータを通知
	public void notify(SkillSynthesizeEditData editData){
		// Not forwarded to the lists; only its Count is used, as the maximum in the count line
		// built by setMonsterList.
		_editData = editData;
	}
	// 師匠ソート設定を通知
	public void notify(SkillSynthesizeSortSetting sortSetting){
		// Only the instructor list takes the sort setting.
		_sortSetting = sortSetting;
		if (_instructorList != null) {
			_instructorList.notify(sortSetting);
		}
	}

	//
	// Initialize
	//
	// 初期化
	public void initialize(DisplayObjectContainer parent, MovieClip windowMc){
		// Closing first drops any list built on the previous parent and window.
		close();
        _parent = parent;
		_windowMc = windowMc;
		// All four text fields are looked up under baseMc in the window clip.
		DisplayObjectContainer listTilteContainer = _windowMc.getChildByTree("baseMc.listTitleMc") as DisplayObjectContainer;
		_listTitleText = listTilteContainer.getChildByName("textDt") as TextField;
		_listTitleNumText = listTilteContainer.getChildByName("numDt") as TextField;
		_listCenterText = _windowMc.getChildByTree("baseMc.noTextMc.textDt") as TextField;
		_titleText = _windowMc.getChildByTree("baseMc.tilteMc.textDt") as TextField;
	}

	//
	// Open
	//
	// 開く
	public void open(TYPE type){
		switch (type) {
		case TYPE.INSTRUCTOR:
			// The other list is released, so the two never exist at the same time.
			if (_supporterList != null) {
				_supporterList.release();
				_supporterList = null;
			}
			// Handlers are added only when the list is created; a list that already exists is
			// re-enabled instead.
			if (_instructorList == null) {
				_instructorList = new SkillSynthesizeUIPartsMonsterListInstructor(
						_parent, new ZnCallback.DefaultCallback(_cbInstructorSelected),
				                                _windowMc, _sortSetting);
				_instructorList.m_instructorDisSelectedByLock += _instructorSelectCanceled;
				_instructorList.m_statusUpdated += _instructorStatusUpdated;
				_instructorList.m_windowOpened += _windowOnListOpened;
				_instructorList.m_windowClosed += _windowOnListClosed;
				_instructorList.m_sortButtonClicked += _instructorSortButtonClicked;
			}
			else {
				_instructorList.enable(true);
			}
			// The cached state is pushed on every open in the order data, buff, status, sort
			// setting; any item never notified is pushed as null.
			_instructorList.notify(_data);
            _instructorList.notify(_buff);
			_instructorList.notify(_status);
			_instructorList.notify(_sortSetting);
			// Restores the highlight on the instructor already held in the status.
			if (_status != null && _status.m_instructor != null) {
				_instructorList.select(_status.m_instructor);
			}
			break;

		case TYPE.SUPPORTER:
			if (_instructorList != null) {
				_instructorList.release();
				_instructorList = null;
			}
			if (_supporterList == null) {
				_supporterList = new SkillSynthesizeUIPartsMonsterListSupporters(
                        _parent, new ZnCallback.DefaultCallback(_cbSupportersSelected), _windowMc);
				_supporterList.m_selectMonsterChangedByLock += _supporterSelectChangedByLock;
				_supporterList.m_windowOpened += _windowOnListOpened;
				_supporterList.m_windowClosed += _windowOnListClosed;
			}
			else {
				_supporterList.enable(true);
			}
			// The supporter list gets the same cached state except the sort setting.
			_supporterList.notify(_data);
            _supporterList.notify(_buff);
			_supporterList.notify(_status);
			break;
		}
	}

	// 師匠ソート
	public void sortInstructor(){
		if (_instructorList != null) {
			_instructorList.sort();
		}
	}

	// リスト下部のテキスト,タイトルのリセット
	public void resetListTitle(){
		// Resets both titles to message ids 2576 and 2585 and clears the center text and the
		// count.
		TextControl.setIdText(_titleText, 2576, false);
		TextControl.setText(_listCenterText, string.Empty);
		TextControl.setIdText(_listTitleText, 2585, false);
		TextControl.setText(_listTitleNumText, string.Empty);
	}

	//
	// 制御
	//
	// 更新
	public void control(){
		// Passes the update to whichever list currently exists.
		if (_instructorList != null) {
			_instructorList.control();
		}
		if (_supporterList != null) {
			_supporterList.control();
		}
	}
	// 有効状態を切り替え
	public void enable(bool bEnable){
		if (_instructorList != null) {
			_instructorList.enable(bEnable);
		}
		if (_supporterList != null) {
			_supporterList.enable(bEnable);
		}
	}
	// リスト削除
	public void close(){
		// Handlers are removed before release so the released list no longer calls back here.
		if (_instructorList != null) {
			_instructorList.m_instructorDisSelectedByLock -= _instructorSelectCanceled;
			_instructorList.m_statusUpdated -= _instructorStatusUpdated;
			_instructorList.m_windowOpened -= _windowOnListOpened;
			_instructorList.m_windowClosed -= _windowOnListClosed;
			_instructorList.m_sortButtonClicked -= _instructorSortButtonClicked;
			_instructorList.release();
			_instructorList = null;
		}
		if (_supporterList != null) {
			_supporterList.m_selectMonsterChangedByLock -= _supporterSelectChangedByLock;
			_supporterList.m_windowOpened -= _windowOnListOpened;
			_supporterList.m_windowClosed -= _windowOnListClosed;
			_supporterList.release();
			_supporterList = null;
		}
	}
	public void release(){
		close();
		m_instructorSelected = null;
		m_instructorSelectCanceled = null;
		m_instructorStatusUpdated = null;
		m_supporterSelected = null;
		m_windowOnListOpened = null;
		m_windowOnListClosed = null;
		m_instructorSortButtonClicked = null;
	}
	/// <summary>
	/// The list of the given type must already exist through open, and edit data must have been
	/// notified, since both are used without a null check.
	/// </summary>
	public void setMonsterList(TYPE type, ArrayList aMonster){
		switch(type){
		case TYPE.INSTRUCTOR:
			_instructorList.setMonsterList(aMonster, true);
			break;
		case TYPE.SUPPORTER:
			_supporterList.setMonsterList(aMonster, true);
			break;
		}
		// The count shows the number of monsters in this list against the edit data's Count.
		_updateListTitle(type, aMonster.Count, _editData.Count);
		_updateListBackGroundText(type, aMonster.Count);
	}

	// 師匠選択をキャンセル, 選択から解除
	public void resetSelectInstructor(){
		// After the selection is reset, the same completion path runs, so any listener is told the
		// outcome just as with a finished selection.
		if (_instructorList != null){
			_instructorList.resetSelect();
			_cbInstructorSelected();
		}
	}

	// 助人リストで特定モンスターを選択
	public void selectSupporter(List<ProfileMonster> aSelectMonster){
		// Requires the supporter list to be open.
		_supporterList.select(aSelectMonster);
	}
	// リストタイトル更新
	private void _updateListTitle(TYPE type, int num, int max){
		switch(type){
		case TYPE.INSTRUCTOR:
			TextControl.setIdText(_titleText, 2577, false);
			TextControl.setIdText(_listTitleText, 2585, false);
			break;
		case TYPE.SUPPORTER:
			TextControl.setIdText(_titleText, 2578, false);
			TextControl.setIdText(_listTitleText, 2586, false);
			break;
		}
		// Message 790 is a template whose /num/ and /max/ placeholders are filled with numbers
		// padded by %3d and passed through str2zenkaku; for 5 of 20 the padded strings are "  5"
		// and " 20" before conversion.
		var numStr = MessageManager.getInstance().getMessage(790);
		var strNum = ZnUtils.str2zenkaku(Printf.printf("%3d", num));
		var strMax = ZnUtils.str2zenkaku(Printf.printf("%3d", max));
		numStr = numStr.Replace("/num/", strNum).Replace("/max/", strMax);
		TextControl.setText(_listTitleNumText, numStr);
	}
	// リストテキスト更新
	private void _updateListBackGroundText(TYPE type, int num){
		switch(type){
		case TYPE.INSTRUCTOR:
			_updateListBackGroundInstructor(num);
			break;
		case TYPE.SUPPORTER:
			_updateListBackGroundSupporter(num);
			break;
		default:
			TextControl.setText(_listCenterText, string.Empty);
			break;
		}
	}
	private void _updateListBackGroundInstructor(int num){
		// A list with entries clears the center text; an empty one shows message 2588.
		if (num > 0) {
			TextControl.setText(_listCenterText, string.Empty);
		}
		else {
			TextControl.setIdText(_listCenterText, 2588, false);
		}
	}
	private void _updateListBackGroundSupporter(int num){
		if (num > 0) {
			TextControl.setText(_listCenterText, string.Empty);
		}
		else {
			// For an empty supporter list, message 2590 is chosen when the status reports
			// instructor-only synthesis, otherwise 2589.
			if (_status != null && _status.isInstructorSkillSynthesizeOnly()) {
				TextControl.setIdText(_listCenterText, 2590, false);
			}
			else {
				TextControl.setIdText(_listCenterText, 2589, false);
			}
		}
	}

	// ======================================================================
	// define
	// ======================================================================
	public enum TYPE {
		/// <summary>
		/// INSTRUCTOR is 0 and SUPPORTER is 1; open, setMonsterList and the title updates all
		/// switch on these two values.
		/// </summary>
		INSTRUCTOR,
		SUPPORTER,
	}
}
