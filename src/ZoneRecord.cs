using System.Collections;

/// <summary>
/// Stands in for the missing zone entry of map/zone_list.xml (ZoneListXmlManager): the world, area
/// and zone ids (attributes as the reference book's BelongZone nodes name them) and the ids of the
/// monsters met there (the Monster child nodes' id).
/// </summary>
public class ZoneRecord
{
	public int m_worldId { get; private set; }
	public int m_areaId { get; private set; }
	public int m_zoneId { get; private set; }
	public ArrayList m_aMonsId { get; private set; }

	public ZoneRecord(XMLNode xml)
	{
		m_worldId = AScomp.toInt(xml.attribute("worldId"));
		m_areaId = AScomp.toInt(xml.attribute("areaId"));
		m_zoneId = AScomp.toInt(xml.attribute("zoneId"));
		m_aMonsId = new ArrayList();
		foreach (XMLNode mons in xml.GetNodeList("Monster"))
		{
			m_aMonsId.Add(AScomp.toInt(mons.attribute("id")));
		}
	}
}
