// Stand-in for Facebook's SDK (Facebook.Unity.FB). Sign-in service: nothing is sent anywhere and
// nobody is logged in; Init completes at once so that the game's start goes on, and events are dropped.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static string AppId { get { return string.Empty; } }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
		}
	}
}
