// Stand-in for the Java side of the app's activity (android.app.Activity, reached through
// AndroidJavaObject): it hands out the package manager and the asset manager.
namespace android.app
{
	public class Activity
	{
		private android.content.pm.PackageManager _packageManager = new android.content.pm.PackageManager();
		private android.content.res.AssetManager _assets = new android.content.res.AssetManager();

		public android.content.pm.PackageManager getPackageManager()
		{
			return _packageManager;
		}

		public android.content.res.AssetManager getAssets()
		{
			return _assets;
		}
	}
}
