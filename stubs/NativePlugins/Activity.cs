// Stand-in for the Java side of the app's activity (android.app.Activity, reached through
// AndroidJavaObject): it hands out the package manager.
namespace android.app
{
	public class Activity
	{
		private android.content.pm.PackageManager _packageManager = new android.content.pm.PackageManager();

		public android.content.pm.PackageManager getPackageManager()
		{
			return _packageManager;
		}
	}
}
