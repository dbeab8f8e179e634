/*
 * Base button driven by ButtonManager. onButton and offButton track hover, while downButton and
 * clickButton handle press and release; each shows its state by stopping the clip on a label and
 * calling the matching callback. Subclasses change this through the protected _clickMouse,
 * _downMouse, _onMouse, _onSe, _offOnce and _offMouse hooks. A disabled button, or one without a
 * MovieClip, ignores hover, press and click.
 */
using pumpkin.display;

/// <summary>
/// ボタン基底
/// Written from its callers (ButtonManager, the Button* classes): a clip that takes hover,
/// press and click from ButtonManager and shows them through the symbol's "onMouse",
/// "offMouse" and "disable" labels.
/// </summary>
public class ButtonBase {
	/// <summary>ボタンの文言 (メッセージID)</summary>
	public static class ButtonLabel {
		public const int BUTTON_YES = 1;
		public const int BUTTON_NO = 2;
	}

	protected const int _DEFAULT_PRIO = 1000;
	// SE：システム用
	protected const int _SE_SYSTEM = 17;

	protected MovieClip _movie;
	protected int _prio = _DEFAULT_PRIO;
	protected int _id;
	protected bool _bEnable = true;
	protected bool _bOnMouse;
	protected bool _bGlobal;
	protected AsMouseCursor _onMouseType = AsMouseCursor.ARROW;

	protected ZnCallback.ButtonCallback _cbClick;
	protected ZnCallback.ButtonCallback _cbOn;
	protected ZnCallback.ButtonCallback _cbOff;
	protected ZnCallback.ButtonCallback _cbDown;

	public bool m_bSe = true;		// クリック時にSEを鳴らす
	public bool m_bDownSe = false;	// 押下時にSEを鳴らす (クリック時は鳴らさない)

	public ButtonBase() {
	}

	public ButtonBase(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc = null, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null) {
		construct(dispObj, clickFunc, onFunc, offFunc, downFunc);
	}

	protected void construct(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc = null, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null) {
		// A display object that is not a MovieClip leaves _movie null, and the button then takes
		// no input.
		_movie = dispObj as MovieClip;
		_cbClick = clickFunc;
		_cbOn = onFunc;
		_cbOff = offFunc;
		_cbDown = downFunc;
		_prio = _DEFAULT_PRIO;
		_bEnable = true;
		_bOnMouse = false;
	}

	//! 押されている状態を解く。クリップと呼び出し先は残す (Grandmenu は外したボタンをまた登録する)
	public virtual void release() {
		_bOnMouse = false;
	}

	public MovieClip movie { get { return _movie; } }
	public MovieClip getMc() { return _movie; }
	public string m_name { get { return _movie != null ? _movie.name : string.Empty; } }
	public int m_prio { get { return _prio; } }
	public int m_id { get { return _id; } }
	public void setId(int id) { _id = id; }
	public bool isGlobal() { return _bGlobal; }
	public bool isEnable() { return _bEnable; }
	public bool isOnMouse() { return _bOnMouse; }
	public bool isVisible() { return _movie != null && _movie.visible; }

	/// <summary>表示されていて操作対象になるか (親まで全て表示中)</summary>
	public bool isControl() {
		if (_movie == null) return false;
		// Walks up the parents, so a hidden container stops the button even when its own clip is
		// visible.
		for (DisplayObject d = _movie; d != null; d = d.parent) {
			if (!d.visible) return false;
		}
		return true;
	}

	public virtual void enable(bool bEnable) {
		_bEnable = bEnable;
		// Disabling drops the hover state, so the next enable starts from offMouse rather than a
		// stale onMouse.
		if (!bEnable) _bOnMouse = false;
		if (_movie != null) ZnUtils.StopLabel(_movie, bEnable ? "offMouse" : "disable");
	}

	public virtual void visible(bool bVisible) {
		if (_movie != null) _movie.visible = bVisible;
	}

	/// <summary>見た目の状態 (ラベル) だけを変える</summary>
	public void changeStatus(string label) {
		if (_movie != null) ZnUtils.StopLabel(_movie, label);
	}

	public void visibleAndEnable(bool bFlag) {
		visible(bFlag);
		enable(bFlag);
	}

	public void reset() {
		_bOnMouse = false;
	}

	//--------------------------------------------------
	// ButtonManager から呼ばれる
	//--------------------------------------------------
	public virtual bool clickButton(AsPoint pt) {
		// When disabled or without a clip, it returns false without calling anything, so the
		// caller sees the click as unhandled.
		if (!_bEnable || _movie == null) return false;
		_clickMouse(pt);
		return true;
	}

	public virtual bool downButton(AsPoint pt) {
		if (!_bEnable || _movie == null) return false;
		_downMouse(pt);
		return true;
	}

	public bool onButton(AsPoint pt) {
		if (!_bEnable || _movie == null) return false;
		// Only the first call while the pointer stays on fires the sound hook, the label and
		// _cbOn; repeated calls just return true.
		if (!_bOnMouse) {
			_bOnMouse = true;
			_onSe();
			_onMouse(pt);
			if (_cbOn != null) _cbOn(this, pt);
		}
		return true;
	}

	public void offButton(AsPoint pt) {
		// The label reset and _cbOff run once when hover ends, while _offMouse runs on every call.
		if (_bOnMouse) {
			_bOnMouse = false;
			_offOnce();
			if (_cbOff != null) _cbOff(this, pt);
		}
		_offMouse(pt);
	}

	//--------------------------------------------------
	// 派生で上書き
	//--------------------------------------------------
	protected virtual void _clickMouse(AsPoint pt) {
		// m_bDownSe moves the sound from click to press: when it is set, click is silent and
		// _downMouse plays the sound even when m_bSe is false.
		if (m_bSe && !m_bDownSe) AsSoundManager.getInstance().playSe(_SE_SYSTEM, 1.0f, 2, 0);
		if (_cbClick != null) _cbClick(this, pt);
	}

	protected virtual void _downMouse(AsPoint pt) {
		if (m_bDownSe) AsSoundManager.getInstance().playSe(_SE_SYSTEM, 1.0f, 2, 0);
		if (_cbDown != null) _cbDown(this, pt);
	}

	protected virtual void _onMouse(AsPoint pt) {
		InputManager.getInstance().mouseCursor(_onMouseType, false);
		if (_movie != null) ZnUtils.StopLabel(_movie, "onMouse");
	}

	protected virtual void _onSe() {
	}

	protected virtual void _offOnce() {
		// A disabled button keeps its disable label when the pointer leaves.
		if (_movie != null && _bEnable) ZnUtils.StopLabel(_movie, "offMouse");
	}

	protected virtual void _offMouse(AsPoint pt) {
	}
}
