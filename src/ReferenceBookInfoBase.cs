/// <summary>
/// 図鑑の 1 項目
/// Written from its callers (the catalog's list, its rows, the sorters and the detail view):
/// the entry's id and book number, its name and reading, when it was first found and whether
/// it is new; a "hatena" entry is one not found yet, shown without its name.
/// </summary>
public class ReferenceBookInfoBase
{
	public int m_id;
	public int m_number;
	public string m_name = string.Empty;
	public string m_kana = string.Empty;
	public int m_bornTime;
	public bool m_bIsNew;
	public bool m_bIsHatena;

	public virtual bool isMonster() { return false; }
}
