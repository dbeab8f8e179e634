/// <summary>
/// Keeps a message and a color number and, when built, stamps itself with the profile system's
/// current epoch time; every value is read-only.
/// </summary>
public class PlayerProfileActionLogData
{
    string _msg;
    int _color;
    int _recordTime;

    public PlayerProfileActionLogData(string msg,int color)
    {
        _msg = msg;
        _color = color;
        _recordTime = ProfileSystem.getInstance().getNowEpochTime();
    }

    public string m_msg { get { return _msg; } }
    public int m_color{ get { return _color; } }
    public int m_recordTime { get { return _recordTime; } }
};
