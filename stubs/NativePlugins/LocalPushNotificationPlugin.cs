// Stand-in for the Java side of PushNotificationPlugin's local notices
// (jp.co.cydanex.pushnotificationplugin.LocalPushNotificationPlugin, reached through AndroidJavaObject).
// It keeps the notices that are booked; a notice stays booked until it is taken off or its time has
// passed. No notice is shown: there is no device.
using System;
using System.Collections.Generic;

namespace jp.co.cydanex.pushnotificationplugin
{
	public class LocalPushNotificationPlugin
	{
		// registId -> 通知時刻 (UTC ミリ秒)
		private static Dictionary<int, long> _aRegist = new Dictionary<int, long>();

		public static void RegistLocalPushNotification(int registId, long fireMs, string title, string message)
		{
			_aRegist[registId] = fireMs;
		}

		public static bool IsRegisteredLocalPushNotification(int registId)
		{
			long fireMs;
			return _aRegist.TryGetValue(registId, out fireMs) && fireMs > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public static void UnregistLocalPushNotification(int registId)
		{
			_aRegist.Remove(registId);
		}

		public static void ClearReceivedLocalPushNotification()
		{
		}
	}
}
