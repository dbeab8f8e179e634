using System.Collections.Generic;

/// <summary>
/// Stands in for the missing list of the world's roads, read from parameter/areaCampList.xml
/// (which the home screen loads ahead): each "road" element is an AreaRoiuteListParam.
/// </summary>
public class AreaCampList
{
	public const string FILE_NAME = "parameter/areaCampList.xml";

	private Dictionary<int, AreaRoiuteListParam> _aRoad;

	//! 道の情報(無ければ null)
	public AreaRoiuteListParam getRoadParam(int id)
	{
		if (_aRoad == null) {
			_aRoad = new Dictionary<int, AreaRoiuteListParam>();
			XMLNode xml = ResourceManager.getInstance().createXml(FILE_NAME);
			foreach (XMLNode road in xml.elements("road")) {
				AreaRoiuteListParam param = new AreaRoiuteListParam(road);
				_aRoad[param.m_id] = param;
			}
		}
		AreaRoiuteListParam ret;
		return _aRoad.TryGetValue(id, out ret) ? ret : null;
	}
}
