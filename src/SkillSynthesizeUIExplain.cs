/*
 * Shows an explanatory character window. `open` loads the character asset if needed, then creates
 * or reuses a `CharaWnd`, places it under the parent given to `initialize` and gives it a fixed
 * list of messages. When the window reports that it has closed, the class raises `m_windowClosed`
 * and releases the window. `initialize` must run before `open` so the window has a parent, and
 * `control` drives the window while it exists.
 */
using pumpkin.display;
using System;
using System.Collections;

public class SkillSynthesizeUIExplain : ISkillSynthesizeUI
{
	/// <summary>
	/// The message text is split on "@\n" once, when the type is first used, and each piece becomes
	/// one entry of the list passed to `setMessage`.
	/// </summary>
	private static readonly ArrayList _MESSAGE = AScomp.split(MessageManager.getInstance().getMessage(2600), "@\n");
	private static readonly AsPoint _WINDOW_POSITION = new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), AScomp.toFloat(568f));

	private CharaWnd _charaWnd;
	private DisplayObjectContainer _parent;
	private bool _isYes;

	public event Action m_windowClosed = delegate {};

	public SkillSynthesizeUIExplain()
	{
		;
	}

	/// <summary>
	/// Handlers run before the window is released, and clearing the field makes the next `open`
	/// build a new window.
	/// </summary>
	private void _charaWindowClosed(CharaWnd wnd)
	{
		m_windowClosed();
		this._charaWnd.release();
		this._charaWnd = null;
	}

	public void initialize(DisplayObjectContainer parent)
	{
		this._parent = parent;
	}

	public void release()
	{
		if (this._charaWnd != null) {
			this._charaWnd.release();
			this._charaWnd = null;
		}
		this._parent = null;
		this.m_windowClosed = null;
	}

	public void control()
	{
		if (this._charaWnd != null) {
			this._charaWnd.control();
		}
	}

	public void open()
	{
		// When the asset is not loaded, `_openCharaWindow` runs as the load callback; otherwise it
		// runs at once with a null loader, which it does not read.
		if (!ResourceManager.getInstance().isLoaded("Event/Chr/" + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"])) {
			ResourceManager.getInstance().load("Event/Chr/" + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"], new Action<ResourceManager.IResourceLoader>(this._openCharaWindow), null, false);
		}
		else {
			this._openCharaWindow(null);
		}
	}

	public void enable(bool bEnable)
	{
		;
	}

	public void close()
	{
		if (this._charaWnd != null) {
			this._charaWnd.close(null);
		}
	}

	private void _openCharaWindow(ResourceManager.IResourceLoader loader)
	{
		// Reuses the existing window if `open` is called again before the close callback has
		// cleared it.
		if (this._charaWnd == null) {
			this._charaWnd = new CharaWnd(0, 745, null);
		}
		this._charaWnd.changeCharacter(42);
		this._charaWnd.changeWindow(0);
		this._charaWnd.setParentAndPos(this._parent, SkillSynthesizeUIExplain._WINDOW_POSITION);
		this._charaWnd.setMessage(SkillSynthesizeUIExplain._MESSAGE, 2, new ZnCallback.CharWndCallback(this._charaWindowClosed), false);
	}
}
