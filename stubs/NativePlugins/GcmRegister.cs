// Stand-in for the Java side of PushNotificationPlugin's remote notices
// (jp.co.cydanex.pushnotificationplugin.GcmRegister, reached through AndroidJavaObject). The push
// service is not reached from here: there is no registration id, and a registration never answers.
namespace jp.co.cydanex.pushnotificationplugin
{
	public class GcmRegister
	{
		public static void ShowLog(bool isShowLog)
		{
		}

		public static string GetRegistrationId()
		{
			return string.Empty;
		}

		public static void Register(string receiverName)
		{
		}
	}
}
