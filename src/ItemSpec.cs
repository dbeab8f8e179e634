/// <summary>
/// アイテムの種別
/// Written from its callers: a category and an id within it. m_itemId packs both into one
/// number, the category in the upper 16 bits (seeds, category 3, are 196608 + id), and
/// getSpecFromId unpacks it.
/// </summary>
public class ItemSpec {
	public int m_category;
	public int m_id;

	public ItemSpec(int category, int id) {
		m_category = category;
		m_id = id;
	}

	public int m_itemId { get { return (m_category << 16) | (m_id & 0xFFFF); } }

	public static ItemSpec getSpecFromId(int itemId) {
		return new ItemSpec(itemId >> 16, itemId & 0xFFFF);
	}

	public ItemSpec clone() {
		return new ItemSpec(m_category, m_id);
	}

	public bool isEqual(ItemSpec spec) {
		return spec != null && spec.m_category == m_category && spec.m_id == m_id;
	}
}
