using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Starts the multiplayer room server stand-in (stubs/SocketServer) as its own program on a free
// port of 127.0.0.1; Url is what the game server hands out as the multiplayer address.
public class SocketServerFixture : IDisposable
{
	private readonly Process _process;
	public string Url { get; private set; }

	public SocketServerFixture()
	{
		string root = Path.GetFullPath( Path.Combine( Path.GetDirectoryName( _here() ), "..", ".." ) );
		ProcessStartInfo info = new ProcessStartInfo( "dotnet" );
		foreach( string a in new[] { "run", "--project", Path.Combine( root, "stubs", "SocketServer", "SocketServer.csproj" ),
			"--artifacts-path", Path.Combine( AppContext.BaseDirectory, "socketserver" ), "--", "0" } )
		{
			info.ArgumentList.Add( a );
		}
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		_process = Process.Start( info );
		string line;
		while( ( line = _process.StandardOutput.ReadLine() ) != null && !line.StartsWith( "multiurl=" ) ) { }
		Assert.NotNull( line );
		Url = line.Substring( "multiurl=".Length );
	}

	private static string _here( [CallerFilePath] string path = "" )
	{
		return path;
	}

	public void Dispose()
	{
		if( !_process.HasExited ) _process.Kill( true );
		_process.Dispose();
	}
}
