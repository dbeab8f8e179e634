using System.Collections;

/// <summary>
/// Stands in for the missing jump camp (camp type 5): a click sends command 10, which flies the
/// party to the camp of the camp's AreaMoveProfile.
/// </summary>
public class AreaCampGoto : AreaCamp
{
	public AreaCampGoto(AreaProfile areaProfile, AreaCampProfile profile, PriorityAreaMap priority, ClickCallback cbClick, ArrayList aRegistFileName)
		: base(areaProfile, profile, priority, cbClick, aRegistFileName)
	{
	}

	protected override int _getCommand()
	{
		return (_moveProfile != null) ? 10 : 14;
	}
}
