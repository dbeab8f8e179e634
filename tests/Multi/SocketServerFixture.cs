using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

// Starts the multiplayer room server stand-in (stubs/SocketServer) as its own program on 127.0.0.1;
// Url is what the game server hands out as the multiplayer address. The port is chosen when the
// tests load, before any game server stand-in starts, which is told it (GAME_MULTI_URL) with the
// multiplayer quest it offers (GAME_MULTI_QUESTS; it costs 1 stamina).
public class SocketServerFixture : IDisposable
{
	public const int QUEST_ID = 9001, BOSS_ID = 9101;
	private static int _port;
	private readonly Process _process;
	public string Url { get; private set; }

	[ModuleInitializer]
	internal static void choosePort()
	{
		TcpListener free = new TcpListener( IPAddress.Loopback, 0 );
		free.Start();
		_port = ( (IPEndPoint)free.LocalEndpoint ).Port;
		free.Stop();
		Environment.SetEnvironmentVariable( "GAME_MULTI_URL", "http://127.0.0.1:" + _port + "/" );
		Environment.SetEnvironmentVariable( "GAME_MULTI_QUESTS", ( "[{'eventId':" + QUEST_ID + ",'bossId':" + BOSS_ID
			+ ",'stamina':1,'title':'q','partyComment':'p','enemyComment':'e','enableMonsType':-1,'enableMonsSex':-1,'endTime':2000000000,'aReward':[{'type':1,'num':100}]"
			+ ",'aArea':[{'encountPos':0,'group':[{'y_min':0,'y_max':0,'tact':0,'aCallMons':[],'aSplitMons':[],'unit':{'monster':[{'id':-1,'speciesId':" + BOSS_ID
			+ ",'level':1,'levelMax':1,'rank':1,'nowHp':1,'HP':1,'aSkill':[],'aTrait':[],'aParameterDetail':[{'level':1,'HP':1}]}]}}]}]}]" ).Replace( '\'', '"' ) );
	}

	public SocketServerFixture()
	{
		Url = GameServerFixture.startStub( "SocketServer", "multiurl", out _process, _port.ToString() );
	}

	public void Dispose()
	{
		if( !_process.HasExited ) _process.Kill( true );
		_process.WaitForExit();
		_process.Dispose();
	}
}
