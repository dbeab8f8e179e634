/*
 * Reads one camp from XML: id, name and type attributes, then each CampNext child's id attribute,
 * kept as strings in m_aNext in document order.
 */
using System.Collections;

public class AreaMapCampParam
{
	public int m_id;

	public string m_name;

	public int m_type;

	public ArrayList m_aNext;

	public AreaMapCampParam(XMLNode xml)
	{
		m_id = AScomp.toInt(xml.attribute("id"));
		m_name = xml.attribute("name");
		m_type = AScomp.toInt(xml.attribute("type"));
		m_aNext = new ArrayList();
		XMLNodeList xMLNodeList = xml.elements("CampNext");
		for (int count = xMLNodeList.length(), num = 0; num < count; num++)
		{
			XMLNode xMLNode = xMLNodeList[num] as XMLNode;
			m_aNext.Add(xMLNode.attribute("id"));
		}
	}
}
