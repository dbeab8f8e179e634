// Stand-in for the Java side of the package manager (android.content.pm.PackageManager, reached
// through AndroidJavaObject). No other app is installed here, so asking for one throws, as the
// package manager does for an app it does not know.
using System;

namespace android.content.pm
{
	public class PackageManager
	{
		public static int GET_META_DATA = 0x80;

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) {}
		}

		public object getApplicationInfo(string packageName, int flags)
		{
			throw new NameNotFoundException(packageName);
		}
	}
}
