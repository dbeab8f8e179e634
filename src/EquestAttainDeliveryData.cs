using System.Collections;

/// <summary>
/// Stands in for the missing delivery condition: bring m_numItem of the item m_dropItem to the
/// place m_placeSpec.
/// </summary>
public class EquestAttainDeliveryData : EquestAttainData
{
	public EquestAttainDeliveryData(Hashtable o)
	{
		m_attainType = ATTAIN_TYPE_DELIVERY;
		m_placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(o["placeId"]));
		m_dropItem = ItemSpec.getSpecFromId(AScomp.toInt(o["itemId"]));
		m_numItem = AScomp.toInt(o["num"]);
	}

	public PlaceSpec m_placeSpec { get; private set; }
	public ItemSpec m_dropItem { get; private set; }
	public int m_numItem { get; private set; }
}
