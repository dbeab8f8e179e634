using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing base of the camp facility screens (InnMenu): start() opens the
/// facility of an AreaCampFacilitiesProfile; the subclass keeps its background and character
/// (_backChar), its message window (_mesWnd), the facility's own messages (_loadMessage into
/// _messageSet) and the messages shared by the facilities (_commonMessage). _setMessageParam
/// keeps what _startDispMessage then shows in the message window; _procEndDispMessage is called
/// when it has been shown.
/// </summary>
public abstract class CampFacilities
{
	protected const string _COMMON_MESSAGE_FILE = "msg_common_jpn.xml";

	protected AreaCampFacilitiesProfile _profFac;
	protected BackAndChar _backChar;
	protected MessageWindow2 _mesWnd;
	protected AreaCampFacilitiesConversation _messageSet;
	protected AreaCampFacilitiesConversation _commonMessage;

	private ArrayList _aMessage;
	private bool _bWaitKey;
	private string _charName;
	private int _se;

	public CampFacilities()
	{
		_commonMessage = new AreaCampFacilitiesConversation(_COMMON_MESSAGE_FILE);
	}

	public abstract void start(AreaCampFacilitiesProfile profFac);

	public abstract bool m_bEnd { get; }

	public virtual void control()
	{
	}

	public virtual void release()
	{
		_profFac = null;
		_messageSet = null;
		_commonMessage = null;
	}

	protected void _loadMessage(string fileName)
	{
		_messageSet = new AreaCampFacilitiesConversation(fileName);
	}

	protected void _setMessageParam(ArrayList aMessage, bool bWaitKey, string charName, int se)
	{
		_aMessage = aMessage;
		_bWaitKey = bWaitKey;
		_charName = charName;
		_se = se;
	}

	protected void _startDispMessage()
	{
		_mesWnd.startMessage(null, false, _charName, _aMessage, _se, _bWaitKey, _procEndDispMessage);
	}

	protected virtual void _procEndDispMessage()
	{
	}
}
