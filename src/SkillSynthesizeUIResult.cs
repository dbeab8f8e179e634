/*
 * Shows the outcome of a synthesis. First a character message is built from the answer and
 * formatted with the base monster's nick and the selected skill name. Then, if the answer lists
 * removed equipment, an `EquipRemoveList` window follows. `setAnswer` and `notify` must both
 * happen before `open`, since the message reads `_answer` and `_status`. `control` drives
 * whichever window exists and polls the equipment list for `m_bEnd`. `m_ended` fires either when
 * the message closes with nothing removed or when the list ends.
 */
using pumpkin.display;
using System;
using System.Collections;

public class SkillSynthesizeUIResult : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>, ISkillSynthesizeUI
{
	private DisplayObjectContainer _parent;
	private SkillSynthesizeNetTaskResolveAnswer _answer;
	private SkillSynthesizeSelectMonsterStatus _status;
	private CharaWnd _mesWnd;
	private EquipRemoveList _equipRemoveListWindow;
	private bool _bSetuped;

	public event Action m_messageWindowClosed = delegate {};
	public event Action m_ended = delegate {};

	public SkillSynthesizeUIResult(DisplayObjectContainer parent)
	{
		this._parent = parent;
	}

	/// <summary>
	/// Used by `close`: it skips both windows and raises both events in order.
	/// </summary>
	private void _onWindowClosed()
	{
		this.m_messageWindowClosed();
		this.m_ended();
	}

	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		this._status = status;
	}

	public void release()
	{
		if (this._mesWnd != null) {
			this._mesWnd.release();
			this._mesWnd = null;
		}
		if (this._equipRemoveListWindow != null) {
			this._equipRemoveListWindow.release();
			this._equipRemoveListWindow = null;
		}
		this.m_messageWindowClosed = null;
		this.m_ended = null;
	}

	public void control()
	{
		if (this._mesWnd != null) {
			this._mesWnd.control();
		}
		if (this._equipRemoveListWindow != null) {
			this._equipRemoveListWindow.control();
			// Once the list reports its end, it is released and `m_ended` is raised within the
			// same `control` call.
			if (this._equipRemoveListWindow.m_bEnd) {
				this._equipRemoveListWindow.release();
				this._equipRemoveListWindow = null;
				this.m_ended();
			}
		}
	}

	public void open()
	{
		if (!this._bSetuped) {
			this._setup();
		}
		if (!ResourceManager.getInstance().isLoaded("Event/Chr/" + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"])) {
			ResourceManager.getInstance().load("Event/Chr/" + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"], new Action<ResourceManager.IResourceLoader>(this._cbLoaded), null, false);
		}
		else {
			this._createCharaWindow();
		}
	}

	public void enable(bool bEnable)
	{
		;
	}

	public void close()
	{
		this._onWindowClosed();
	}

	private void _setup()
	{
		this._bSetuped = true;
	}

	private void _createCharaWindow()
	{
		this._mesWnd = new CharaWnd(0, 49, null);
		this._mesWnd.setParentAndPos(this._parent, new AsPoint(CharaWnd.LARGE_R_CENTER_W, 550f));
		string str = MessageManager.getInstance().getMessage(SkillSynthesizeNetTaskResolveAnswerHelper.getMessageId(this._answer.m_answer));
		// The fetched message is the format string, followed by the nick and then the skill name
		// as arguments.
		str = Printf.printf(new object[]
		{
			str,
			this._status.m_baseMonster.m_nick,
			this._status.m_selectedSkillName
		});
		this._mesWnd.setMessage(new ArrayList {
			str
		}, 2, new ZnCallback.CharWndCallback(this._cbCharaWindowDecide), false);
	}

	private void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		this._createCharaWindow();
	}

	/// <summary>
	/// The message window is released before `m_messageWindowClosed` is raised. With 0 removed
	/// items `m_ended` fires here. With, say, 2 items the list window opens instead, and `m_ended`
	/// comes later from `control`.
	/// </summary>
	private void _cbCharaWindowDecide(CharaWnd wnd)
	{
		this._mesWnd.release();
		this._mesWnd = null;
		this.m_messageWindowClosed();
		if (this._answer.m_data.m_aEquipOffed.Count > 0) {
			this._equipRemoveListWindow = new EquipRemoveList(this._parent, this._answer.m_data.m_aEquipOffed.ToArray());
		}
		else {
			this.m_ended();
		}
	}

	public void setAnswer(SkillSynthesizeNetTaskResolveAnswer answer)
	{
		this._answer = answer;
	}
}
