/// <summary>
/// Stands in for the missing entry of the area camp list (parameter/areaCampList.xml): the place
/// it stands for ("place", a place id) and its name. AreaRoiuteListParam adds a road's camps.
/// </summary>
public class AreaCampListParam
{
	public AreaCampListParam(XMLNode xml)
	{
		m_place = PlaceSpec.getSpecFromId(AScomp.toInt(xml.attribute("place")));
		m_name = AScomp.toString(xml.attribute("name"));
	}

	public PlaceSpec m_place { get; private set; }
	public string m_name { get; private set; }
}
