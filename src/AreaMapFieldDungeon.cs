/// <summary>
/// Stands in for the missing field of a dungeon area (the other area types): the area map's field as AreaMapField
/// keeps it.
/// </summary>
public class AreaMapFieldDungeon : AreaMapField
{
	public AreaMapFieldDungeon(AreaProfile areaProfile, ZnCallback.BoolCallback cbEnableUI) : base(areaProfile, cbEnableUI)
	{
	}
}
