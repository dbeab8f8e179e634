/*
 * Builds the window from the SWF when constructed, fills in its two texts and adds it, hidden, to
 * the parent. openWindow then shows it, opens its own input level and a button manager, and plays
 * the in-animation. The OK button is registered only after that animation ends. Pressing it
 * removes the button before the out-animation starts, so it acts once. The end of the
 * out-animation closes the input level and sets _bEnd, which control() reports. release can be
 * called at any stage, because each part is null-checked before it is torn down.
 */
using pumpkin.display;

/// <summary>
/// Stands in for the missing pop-up of the event scripts (OPENINSTAYOUTPOP): an information text
/// and one button; openWindow plays it in, the button plays it out, and control() turns false
/// once it is out.
/// </summary>
public class PopInStayOutWindow
{
	private const string _SWF = "Event/popInStayOutWindow.swf";
	/// <summary>
	/// Input level used only by this window: opened in openWindow and closed only when the
	/// out-animation finishes.
	/// </summary>
	private const int _INPUT_LEVEL = 9;

	private MovieClip _windowMc;
	private InStayOutClip _inStayOut;
	private ButtonManager _buttonManager;
	private ButtonBase _button;
	private bool _bEnd = false;

	public PopInStayOutWindow(DisplayObjectContainer parent, string infoText, string buttonText)
	{
		_windowMc = ResourceManager.getInstance().createResource("popInStayOutWindowMc", _SWF);
		TextControl.setText(_windowMc.getChildByTree("windowSetMc.infoText.textDt"), infoText);
		TextControl.setText(_windowMc.getChildByTree("windowSetMc.okBtn.textDt"), buttonText);
		parent.addChild(_windowMc);
		// Stays hidden until openWindow, so the window can be built ahead of time.
		_windowMc.visible = false;
	}

	public void openWindow()
	{
		_windowMc.visible = true;
		InputManager.getInstance().startTypeLevel(_INPUT_LEVEL);
		_buttonManager = new ButtonManager();
		_buttonManager.initialize(_INPUT_LEVEL);
		_buttonManager.enable(true);
		_button = new ButtonBase(_windowMc.getChildByTree("windowSetMc.okBtn") as MovieClip, delegate(ButtonBase button, AsPoint pt) {
			// The button is deleted before the out-animation starts, so a second press during it
			// finds nothing registered.
			_buttonManager.delButton(_button, true);
			_button = null;
			_inStayOut.startOut(delegate(InStayOutClip a) {
				InputManager.getInstance().endTypeLevel(_INPUT_LEVEL);
				_bEnd = true;
			});
		});
		_inStayOut = new InStayOutClip(_windowMc, false);
		_inStayOut.startIn(delegate(InStayOutClip a) {
			// Registering waits for the in-animation to end, so presses during it are not taken.
			// The check skips registering if _button has already been cleared.
			if (_button != null) _buttonManager.addButton(_button);
		}, false);
	}

	//! 閉じ終わったら false
	public bool control()
	{
		return !_bEnd;
	}

	public void release()
	{
		if (_button != null && _buttonManager != null) _buttonManager.delButton(_button, true);
		_button = null;
		if (_buttonManager != null) _buttonManager.finalize();
		_buttonManager = null;
		if (_inStayOut != null) _inStayOut.release();
		_inStayOut = null;
		if (_windowMc != null && _windowMc.parent != null) _windowMc.parent.removeChild(_windowMc);
		_windowMc = null;
	}
}
