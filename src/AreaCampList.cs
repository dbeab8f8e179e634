using System.Collections.Generic;

/// <summary>
/// Stands in for the missing list of the world's camps and roads, read from
/// parameter/areaCampList.xml (which the home screen loads ahead): each "camp" element is an
/// AreaCampListParam (a place the wing flies to), each "road" element an AreaRoiuteListParam.
/// </summary>
public class AreaCampList
{
	public const string FILE_NAME = "parameter/areaCampList.xml";

	private Dictionary<int, AreaRoiuteListParam> _aRoad;
	private List<AreaCampListParam> _aCamp;

	private void _load()
	{
		if (_aRoad != null) return;
		_aRoad = new Dictionary<int, AreaRoiuteListParam>();
		_aCamp = new List<AreaCampListParam>();
		XMLNode xml = ResourceManager.getInstance().createXml(FILE_NAME);
		foreach (XMLNode road in xml.elements("road")) {
			AreaRoiuteListParam param = new AreaRoiuteListParam(road);
			_aRoad[param.m_id] = param;
		}
		foreach (XMLNode camp in xml.elements("camp")) {
			_aCamp.Add(new AreaCampListParam(camp));
		}
	}

	//! 拠点の一覧
	public List<AreaCampListParam> m_aCamp
	{
		get { _load(); return _aCamp; }
	}

	//! 道の情報(無ければ null)
	public AreaRoiuteListParam getRoadParam(int id)
	{
		_load();
		AreaRoiuteListParam ret;
		return _aRoad.TryGetValue(id, out ret) ? ret : null;
	}
}
