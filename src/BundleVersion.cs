/// <summary>
/// アプリの版。設定 "version" の値。
/// </summary>
public static class BundleVersion
{
	public static string getClientVersion()
	{
		return AScomp.toString(Preference.getInstance().getConfigValue(Preference.KEY_VERSION));
	}
}
