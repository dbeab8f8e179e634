// Stand-in for the display library "pumpkin" (pumpkin.zener.ZenerUtil): trace and assert helpers and
// the text leading setting.
using UnityEngine;

namespace pumpkin.zener
{
	public static class ZenerUtil
	{
		public static float TextLeadingOffset;

		public static void Trace( string message )
		{
		}

		public static void Assert( bool condition )
		{
			if( !condition ) {
				Debug.LogError( "ZenerUtil.Assert failed" );
			}
		}
	}
}
