/*
 * Shows a character window with one message chosen from a network task answer. `setNetTaskAnswer`
 * must be called before `open`, because `_openCharaWindow` reads `_answer.m_answer` to pick the
 * message id. `open` releases any previous window, loads the character asset if needed, then
 * builds a new `CharaWnd` under the parent. When the window closes, `m_windowClosed` is raised and
 * the window is released.
 */
using pumpkin.display;
using System;
using System.Collections;

public class SkillSynthesizeUINetWarning : ISkillSynthesizeUI
{
	private DisplayObjectContainer _parent;
	private CharaWnd _window;
	private SkillSynthesizeNetTaskResolveAnswer _answer;

	public event Action m_windowClosed = delegate {};

	public SkillSynthesizeUINetWarning(DisplayObjectContainer parent)
	{
		this._parent = parent;
	}

	private static readonly AsPoint _WINDOW_POINT = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 550f);

	private void _charaWindowClosed(CharaWnd window)
	{
		m_windowClosed();
		this._window.release();
		this._window = null;
	}

	public void release()
	{
		if (this._window != null) {
			this._window.release();
			this._window = null;
		}
		this._parent = null;
		this.m_windowClosed = null;
	}

	public void control()
	{
		if (this._window != null) {
			this._window.control();
		}
	}

	public void open()
	{
		// Releases an earlier window; the field is replaced when the new window is built.
		if (this._window != null) {
			this._window.release();
		}
		// With the asset already loaded, the window is built at once with a null loader; otherwise
		// it is built from the load callback.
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
		if (this._window != null) {
			this._window.close(null);
		}
	}

	public void setNetTaskAnswer(SkillSynthesizeNetTaskResolveAnswer answer)
	{
		this._answer = answer;
	}

	private void _openCharaWindow(ResourceManager.IResourceLoader loader)
	{
		// A one-element list, so the window shows just this message.
		ArrayList aMessage = new ArrayList {
			MessageManager.getInstance().getMessage(SkillSynthesizeNetTaskResolveAnswerHelper.getMessageId(this._answer.m_answer))
		};
		this._window = new CharaWnd(0, 49, null);
		this._window.setParentAndPos(this._parent, SkillSynthesizeUINetWarning._WINDOW_POINT);
		this._window.setMessage(aMessage, 2, new ZnCallback.CharWndCallback(this._charaWindowClosed), false);
	}
}
