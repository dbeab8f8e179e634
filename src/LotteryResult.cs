using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing result screen of the camp lottery (LotteryCore): each prize drawn is
/// listed by name in a window, the back button is turned off while it shows and the gold shown is
/// refreshed; closing the window ends it (isDone). The owner runs control() each frame.
/// </summary>
public class LotteryResult
{
	private DisplayObjectContainer _parent;
	private LotteryManager _lotManager;
	private ZnCallback.BoolCallback _backBtnEnableFunc;
	private ZnCallback.DefaultCallback _goldFunc;
	private AreaCampFacilitiesConversation _messageSet;
	private WindowYesNoWindow _window;
	private bool _bDone;

	public LotteryResult(DisplayObjectContainer parent, DisplayObjectContainer sellParent, LotteryManager lotManager,
		ZnCallback.BoolCallback backBtnEnableFunc, ZnCallback.DefaultCallback goldFunc, AreaCampFacilitiesConversation messageSet)
	{
		_parent = parent;
		_lotManager = lotManager;
		_backBtnEnableFunc = backBtnEnableFunc;
		_goldFunc = goldFunc;
		_messageSet = messageSet;
	}

	public void start()
	{
		if (_backBtnEnableFunc != null)
		{
			_backBtnEnableFunc(false);
		}
		List<string> aText = new List<string>();
		foreach (LotteryResultInfo info in _lotManager.m_aResultInfo)
		{
			aText.Add(info.m_info.m_item.getName(true));
		}
		_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addTexts(aText.ToArray())
			.addCloseButton(10));
	}

	public void control()
	{
		if (_window == null)
		{
			return;
		}
		_window.control();
		if (_window.m_bClosed)
		{
			_window.release();
			_window = null;
			if (_goldFunc != null)
			{
				_goldFunc();
			}
			if (_backBtnEnableFunc != null)
			{
				_backBtnEnableFunc(true);
			}
			_bDone = true;
		}
	}

	public bool isDone()
	{
		return _bDone;
	}

	public void release()
	{
		if (_window != null)
		{
			_window.release();
		}
		_window = null;
		_parent = null;
		_lotManager = null;
	}
}
