// Stand-in for the Java side of the app's asset manager (android.content.res.AssetManager, reached
// through AndroidJavaObject): the sound library (stubs/sdlib_android) is handed it and reads nothing
// through it, so it holds nothing.
namespace android.content.res
{
	public class AssetManager
	{
	}
}
