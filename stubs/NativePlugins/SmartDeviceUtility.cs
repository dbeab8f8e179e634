// Stand-in for the native device plug-in (battery watch): there is no battery here, it does nothing.
public static class SmartDeviceUtility
{
	public static void StartBatteryMonitoring()
	{
	}
}
