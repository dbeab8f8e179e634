using System.Collections;

/// <summary>
/// Stands in for the missing camp in the field (camp type 3): a waypoint on the roads, which a
/// click only brings into view.
/// </summary>
public class AreaCampInField : AreaCamp
{
	public AreaCampInField(AreaProfile areaProfile, AreaCampProfile profile, PriorityAreaMap priority, ClickCallback cbClick, ArrayList aRegistFileName)
		: base(areaProfile, profile, priority, cbClick, aRegistFileName)
	{
	}
}
