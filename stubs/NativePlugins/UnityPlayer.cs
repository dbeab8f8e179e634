// Stand-in for the Java side of the engine's player (com.unity3d.player.UnityPlayer, reached through
// AndroidJavaClass): it holds the running activity.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}
