/// <summary>
/// Stands in for the missing recovery point of the map (a place the party can return to from a
/// dungeon): its place id and area name.
/// </summary>
public class AreaMapRecoveryInfo
{
	public AreaMapRecoveryInfo(int placeId, string areaName)
	{
		m_placeId = placeId;
		m_areaName = areaName;
	}

	public int m_placeId { get; private set; }
	public string m_areaName { get; private set; }
}
