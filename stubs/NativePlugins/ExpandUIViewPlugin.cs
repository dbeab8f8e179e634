// Stand-in for the native plug-in that hands the game the parameters of a URL that opened the app.
// Nothing opens the app by a URL here: the list stays empty and the callback is only kept.
using System.Collections;

public static class ExpandUIViewPlugin
{
	public delegate void OpenURLCallback(string key, string value);

	public static Hashtable m_urlSchemeLaunchParams = new Hashtable();
	private static OpenURLCallback _cbOpenURL;

	public static void SetCallbackOpenURL(OpenURLCallback cb)
	{
		_cbOpenURL = cb;
	}
}
