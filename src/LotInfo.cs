using System.Collections;

/// <summary>
/// Stands in for the missing lot table (HomeMonsterIcon): the odds of each entry out of a total, and
/// the result when the draw falls past every entry.
/// </summary>
public class LotInfo
{
	public ArrayList m_aProb;
	public int m_total;
	public int m_default;

	public LotInfo(ArrayList aProb, int total, int defaultResult)
	{
		m_aProb = aProb;
		m_total = total;
		m_default = defaultResult;
	}
}
