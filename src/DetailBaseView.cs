/*
 * Serves as the base for a catalog detail page on BaseView's phase tables. The constructor
 * registers eight page-turn phases with empty hooks for subclasses to override, and it hooks
 * flicks. A subclass builds _baseMc, passes its button clips to initializeButton and calls update
 * with a catalog and an index. update looks up the entry, has the subclass redraw through
 * _updateDisplay, then refreshes the page number and arrows. The in and out phases poll _baseMc's
 * frame label on each control call. release unregisters input and buttons, detaches the clip, then
 * runs the base release.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/// <summary>
/// 図鑑の詳細画面の基底
/// Written from DetailMonsterView and ListView2: the page of one catalog entry. Phases (as
/// BaseView's): 2 in ("in" label until "stay"), 3 idle, 4 out (back button, "out" label until
/// "end"), 5 destroy; a page turn goes 19-22 to the left (next entry) and 23-26 to the right
/// (previous entry), each out, out end, in, in end. A flick or the right and left buttons turn
/// the page; the page number shows "index / size".
/// </summary>
public class DetailBaseView : BaseView {
	protected const int _PHASE_LEFT_OUT = 19;
	protected const int _PHASE_LEFT_OUT_END = 20;
	protected const int _PHASE_LEFT_IN = 21;
	protected const int _PHASE_LEFT_IN_END = 22;
	protected const int _PHASE_RIGHT_OUT = 23;
	protected const int _PHASE_RIGHT_OUT_END = 24;
	protected const int _PHASE_RIGHT_IN = 25;
	protected const int _PHASE_RIGHT_IN_END = 26;

	protected MovieClip _baseMc;
	protected ReferenceBookCatalog _catalog;
	protected int _catalogIndex;
	protected ReferenceBookInfoBase _currentInfo;
	protected bool _bFlick;
	protected int _animFrame;

	private ButtonBase _backBtn;
	private ButtonBase _leftBtn;
	private ButtonBase _rightBtn;
	private bool _bPopupPause;

	public DetailBaseView() : base() {
		// Each page-turn phase gets a step hook, run on entry, and a control hook, run every
		// frame. Both are empty here.
		_aPhaseSteps[_PHASE_LEFT_OUT] = _stepLeftOut;				_aPhaseControls[_PHASE_LEFT_OUT] = _controlLeftOut;
		_aPhaseSteps[_PHASE_LEFT_OUT_END] = _stepLeftOutEnd;		_aPhaseControls[_PHASE_LEFT_OUT_END] = _controlLeftOutEnd;
		_aPhaseSteps[_PHASE_LEFT_IN] = _stepLeftIn;				_aPhaseControls[_PHASE_LEFT_IN] = _controlLeftIn;
		_aPhaseSteps[_PHASE_LEFT_IN_END] = _stepLeftInEnd;			_aPhaseControls[_PHASE_LEFT_IN_END] = _controlLeftInEnd;
		_aPhaseSteps[_PHASE_RIGHT_OUT] = _stepRightOut;			_aPhaseControls[_PHASE_RIGHT_OUT] = _controlRightOut;
		_aPhaseSteps[_PHASE_RIGHT_OUT_END] = _stepRightOutEnd;		_aPhaseControls[_PHASE_RIGHT_OUT_END] = _controlRightOutEnd;
		_aPhaseSteps[_PHASE_RIGHT_IN] = _stepRightIn;				_aPhaseControls[_PHASE_RIGHT_IN] = _controlRightIn;
		_aPhaseSteps[_PHASE_RIGHT_IN_END] = _stepRightInEnd;		_aPhaseControls[_PHASE_RIGHT_IN_END] = _controlRightInEnd;
		// Registers this view for right and left flicks. release removes it through
		// delMouseCallback.
		InputManager.getInstance().setFlickCallback(this, 0, _cbFlickR, _cbFlickL);
	}

	protected void initializeButton(MovieClip backBtnMc, MovieClip leftBtnMc, MovieClip rightBtnMc) {
		ButtonManager bm = ButtonManager.getInstance();
		// A null clip leaves that button unset, and every later use checks for null.
		if (backBtnMc != null) _backBtn = bm.createButton(backBtnMc, _cbClickBack);
		if (leftBtnMc != null) _leftBtn = bm.createButton(leftBtnMc, _cbClickLeft);
		if (rightBtnMc != null) _rightBtn = bm.createButton(rightBtnMc, _cbClickRight);
	}

	public override void release() {
		// Input is unregistered first so that no flick reaches a view that is being torn down.
		InputManager.getInstance().delMouseCallback(this);
		ButtonManager bm = ButtonManager.getInstance();
		if (_backBtn != null) bm.delButton(_backBtn, true);
		if (_leftBtn != null) bm.delButton(_leftBtn, true);
		if (_rightBtn != null) bm.delButton(_rightBtn, true);
		_backBtn = _leftBtn = _rightBtn = null;
		ZnUtils.removeParent(_baseMc);
		_baseMc = null;
		// The base release runs last, after this class has removed its own buttons and clip.
		base.release();
	}

	//! 表示するページを替える
	public virtual void update(ReferenceBookCatalog catalog, int currentIndex) {
		// The catalog and index are stored before the lookup so that _updateDisplay and
		// _updatePageButton read the new entry.
		_catalog = catalog;
		_catalogIndex = currentIndex;
		_currentInfo = _catalog.selectByIndex(_catalogIndex);
		_updateDisplay();
		_updatePageButton();
	}

	protected virtual void _updateDisplay() {}
	protected virtual bool _isProfileOpened() { return true; }
	protected virtual TextField _getPageNumTextField() { return null; }

	//! ページ番号と、めくるボタン (1 ページだけなら出さない)
	protected void _updatePageButton() {
		// The page number is shown as index plus one. For example, index 0 of 5 entries shows
		// "1/5".
		int size = _catalog.calcSize();
		TextField pageText = _getPageNumTextField();
		if (pageText != null) TextControl.setText(pageText, (_catalogIndex + 1) + "/" + size, false, true);
		// With one entry or fewer, both arrows are hidden.
		if (_leftBtn != null) _leftBtn.visible(size > 1);
		if (_rightBtn != null) _rightBtn.visible(size > 1);
	}

	//! ページをめくる間はボタンを止める
	protected void toPopupPause() {
		// The flag also blocks _cbClickBack, so back cannot start the out phase while paused.
		_bPopupPause = true;
		_enableButton(false);
	}

	protected void fromPopupRestart() {
		_bPopupPause = false;
		_enableButton(true);
	}

	private void _enableButton(bool bEnable) {
		if (_backBtn != null) _backBtn.enable(bEnable);
		if (_leftBtn != null) _leftBtn.enable(bEnable);
		if (_rightBtn != null) _rightBtn.enable(bEnable);
	}

	/// <summary>
	/// With nothing to wait for, the view goes straight to phase 2 (in).
	/// </summary>
	protected override void _controlNone() { _step(2); }
	protected override void _stepIn() { ZnUtils.playLabel(_baseMc, "in"); }
	protected override void _controlIn() {
		// The "in" animation runs until its "stay" label is reached. Only then does the page
		// become idle (phase 3).
		if (AScomp.currentFrameLabel(_baseMc) == "stay") _step(3);
	}
	protected override void _stepOut() {
		// Buttons are disabled first so that no second press lands during the out animation.
		_enableButton(false);
		ZnUtils.playLabel(_baseMc, "out");
	}
	protected override void _controlOut() {
		// Reaching the "end" label moves to phase 5, where the view is destroyed.
		if (AScomp.currentFrameLabel(_baseMc) == "end") _step(5);
	}

	protected virtual void _stepLeftOut() {}
	protected virtual void _controlLeftOut() {}
	protected virtual void _stepLeftOutEnd() {}
	protected virtual void _controlLeftOutEnd() {}
	protected virtual void _stepLeftIn() {}
	protected virtual void _controlLeftIn() {}
	protected virtual void _stepLeftInEnd() {}
	protected virtual void _controlLeftInEnd() {}
	protected virtual void _stepRightOut() {}
	protected virtual void _controlRightOut() {}
	protected virtual void _stepRightOutEnd() {}
	protected virtual void _controlRightOutEnd() {}
	protected virtual void _stepRightIn() {}
	protected virtual void _controlRightIn() {}
	protected virtual void _stepRightInEnd() {}
	protected virtual void _controlRightInEnd() {}

	protected virtual bool _cbFlickR(CEvent cevent) { return false; }
	protected virtual bool _cbFlickL(CEvent cevent) { return false; }
	protected virtual void _cbClickLeft(ButtonBase buttonMc, AsPoint pt) {}
	protected virtual void _cbClickRight(ButtonBase buttonMc, AsPoint pt) {}

	protected virtual void _cbClickBack(ButtonBase buttonMc, AsPoint pt) {
		// Back acts only in idle phase 3 while not paused. Presses in any other phase are ignored.
		if (_phase == 3 && !_bPopupPause) _step(4);
	}
}
