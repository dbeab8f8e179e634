using System.Collections;

/// <summary>
/// Stands in for the missing flag entry of an area map (MiniAreaMap, AreaMapFlagManager): a flag id
/// and its value (0: not raised). The flag types tell a camp on a field from a dungeon, as
/// ConstDefine.AREA_TYPE_* do.
/// </summary>
public class AreaMapFlagData
{
	public static class AreaMapFlagType
	{
		public const int CAMP = ConstDefine.AREA_TYPE_FIELD;
		public const int DUNGEON = ConstDefine.AREA_TYPE_DUNGEON;
	}

	public int m_flagId { get; private set; }
	public int m_value { get; set; }

	public AreaMapFlagData(int flagId, int value)
	{
		m_flagId = flagId;
		m_value = value;
	}
}
