// Stand-in for the Prime31 plug-in's helpers: logObject writes the object to the debug output.
namespace Prime31
{
	public class Utils
	{
		public static void logObject( object obj )
		{
			System.Diagnostics.Debug.WriteLine( obj );
		}
	}
}
