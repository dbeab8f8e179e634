// Stand-in for the game's server (not the real server): starts GameServer on 127.0.0.1.
// Usage: dotnet run --project stubs/GameServer -- [port(0 = free port)] [aesKey] [aesIv] [multiPlayUrl]
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			int port = args.Length > 0 ? int.Parse( args[0] ) : 0;
			string key = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable( "GAME_AES_KEY" );
			string iv = args.Length > 2 ? args[2] : Environment.GetEnvironmentVariable( "GAME_AES_IV" );
			if( string.IsNullOrEmpty( key ) || string.IsNullOrEmpty( iv ) )
			{
				Console.Error.WriteLine( "aesKey and aesIv are needed (arguments or GAME_AES_KEY / GAME_AES_IV)" );
				return 2;
			}
			using( GameServer server = new GameServer( port, key, iv ) )
			{
				server.Protocol.MultiPlayUrl = args.Length > 3 ? args[3] : ( Environment.GetEnvironmentVariable( "GAME_MULTI_URL" ) ?? "" );
				// The start reads this line to learn the address.
				Console.WriteLine( "guideurl=" + server.GuideUrl );
				Console.Out.Flush();
				ManualResetEvent quit = new ManualResetEvent( false );
				Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; quit.Set(); };
				quit.WaitOne();
			}
			return 0;
		}
	}
}
