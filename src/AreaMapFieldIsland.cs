/// <summary>
/// Stands in for the missing field of an island area (area type 0): the area map's field as AreaMapField
/// keeps it.
/// </summary>
public class AreaMapFieldIsland : AreaMapField
{
	public AreaMapFieldIsland(AreaProfile areaProfile, ZnCallback.BoolCallback cbEnableUI) : base(areaProfile, cbEnableUI)
	{
	}
}
