/// <summary>
/// Builds one owned character icon from a hashtable record. The id and get date come from the
/// record, and the file name, name, kana and message are copied from the icon table entry for that
/// id. The message takes the entry's list name. When the table has no entry, those four text fields
/// keep their earlier values, which are null on a fresh object.
/// </summary>
public class PlayerProfileCharacterIconData
{
    int _iconId;
    string _fileName;
    string _name;
    string _message;
    string _kana;
    int _getDate;

    public PlayerProfileCharacterIconData()
    {
    }

    //プロパティ--------------------
    public int m_iconId { get { return _iconId; } }
    public string m_name { get { return _name; } }
    public string m_fileName { get{ return _fileName; } }
    public string m_message { get{ return _message; } }
    public string m_kana { get{ return _kana; } }
    public int m_getDate { get { return _getDate; } }

    public void setCharacterIcon(System.Collections.Hashtable o)
    {
        _iconId = AScomp.toInt(o["id"]);
        _getDate = AScomp.toInt(o["getDate"]);

        CharacterIconBase iconData = CharacterIconTable.GetCharacterIcon(_iconId);

        if (iconData != null)
        {
            _fileName = iconData.m_fileName;
            _name = iconData.m_name;
            _message = iconData.m_listName;
            _kana = iconData.m_kana;
        }
    }
};
