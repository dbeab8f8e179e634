using pumpkin.display;

/// <summary>
/// Stands in for the missing web page window (OtherBackup, OtherContact, ShopGemList, GameStartMain,
/// ProcessMain). The native web view that shows the page in the game is not part of this build: the
/// window keeps the page's address (m_url), shows its frame with a close button, and calls back when
/// it is closed. visibleWebView() tells whether a page is showing.
/// </summary>
public class WindowWebViewScreen
{
	public delegate void CallbackFunc(WindowWebViewScreen wnd);

	private static int _openCount;

	private DisplayObjectContainer _parent;
	private CallbackFunc _cbClose;
	private WindowWebViewScreenConfig _config;
	private MovieClip _mc;
	private ButtonBase _closeBtn;
	private string _url;

	public string m_url { get { return _url; } }
	public bool m_bOpen { get { return _mc != null; } }

	public static bool visibleWebView()
	{
		return _openCount > 0;
	}

	public WindowWebViewScreen(DisplayObjectContainer parent, CallbackFunc cbClose, WindowWebViewScreenConfig config)
	{
		_parent = parent;
		_cbClose = cbClose;
		_config = (config != null) ? config : new WindowWebViewScreenConfig();
	}

	public void open(string url)
	{
		if (_mc != null)
		{
			return;
		}
		_url = url;
		_mc = ResourceManager.getInstance().createResource("webViewWindowMc", "UserInterface/UI_SystemMenu.swf");
		_parent.addChild(_mc);
		_closeBtn = new ButtonBase(_mc.getChildByName("closeBtn"), (ButtonBase b, AsPoint pt) => { close(); });
		TextControl.setIdText(_mc.getChildByTree("closeBtn.textMc.textDt"), 10, false, true);
		ButtonManager.getInstance().addButton(_closeBtn);
		_openCount++;
	}

	public void close()
	{
		if (_mc == null)
		{
			return;
		}
		_remove();
		if (_cbClose != null)
		{
			_cbClose(this);
		}
	}

	private void _remove()
	{
		if (_closeBtn != null)
		{
			ButtonManager.getInstance().delButton(_closeBtn);
		}
		_closeBtn = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
		_openCount--;
	}

	public void release()
	{
		if (_mc != null)
		{
			_remove();
		}
		_cbClose = null;
		_parent = null;
	}
}
