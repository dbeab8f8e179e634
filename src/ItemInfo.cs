/// <summary>
/// An item lying on the battle field: gold (m_numGold), a treasure box, or an item of the
/// inventory (m_spec), with the id the server gave it (m_uniqueId).
/// </summary>
public class ItemInfo
{
	public int m_uniqueId;
	public ItemSpec m_spec;
	public bool m_bGold;
	public int m_numGold;
	public bool m_bTreasure;

	public ItemInfo(int uniqueId, ItemSpec spec, bool bGold, int numGold, bool bTreasure)
	{
		m_uniqueId = uniqueId;
		m_spec = spec;
		m_bGold = bGold;
		m_numGold = numGold;
		m_bTreasure = bTreasure;
	}
}
