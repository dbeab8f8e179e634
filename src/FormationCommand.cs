using System.Collections;
using pumpkin.display;

/// <summary>
/// The formation commands of a quest battle: "go" sends the party forward at a dash, "gather"
/// pulls it back to the carriage (CreatureManager.TACTICAL_GO / TACTICAL_GATHER, handed to the
/// callback). m_bFastDashMode tells whether the last command was "go". Its clip also carries the
/// strategy ring (m_commandMc).
/// </summary>
public class FormationCommand
{
	public const string SWF_PATH = "BattleFormation/BattleFormation.swf";

	protected MovieClip _commandMc;
	protected ButtonBase _goButton;
	protected ButtonBase _gatherButton;
	protected ZnCallback.IntCallback _cbCommand;
	protected ZnCallback.DefaultCallback _cbDash;
	protected bool _bEnable = true;
	protected bool _bEventMode;
	protected bool _bFastDashMode;

	public FormationCommand(ZnCallback.IntCallback cbCommand, DisplayObjectContainer parent)
	{
		_cbCommand = cbCommand;
		_commandMc = ResourceManager.getInstance().createResource("FormationCommandMc", SWF_PATH);
		parent.addChild(_commandMc);
		_goButton = new ButtonBase(_commandMc.getChildByName("goBtn"), (b, p) => command(CreatureManager.TACTICAL_GO));
		_gatherButton = new ButtonBase(_commandMc.getChildByName("gatherBtn"), (b, p) => command(CreatureManager.TACTICAL_GATHER));
		_update();
	}

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList(new string[] { SWF_PATH });
	}

	public void release()
	{
		if (_goButton != null) { _goButton.release(); _goButton = null; }
		if (_gatherButton != null) { _gatherButton.release(); _gatherButton = null; }
		if (_commandMc != null && _commandMc.parent != null) _commandMc.parent.removeChild(_commandMc);
		_commandMc = null;
		_cbCommand = null;
		_cbDash = null;
	}

	public MovieClip m_commandMc { get { return _commandMc; } }
	public bool m_bFastDashMode { get { return _bFastDashMode; } }
	public bool m_bVisible {
		get { return _commandMc != null && _commandMc.visible; }
		set { if (_commandMc != null) _commandMc.visible = value; }
	}

	public void control() { }

	public void setEnable(bool bEnable) { _bEnable = bEnable; _update(); }
	public void setEventMode(bool bEventMode) { _bEventMode = bEventMode; _update(); }
	public void show(bool bShow) { m_bVisible = bShow; }
	public void setDashCallback(ZnCallback.DefaultCallback cbDash) { _cbDash = cbDash; }

	public void eventDashButtonLight(bool bLight)
	{
		if (_commandMc != null) ZnUtils.StopLabel(_commandMc.getChildByName("goBtn"), bLight ? "light" : "normal");
	}

	public void forceDefauleButton()
	{
		if (_commandMc == null) return;
		ZnUtils.StopLabel(_commandMc.getChildByName("goBtn"), "normal");
		ZnUtils.StopLabel(_commandMc.getChildByName("gatherBtn"), "normal");
	}

	/// <summary>
	/// Gives a command, when the buttons are enabled and no event holds them.
	/// </summary>
	public bool command(int tacticsId)
	{
		if (!_bEnable || _bEventMode) return false;
		_bFastDashMode = tacticsId == CreatureManager.TACTICAL_GO;
		if (_cbCommand != null) _cbCommand(tacticsId);
		if (_cbDash != null) _cbDash();
		return true;
	}

	protected void _update()
	{
		bool b = _bEnable && !_bEventMode;
		if (_goButton != null) _goButton.enable(b);
		if (_gatherButton != null) _gatherButton.enable(b);
	}
}
