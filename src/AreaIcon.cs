/// <summary>
/// Stands in for the missing kinds of the area map's icons (AreaIconBase.m_iconType) and of its
/// camps (AreaCampProfile.m_type: 1 a town).
/// </summary>
public static class AreaIcon
{
	public const int ID_CAMP = 0;
	public const int ID_TOWN = 1;
	public const int ID_DUNGEON = 2;
	public const int ID_BOSS = 3;
	public const int ID_QUEST = 4;
	public const int ID_CAMPMONSTERICON = 5;
	public const int ID_EXTRA = 8;
}
