using System.Collections;

/// <summary>
/// Stands in for the missing manager of the world list (map/world_list.xml, which the home screen
/// loads ahead): for each world's area its unique name and its flags ("world" elements holding
/// "area" elements with "id" and "uniqueName", and "flag" elements with "id" and "value").
/// </summary>
public class AreaMapFlagManager
{
	public const string FILE_NAME = "map/world_list.xml";

	private static AreaMapFlagManager _instance = null;

	public static AreaMapFlagManager getInstance()
	{
		if (_instance == null) {
			_instance = new AreaMapFlagManager();
		}
		return _instance;
	}

	private XMLNode _findArea(int worldId, int areaId)
	{
		XMLNode root = ResourceManager.getInstance().createXml(FILE_NAME);
		foreach (XMLNode world in root.elements("world")) {
			if (AScomp.toInt(world.attribute("id")) != worldId) continue;
			foreach (XMLNode area in world.elements("area")) {
				if (AScomp.toInt(area.attribute("id")) == areaId) return area;
			}
		}
		return null;
	}

	//! 無いエリアは名前が空
	public WorldAreaInfo getWorldAreaInfo(int worldId, int areaId)
	{
		XMLNode area = _findArea(worldId, areaId);
		return new WorldAreaInfo(worldId, areaId, (area != null) ? AScomp.toString(area.attribute("uniqueName")) : string.Empty);
	}

	//! エリアのフラグ (AreaMapFlagData)
	public ArrayList getFlagDataArrayByArea(int worldId, int areaId)
	{
		ArrayList aData = new ArrayList();
		XMLNode area = _findArea(worldId, areaId);
		if (area != null) {
			foreach (XMLNode flag in area.elements("flag")) {
				aData.Add(new AreaMapFlagData(AScomp.toInt(flag.attribute("id")), AScomp.toInt(flag.attribute("value"))));
			}
		}
		return aData;
	}
}
