/*
 * Holds one mission's id, title, help text, clear flag and reward. setProfile reads them from a
 * server table, varify copies them from another instance, and comparison orders missions by id.
 */
using System;
using System.Collections;

public class ProfileMissionData : IComparable<ProfileMissionData>
{
    int _id;

    string _title;

    string _help;

    bool _bClear;

    ProfileRewardItem _item;

    public ProfileMissionData()
    {

    }

    int IComparable<ProfileMissionData>.CompareTo(ProfileMissionData other)
    {
        // A null other sorts before any mission.
        if (other == null)
        {
            // 引数が無いので自分は大きいよ
            return 1;
        }

        return m_id.CompareTo(other.m_id);
    }

    public int m_id
    {
        get { return _id; }
    }

    public string m_title
    {
        get { return _title; }
    }

    public string m_help
    {
        get
        {
            return _help;
        }
    }

    public bool m_bClear
    {
        get { return _bClear; }
    }

    public ProfileRewardItem m_item
    {
        get { return _item; }
    }

    public virtual void setProfile(Hashtable objectData)
    {
        _id = AScomp.toInt(objectData["id"]);
        _title = AScomp.toString(objectData["title"]);
        // "[br]" markers in the help text become newlines.
        _help = AScomp.toString(objectData["help"]).Replace("[br]","\n");
        _bClear = AScomp.toBoolean(objectData["bClear"]);
        // A reward object is always created, even when "item" is missing or not a table.
        _item = new ProfileRewardItem(objectData["item"] as Hashtable);
    }

    /// <summary>
    /// setProfileでもよかったのですが
    /// </summary>
    /// <param name="data"></param>
    public void varify(ProfileMissionData data)
    {
        // Copies every field, including the id. The reward object is shared with data rather than
        // duplicated.
        _id = data.m_id;
        _title = data.m_title;
        _help = data.m_help;
        _bClear = data.m_bClear;
        _item = data.m_item;
    }
}
