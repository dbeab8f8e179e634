/*
 * Holds a single title number, read from the "id" key of a hashtable record by setParam.
 */
using System.Collections;

public class NewTitle
{
    int _id;

    public NewTitle()
    {

    }

    public int m_id
    {
        get{return _id;}
        set{_id = value;}
    }

    public void setParam(System.Collections.Hashtable obj)
    {
        _id = AScomp.toInt(obj["id"]);
    }
};
