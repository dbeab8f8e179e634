/// <summary>
/// Stands in for the missing kinds of the bases on the area map.
/// </summary>
public static class AreaBaseProfile
{
	public const int ICON_TYPE_CAMP = AreaIcon.ID_CAMP;
}
