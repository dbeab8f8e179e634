using System.Collections;

/// <summary>
/// Stands in for the missing door camp (camp type 4): a way into another area; a click sends
/// command 7 with the camp's AreaMoveProfile.
/// </summary>
public class AreaCampDoor : AreaCamp
{
	public AreaCampDoor(AreaProfile areaProfile, AreaCampProfile profile, PriorityAreaMap priority, ClickCallback cbClick, ArrayList aRegistFileName)
		: base(areaProfile, profile, priority, cbClick, aRegistFileName)
	{
	}

	protected override int _getCommand()
	{
		return (_moveProfile != null) ? 7 : 14;
	}
}
