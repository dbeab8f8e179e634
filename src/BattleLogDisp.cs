/*
 * Keeps the messages in _aMessage. Each addMessage appends one, drops the oldest until at most
 * three remain, and rewrites the whole text field. control does nothing, so the text changes only
 * on addMessage and reset.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// The battle's message log: the last _MAX_LINE messages, newest at the bottom, written into the
/// log clip's text field.
/// </summary>
public class BattleLogDisp : IBattleLogDisp
{
	protected const int _MAX_LINE = 3;

	protected MovieClip _mc;
	protected ArrayList _aMessage = new ArrayList();

	public BattleLogDisp(DisplayObjectContainer parent)
	{
		_mc = ResourceManager.getInstance().createResource("BattleLogMc", getSwfPath());
		parent.addChild(_mc);
	}

	public static string getSwfPath()
	{
		return "UserInterface/UI_HUD.swf";
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
	}

	public void reset()
	{
		_aMessage.Clear();
		_draw();
	}

	public void control() { }

	public void show(bool bShow)
	{
		if (_mc != null) _mc.visible = bShow;
	}

	public void addMessage(string mes)
	{
		_aMessage.Add(mes);
		// Example: the fourth message removes the first, leaving messages 2, 3 and 4.
		while (_aMessage.Count > _MAX_LINE) {
			_aMessage.RemoveAt(0);
		}
		_draw();
	}

	/// <summary>
	/// Returns a copy, so callers cannot alter the log.
	/// </summary>
	public ArrayList m_aMessage { get { return new ArrayList(_aMessage); } }

	protected void _draw()
	{
		if (_mc == null) return;
		DisplayObject textMc = _mc.getChildByNameNullable("textMc");
		if (textMc != null) {
			// Joined in the order they were added, so the newest message is the last line.
			TextControl.setText(textMc, string.Join("\n", (string[])_aMessage.ToArray(typeof(string))));
		}
	}
}
