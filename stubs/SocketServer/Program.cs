// Stand-in for the multiplayer room server (not the real server): starts RoomServer on 127.0.0.1.
// Usage: dotnet run --project stubs/SocketServer -- [port(0 = free port)]
using System;
using System.Threading;

namespace SocketServerStandIn
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			using( RoomServer server = new RoomServer( args.Length > 0 ? int.Parse( args[0] ) : 0 ) )
			{
				// The start reads this line to learn the address.
				Console.WriteLine( "multiurl=" + server.Url );
				Console.Out.Flush();
				ManualResetEvent quit = new ManualResetEvent( false );
				Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; quit.Set(); };
				quit.WaitOne();
			}
			return 0;
		}
	}
}
