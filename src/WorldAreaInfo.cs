/// <summary>
/// Stands in for the missing entry of the world list (map/world_list.xml): a world's area and the
/// unique name of its clip on the world map.
/// </summary>
public class WorldAreaInfo
{
	public WorldAreaInfo(int worldId, int areaId, string uniqueName)
	{
		m_worldId = worldId;
		m_areaId = areaId;
		m_uniqueName = uniqueName;
	}

	public int m_worldId { get; private set; }
	public int m_areaId { get; private set; }
	public string m_uniqueName { get; private set; }
}
