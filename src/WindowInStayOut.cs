using pumpkin.display;
using pumpkin.events;

/// <summary>
/// in / stay / out のラベルで開閉するウィンドウの基底
/// Written from its subclasses: _setWndMc gives the clip, _openCore plays "in" and ends in
/// _procEndOpen, close plays "out" and ends in _procEndClose. m_bClosed is true until the
/// window opens and again once it has closed.
/// </summary>
public class WindowInStayOut : EventDispatcher {
	protected MovieClip _wndMc;
	protected InStayOutClip _wndIsoc;
	protected int _inputType;
	protected int _openSe = -1;
	protected int _closeSe = -1;
	protected bool _bClosed = true;	// 開くまでは閉じている
	protected bool _bOpened;

	public WindowInStayOut(int inputLevel = 0) {
		_inputType = inputLevel;
	}

	public virtual void release() {
		if (_wndIsoc != null) {
			_wndIsoc.release();
			_wndIsoc = null;
		}
		_wndMc = null;
	}

	public virtual void control() {
	}

	public virtual bool m_bClosed { get { return _bClosed; } }
	public bool m_bOpened { get { return _bOpened; } }

	public virtual void close() {
		if (_bClosed || _wndIsoc == null) return;
		_startCloseAnim();
	}

	protected void _setWndMc(MovieClip mc) {
		if (_wndIsoc != null) _wndIsoc.release();
		_wndMc = mc;
		_wndIsoc = new InStayOutClip(mc);
	}

	protected void _openCore() {
		_bClosed = false;
		_bOpened = false;
		_startOpenAnim();
	}

	protected virtual void _startOpenAnim() {
		_bClosed = false;
		if (_openSe != -1) AsSoundManager.getInstance().playSe(_openSe, 1.0f, 2, 0);
		_procStartOpen();
		_wndIsoc.startIn(_cbEndOpenAnim, false);
	}

	protected virtual void _cbEndOpenAnim(InStayOutClip isoc) {
		_procEndOpen();
	}

	protected virtual void _startCloseAnim() {
		_procStartClose();
		if (_closeSe != -1) AsSoundManager.getInstance().playSe(_closeSe, 1.0f, 2, 0);
		_wndIsoc.startOut(_cbEndCloseAnim, false);
	}

	protected virtual void _cbEndCloseAnim(InStayOutClip isoc) {
		_procEndClose();
	}

	protected virtual void _procStartOpen() {
	}

	protected virtual void _procEndOpen() {
		_bOpened = true;
	}

	protected virtual void _procStartClose() {
		_bOpened = false;
	}

	protected virtual void _procEndClose() {
		_bOpened = false;
		_bClosed = true;
	}
}
