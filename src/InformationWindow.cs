using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing information (news) window: it asks the server for the first page of
/// information (NetTaskInformation), or with CACHE_USE.YES takes the page it got last time,
/// shows the titles, and ends (isEnd) with its close button.
/// </summary>
public class InformationWindow
{
	public enum CACHE_USE { NO, YES }

	private const string _SWF = "information/Information.swf";
	private const int _ROWS = 5;

	private static Hashtable _cacheData = null;

	private DisplayObjectContainer _parent;
	private CACHE_USE _cacheUse;
	private MovieClip _windowMc;
	private ButtonBase _closeButton;

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList() { _SWF };
	}

	public InformationWindow(DisplayObjectContainer parent, CACHE_USE cacheUse)
	{
		_parent = parent;
		_cacheUse = cacheUse;
	}

	public bool isEnd { get; private set; }

	public void open()
	{
		_windowMc = ResourceManager.getInstance().createResource("informationMc", _SWF);
		_parent.addChild(_windowMc);
		_closeButton = new ButtonBase(_windowMc.getChildByName("closeBtn"), delegate(ButtonBase b, AsPoint p) { isEnd = true; });
		ButtonManager.getInstance().addButton(_closeButton);
		if (_cacheUse == CACHE_USE.YES && _cacheData != null) {
			_dispList(_cacheData);
		} else {
			NetMediator.getInstance().request(new NetTaskInformation(delegate(NetResult res) {
				_cacheData = res.data;
				_dispList(res.data);
			}, 1));
		}
	}

	private void _dispList(Hashtable data)
	{
		if (_windowMc == null) return;
		ArrayList aInfo = data["aInformation"] as ArrayList;
		if (aInfo == null) return;
		for (int i = 0; i < aInfo.Count && i < _ROWS; i++) {
			Hashtable info = aInfo[i] as Hashtable;
			TextControl.setText(_windowMc.getChildByTree("info" + (i + 1) + "Mc.titleMc.textDt"), AScomp.toString(info["title"]));
		}
	}

	public void control()
	{
	}

	public void release()
	{
		if (_closeButton != null) ButtonManager.getInstance().delButton(_closeButton, true);
		_closeButton = null;
		ZnUtils.removeParent(_windowMc);
		_windowMc = null;
	}
}
