/// <summary>
/// Holds one blocked player's user id, character icon number, name and level, filled from a
/// hashtable record by setBlockPlayerData. The id and name are cast straight to strings, while icon
/// and level pass through number conversion.
/// </summary>
public class PlayerProfileBlockPlayerData
{
    string _userId;
    int _characterIconId;
    string _name;
    int _level;

    public PlayerProfileBlockPlayerData()
    {
    }

    //プロパティ-----------------------------------------

    public string m_userId { get{return _userId;} }

    public int m_characterIconId { get { return _characterIconId; } }

    public string m_name { get { return _name; } }

    public int m_level { get { return _level; } }

    //-------------------------------------------

    public void setBlockPlayerData(System.Collections.Hashtable obj)
    {
        _userId = (string)obj["userId"];
        _characterIconId = AScomp.toInt(obj["characterIconId"]);
        _name = (string)obj["name"];
        _level = AScomp.toInt(obj["level"]);
    } 
}
