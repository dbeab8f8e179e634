using pumpkin.display;

/// <summary>
/// フェーズで動く画面の基底
/// Written from its subclasses (the reference book's list views): _step(phase) runs the
/// phase's step once and control runs its control each frame. The base phases are 0 none,
/// 2 in, 3 idle, 4 out and 5 destroy, after which m_bIsDestroy is true; subclasses put their
/// own phases into _aPhaseSteps and _aPhaseControls.
/// </summary>
public class BaseView : Sprite {
	protected const int _PHASE_NUM = 64;

	protected ZnCallback.DefaultCallback[] _aPhaseSteps = new ZnCallback.DefaultCallback[_PHASE_NUM];
	protected ZnCallback.DefaultCallback[] _aPhaseControls = new ZnCallback.DefaultCallback[_PHASE_NUM];
	protected int _phase;
	private bool _bDestroy;

	public BaseView() {
		_aPhaseSteps[0] = _stepNone;		_aPhaseControls[0] = _controlNone;
		_aPhaseSteps[2] = _stepIn;			_aPhaseControls[2] = _controlIn;
		_aPhaseSteps[3] = _stepIdle;		_aPhaseControls[3] = _controlIdle;
		_aPhaseSteps[4] = _stepOut;			_aPhaseControls[4] = _controlOut;
		_aPhaseSteps[5] = _stepDestroy;		_aPhaseControls[5] = _controlDestroy;
	}

	public bool m_bIsDestroy { get { return _bDestroy; } }

	public virtual void release() {
		if (parent != null) parent.removeChild(this);
	}

	public virtual bool control() {
		ZnCallback.DefaultCallback func = _aPhaseControls[_phase];
		if (func != null) func();
		return !_bDestroy;
	}

	protected void _step(int phase) {
		_phase = phase;
		ZnCallback.DefaultCallback func = _aPhaseSteps[phase];
		if (func != null) func();
	}

	/// <summary>全角にした文字を入れる</summary>
	protected void _setZenText(DisplayObject textObj, string text, string addText, bool bRubi, bool bAutoSize) {
		TextControl.setText(textObj, ZnUtils.str2zenkaku(text) + addText, bRubi, bAutoSize);
	}

	protected virtual void _stepNone() {}
	protected virtual void _controlNone() {}
	protected virtual void _stepIn() {}
	protected virtual void _controlIn() {}
	protected virtual void _stepIdle() {}
	protected virtual void _controlIdle() {}
	protected virtual void _stepOut() {}
	protected virtual void _controlOut() {}
	protected virtual void _stepDestroy() { _bDestroy = true; }
	protected virtual void _controlDestroy() {}
}
