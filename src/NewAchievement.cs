/*
 * Holds one achievement entry read from a hashtable record and keyed by a manage number plus an
 * achievement id string; contains compares two entries on both keys.
 */
using System.Collections;

public class NewAchievement
{
    int _manageId;
    string _achievementId;

    public NewAchievement()
    {
    }

    public int m_manageId
    {
        get { return _manageId;}
        set {_manageId = value;}
    }

    public string m_achievementId
    { 
        get { return _achievementId;}
        set {_achievementId = value;}
    }

    public void setParam(System.Collections.Hashtable obj)
    {
        _manageId = AScomp.toInt(obj["manageId"]);
        _achievementId = AScomp.toString(obj["achievementIdName"]);
    }

    /// <summary>
    /// Both keys must match, so the same id string under another manage number is not counted as
    /// contained.
    /// </summary>
    public bool contains(NewAchievement taget)
    {
        if (_manageId == taget._manageId && _achievementId == taget._achievementId)
        {
            return true;
        }
        return false;
    }


}
