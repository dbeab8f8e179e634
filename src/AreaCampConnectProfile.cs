using System.Collections;

/// <summary>
/// Stands in for the missing connection of a camp: the camp it leads to, the road between them
/// and the road's condition bits (AreaCampProfile's CAMP_* values; 4 marks a new road).
/// </summary>
public class AreaCampConnectProfile : ProfileBase
{
	public int m_id { get; private set; }
	public int m_routeId { get; private set; }
	public int m_condition { get; set; }

	public override void setProfile(Hashtable objectData)
	{
		m_id = AScomp.toInt(objectData["id"]);
		m_routeId = AScomp.toInt(objectData["routeId"]);
		m_condition = AScomp.toInt(objectData["condition"]);
	}
}
