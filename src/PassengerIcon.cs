/// <summary>
/// Describes one icon read from the attributes of an XML node: number, name, priority, sub flag,
/// file name and message. setXmlData fills every field at once, and the getters are read-only. The
/// sub flag is true only when the "sub" attribute converts to 1.
/// </summary>
public class PassengerIcon
{
    int _id;
    string _name;
    int _priority;
    bool _bSub;
    string _filename;
    string _message;

    public PassengerIcon()
    {
    }

    public int m_id
    {
        get{return _id;}
    }

    public string m_name
    {
        get{return _name;}
    }

    public int m_priority
    {
        get{return _priority;}
    }

    public bool m_bSub
    {
        get{return _bSub;}
    }

    public string m_filename
    {
        get{return _filename;}
    }

    public string m_message
    {
        get{return _message;}
    }

    public void setXmlData(XMLNode xml)
    {
        _id = AScomp.toInt(xml["@id"]);
        _name = (string)xml["@name"];
        _priority = AScomp.toInt(xml["@priority"]);
        _bSub = (AScomp.toInt(xml["@sub"]) == 1) ? true : false;
        _filename = (string)xml["@fileName"];
        _message = (string)xml["@message"];
    }
}
