// Stand-in for the game engine (Unity): the engine's log, printed on the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}

		public static void LogWarning( object message )
		{
			Console.Error.WriteLine( "Warning: " + message );
		}

		public static void LogError( object message )
		{
			Console.Error.WriteLine( "Error: " + message );
		}

		public static void LogException( Exception e )
		{
			Console.Error.WriteLine( e );
		}

		// エンジン外では止めない
		public static void DebugBreak()
		{
		}
	}
}
