using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;

// Starts the game's server stand-in (stubs/GameServer) as its own program on a free port of
// 127.0.0.1, and points the game's settings at it: "guideurl" and the protocol's AES key.
public class GameServerFixture : IDisposable
{
	public const string AES_KEY = "test-key-0123456";
	public const string AES_IV = "test-iv-01234567";

	private readonly Process _process;
	public string GuideUrl { get; private set; }
	public string BaseUrl { get { return GuideUrl.Substring( 0, GuideUrl.Length - "guide".Length ); } }

	public GameServerFixture()
	{
		string data = Path.Combine( Path.GetTempPath(), "net-tests-" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( data );
		UnityEngine.Application.persistentDataPath = data;

		GuideUrl = startStub( "GameServer", "guideurl", out _process, "0", AES_KEY, AES_IV );

		Preference.getInstance().setConfigValue( Preference.KEY_GUIDEURL, GuideUrl );
		Preference.getInstance().setConfigValue( NetManager.KEY_AES_KEY, AES_KEY );
		Preference.getInstance().setConfigValue( NetManager.KEY_AES_IV, AES_IV );
	}

	// Runs the stand-in stubs/<name> as its own program with args, and waits for the line "<key>=<value>" it prints when it listens: the value.
	internal static string startStub( string name, string key, out Process process, params string[] args )
	{
		ProcessStartInfo info = new ProcessStartInfo( "dotnet" );
		foreach( string a in new[] { "run", "--project", Path.Combine( _root(), "stubs", name, name + ".csproj" ),
			"--artifacts-path", Path.Combine( AppContext.BaseDirectory, name.ToLowerInvariant() ), "--" } )
		{
			info.ArgumentList.Add( a );
		}
		foreach( string a in args ) info.ArgumentList.Add( a );
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		process = Process.Start( info );
		string line;
		while( ( line = process.StandardOutput.ReadLine() ) != null && !line.StartsWith( key + "=" ) ) { }
		Assert.NotNull( line );
		return line.Substring( key.Length + 1 );
	}

	// The repository: two folders above this source file (tests/Net/), where the test was built.
	private static string _root( [CallerFilePath] string source = null )
	{
		return Path.GetFullPath( Path.Combine( Path.GetDirectoryName( source ), "..", ".." ) );
	}

	// The next n connections get no answer (a lost connection).
	public void dropNext( int n )
	{
		using( HttpClient client = new HttpClient() )
		{
			client.PostAsync( BaseUrl + "control/drop", new StringContent( n.ToString(), Encoding.ASCII ) ).Wait();
		}
	}

	public void Dispose()
	{
		if( !_process.HasExited ) _process.Kill( true );
		_process.Dispose();
	}
}
