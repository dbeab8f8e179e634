using System.Collections;

/// <summary>
/// Stands in for the missing hunt condition: defeat m_numMons monsters of m_monsId on the road
/// m_fieldSpec.
/// </summary>
public class EquestAttainHuntData : EquestAttainData
{
	public EquestAttainHuntData(Hashtable o)
	{
		m_attainType = ATTAIN_TYPE_HUNT;
		m_monsId = AScomp.toInt(o["monsId"]);
		m_numMons = AScomp.toInt(o["num"]);
		m_fieldSpec = new FieldSpec(AScomp.toInt(o["world"]), AScomp.toInt(o["area"]), AScomp.toInt(o["fromBase"]), AScomp.toInt(o["toBase"]));
	}

	public int m_monsId { get; private set; }
	public int m_numMons { get; private set; }
	public FieldSpec m_fieldSpec { get; private set; }
}
