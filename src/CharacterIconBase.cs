using System.Collections;

/// <summary>
/// キャラクターアイコンの情報
/// Written from its callers (CharacterIconTable, which fills it from parameter/IconList.xml,
/// and the profile screens): one icon's id, name, file, list caption and reading.
/// </summary>
public class CharacterIconBase {
	public int m_Id { get; private set; }
	public string m_name { get; private set; }
	public string m_fileName { get; private set; }
	public string m_listName { get; private set; }
	public string m_kana { get; private set; }

	public void setObject(Hashtable o) {
		m_Id = AScomp.toInt(o["id"]);
		m_name = AScomp.toString(o["iconName"]);
		m_fileName = AScomp.toString(o["fileName"]);
		m_listName = AScomp.toString(o["listName"]);
		m_kana = AScomp.toString(o["kana"]);
	}
}
