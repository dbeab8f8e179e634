using pumpkin.display;

/// <summary>
/// The team skill icons shown at a quest's start: the team skill and the special team skill, each
/// only when the party has it. startIn brings them in; reserveOut sends them out once they have
/// come in.
/// </summary>
public class BattleTeamSkillIcon
{
	protected MovieClip _mc;
	protected bool _bReserveOut;
	protected bool _bPause;

	public BattleTeamSkillIcon(DisplayObjectContainer parent, bool bTeamSkill, bool bSpTeamSkill)
	{
		_mc = ResourceManager.getInstance().createResource("TeamSkillIconMc", TeamSkillIcon.SWF_RESOURCE_PATH);
		parent.addChild(_mc);
		DisplayObject teamMc = _mc.getChildByNameNullable("teamSkillMc");
		if (teamMc != null) teamMc.visible = bTeamSkill;
		DisplayObject spMc = _mc.getChildByNameNullable("spTeamSkillMc");
		if (spMc != null) spMc.visible = bSpTeamSkill;
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
	}

	public bool m_bReserveOut { get { return _bReserveOut; } }

	public void startIn()
	{
		_bReserveOut = false;
		if (_mc != null) ZnUtils.playLabel(_mc, "in");
	}

	public void reserveOut()
	{
		_bReserveOut = true;
	}

	public void pause(bool bPause)
	{
		_bPause = bPause;
		if (_mc != null) ZnUtils.pauseMc(_mc, bPause);
	}

	public void control()
	{
		if (_bPause || _mc == null || !_bReserveOut) return;
		if (_mc.currentLabel != "out") {
			ZnUtils.playLabel(_mc, "out");
		}
	}
}
