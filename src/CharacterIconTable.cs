/*
 * Loads icon entries from an XML parameter file into one static list shared by every instance,
 * then answers lookups by id or name with linear scans over that list. LoadData starts the load,
 * and its callback builds the list. m_isEnd reports true once the list exists, so the static
 * lookups need that first. Building a new instance resets the list to null until the next load
 * completes.
 */
using System.Collections.Generic;

public class CharacterIconTable
{
    //! アイコンが無いときのID (TeamBasicInfo が未読込のアイコンに使う -1).
    public const int NO_CHARACTER_ICON_ID = -1;

    private static System.Collections.ArrayList _aIconTable;

    public CharacterIconTable()
    {
        // This clears the shared static table, so m_isEnd goes back to false for all callers.
        _aIconTable = null;
    }

    public static bool m_isEnd
    {
        get { return (_aIconTable != null); }
    }

    public static string m_characterBigIconPath
	{
		get {return "UserSymbol/symbol_L/";}
	}

    public void LoadData()
    {
        XmlLoader xmlLoader = new XmlLoader();
        xmlLoader.load("parameter/IconList.xml", new XmlLoader.CallbackFunc(_cbEndLoadXml));
    }

    public static List<int> GetCharacterIconIdAll()
	{
		List<int> idList = new List<int>();
		foreach(CharacterIconBase icon in _aIconTable){
			idList.Add(icon.m_Id);
		}
		return idList;
	}
    /// <summary>
    /// The first entry with a matching id wins, so duplicate ids resolve to the earlier XML
    /// element.
    /// </summary>
    public static CharacterIconBase GetCharacterIcon(int iconId)
	{
		foreach(CharacterIconBase icon in _aIconTable){
			if(icon.m_Id == iconId){
				return icon;
			}
		}
		return null;
	}
    public static CharacterIconBase GetCharacterIconByName(string name)
	{
		foreach(CharacterIconBase icon in _aIconTable){
			if(icon.m_name == name){
				return icon;
			}
		}
		return null;
	}
	/// <summary>
	/// An unmatched id yields string.Empty rather than null.
	/// </summary>
	public static string GetIconFileName(int iconId)
	{
		foreach(CharacterIconBase icon in _aIconTable){
			if(icon.m_Id == iconId){
				return icon.m_fileName;
			}
		}
		return string.Empty;
	}
    protected void _cbEndLoadXml(XmlLoader loader)
    {
		
        XMLNode xmlNode = loader.m_xml;

        // Each load replaces any earlier table with a new list, in element order.
        _aIconTable = new System.Collections.ArrayList();
        XMLNodeList xmlList = xmlNode.elements();
        foreach (XMLNode xml in xmlList)
        {
            CharacterIconBase setData = new CharacterIconBase();
            setData.setObject(_xmlToObject(xml) as System.Collections.Hashtable);
            _aIconTable.Add(setData);
        }
    }
    /// <summary>
    /// Copies five attributes of one element into a hashtable under the keys handed to
    /// CharacterIconBase.setObject.
    /// </summary>
    protected object _xmlToObject(XMLNode xml)
    {
        System.Collections.Hashtable sendData = new System.Collections.Hashtable();
        sendData["id"] = xml["@id"];
        sendData["iconName"] = xml["@iconName"];
        sendData["fileName"] = xml["@fileName"];
        sendData["listName"] = xml["@listName"];
        sendData["kana"] = xml["@kana"];

        return sendData;
    }
}
