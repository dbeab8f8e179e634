using System.Collections;

/// <summary>
/// Stands in for the missing move condition: reach the place m_placeSpec.
/// </summary>
public class EquestAttainMoveData : EquestAttainData
{
	public EquestAttainMoveData(Hashtable o)
	{
		m_attainType = ATTAIN_TYPE_MOVE;
		m_placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(o["placeId"]));
	}

	public PlaceSpec m_placeSpec { get; private set; }
}
