// Stand-in for the native plug-in that hands the game the parameters of a URL that opened the app.
// openURL plays the device opening the game's URL: before the game has set its callback (at
// launch) the query's parameters are kept as the launch parameters, after it they go to the
// callback.
using System;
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

	public static void openURL(string url)
	{
		foreach (string pair in url.Substring(url.IndexOf('?') + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			string value = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
			if (_cbOpenURL != null) _cbOpenURL(kv[0], value);
			else m_urlSchemeLaunchParams[kv[0]] = value;
		}
	}
}
