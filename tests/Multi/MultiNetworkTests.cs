/*
 * Each test logs two players into the room-server process that SocketServerFixture starts, then
 * drives them by polling: every controller's control() runs in a loop until a condition holds, and
 * the test fails after 10 seconds. Answers from the room server are read through getRoomResponse
 * and picked out by the protocol key they carry. The last test uses the MultiNetworkManager
 * singleton in local mode, where sent commands come back to the sender. It calls disconnect first
 * and last, because the singleton's state outlives the test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Xunit;

// Two players through the room server stand-in, as the lobby and the battle join them: each player's
// MultiSynchronizerController over a Synchronizer and the online WebSocket; the battle's commands
// through MultiNetworkManager.
[Collection( "engine" )]
public class MultiNetworkTests : IClassFixture<SocketServerFixture>
{
	private readonly SocketServerFixture _server;

	public MultiNetworkTests( SocketServerFixture server )
	{
		_server = server;
	}

	/// <summary>
	/// The condition is checked before the deadline, so a condition that already holds returns
	/// without pumping anything. Only the controllers passed in are pumped, so any controller whose
	/// traffic the condition waits on must be among them.
	/// </summary>
	private static void _until( Func<bool> cond, params MultiSynchronizerController[] controllers )
	{
		DateTime end = DateTime.Now.AddSeconds( 10 );
		while( !cond() )
		{
			Assert.True( DateTime.Now < end, "timed out" );
			foreach( MultiSynchronizerController c in controllers ) c.control();
			Thread.Sleep( 10 );
		}
	}

	// 接続してログインした操作器
	private MultiSynchronizerController _login( string userId )
	{
		// The connection stack is built inside out: the WebSocket to the fixture's Url, then the
		// Synchronizer over it, then the controller for this user id.
		MultiSynchronizerController c = new MultiSynchronizerController( new Synchronizer( new WebSocket( _server.Url ) ), userId );
		int connected = 0;
		bool bLogin = false;
		// connected stays 0 until the result callback sets it, which is what the wait below
		// watches for; any connect error fails the test at once.
		c.setConnect( r => connected = r, r => Assert.Fail( "connect error " + r ) );
		_until( () => connected != 0, c );
		Assert.Equal( MultiNetworkId.SYNC_RES_OK, connected );
		// Login is sent only after the connection result has been checked as SYNC_RES_OK.
		c.login( () => bLogin = true, r => Assert.Fail( "login error " + r ) );
		_until( () => bLogin, c );
		return c;
	}

	/// <summary>
	/// Polls getRoomResponse, ignores any response that has no value under key, and returns the
	/// first one that does.
	/// </summary>
	private static Hashtable _next( MultiSynchronizerController c, string key )
	{
		Hashtable found = null;
		_until( () => { Hashtable r = c.getRoomResponse(); if( r != null && r[key] != null ) found = r; return found != null; }, c );
		return found;
	}

	[Fact]
	public void hostMakesARoomGuestJoinsAndRoomDataReachesBoth()
	{
		MultiSynchronizerController host = _login( "1001" );
		MultiSynchronizerController guest = _login( "1002" );
		host.createRoom( new MultiRoomData().setup( string.Empty, 7 ), r => Assert.Fail( "create error " + r ) );
		// Right after creation the room list holds one entry, the host, and the synchronizer has
		// the new room id.
		ArrayList list = _next( host, ROOM_PROTOCOL.P_LIST )[ROOM_PROTOCOL.P_LIST] as ArrayList;
		Assert.Single( list );
		string roomId = host.m_synchronizer.m_roomId;
		Assert.NotEmpty( roomId );

		guest.joinRoom( new MultiRoomData().setup( roomId, 7 ), r => Assert.Fail( "join error " + r ) );
		list = _next( guest, ROOM_PROTOCOL.P_LIST )[ROOM_PROTOCOL.P_LIST] as ArrayList;
		Assert.Equal( 2, list.Count );
		// The joiner is numbered 1 in the room, and the host is sent the updated two-player list
		// too.
		Assert.Equal( 1, guest.m_synchronizer.m_playerId );
		Assert.Equal( 2, ( _next( host, ROOM_PROTOCOL.P_LIST )[ROOM_PROTOCOL.P_LIST] as ArrayList ).Count );

		// 部屋の全員 (送った本人も) に届く
		Hashtable emote = new Hashtable();
		emote[ROOM_PROTOCOL.P_EMOTE] = new Hashtable { { ROOM_PROTOCOL.M_USERID, "1002" }, { ROOM_PROTOCOL.M_EMOTEFILENAME, "a.png" } };
		guest.m_synchronizer.send( "sendall", emote );
		Assert.Equal( "a.png", ( _next( host, ROOM_PROTOCOL.P_EMOTE )[ROOM_PROTOCOL.P_EMOTE] as Hashtable )[ROOM_PROTOCOL.M_EMOTEFILENAME] );
		Assert.NotNull( _next( guest, ROOM_PROTOCOL.P_EMOTE ) );

		// ホストが抜けると残りの人に知らされる
		host.leave( roomId );
		// The exit notice names the user who left and flags that it was the host (bHost true).
		Hashtable exit = _next( guest, "exit" )["exit"] as Hashtable;
		Assert.Equal( "1001", exit["userId"] );
		Assert.Equal( true, exit["bHost"] );
		host.setClose();
		guest.setClose();
	}

	[Fact]
	public void theNoticesOfTheRoomLeftAreNotTakenForTheAnswerOfTheNext()
	{
		MultiSynchronizerController host = _login( "1004" );
		MultiSynchronizerController guest = _login( "1005" );
		host.createRoom( new MultiRoomData().setup( string.Empty, 7 ), r => Assert.Fail( "create error " + r ) );
		_next( host, ROOM_PROTOCOL.P_LIST );
		string first = host.m_synchronizer.m_roomId;
		guest.joinRoom( new MultiRoomData().setup( first, 7 ), r => Assert.Fail( "join error " + r ) );
		_next( guest, ROOM_PROTOCOL.P_LIST );
		// 一覧と退室の知らせが届いている間に、新しい部屋を作る
		host.leave( first );
		// The pause lets the list and exit notices from the first room arrive before the new
		// creation is sent.
		Thread.Sleep( 200 );
		guest.createRoom( new MultiRoomData().setup( string.Empty, 7 ), r => Assert.Fail( "create error " + r ) );
		// Waits until the guest's room id differs from the first room's id, which marks the
		// creation answer.
		_until( () => guest.m_synchronizer.m_roomId != first, guest );
		// The server numbers rooms in sequence: if the first room was "1", the guest's new room
		// must be "2". A stale notice read as the creation answer would fail this check.
		Assert.Equal( int.Parse( first ) + 1, int.Parse( guest.m_synchronizer.m_roomId ) );
		host.setClose();
		guest.setClose();
	}

	[Fact]
	public void joiningARoomThatIsNotThereReportsRoomNotFound()
	{
		MultiSynchronizerController guest = _login( "1003" );
		int error = 0;
		// Room "999" is assumed not to exist on a fresh server; the failure arrives through the
		// error callback as a result code.
		guest.joinRoom( new MultiRoomData().setup( "999", 7 ), r => error = r );
		_until( () => error != 0, guest );
		Assert.Equal( MultiNetworkId.SYNC_RES_ROOM_NOT_FOUND, error );
		// A failed join leaves no room response waiting for the guest.
		Assert.Null( guest.getRoomResponse() );
		guest.setClose();
	}

	[Fact]
	public void commandsGoToTheHostInSendOrderWithTheFrameCounter()
	{
		MultiNetworkManager net = MultiNetworkManager.getInstance();
		net.disconnect( false );
		// 切断後の続行 (端末の中だけ): 送ったものが自分に届く
		net.changeLocal( (int)MasterType.SERVER, new int[0] );
		net.setResumedRoomData( new MultiRoomData().setup( "1", 7 ) );
		// resetCounter(41) followed by updateCount gives 42, the frame counter stamped on the
		// commands below.
		net.resetCounter( 41 );
		net.updateCount();
		// A command with no sendType set goes as MASTER, as the first message received shows.
		net.sendCommand( new MultiComEmote( 5, 9 ) );
		net.sendCommand( new MultiComEmote( 6, 3 ) { m_sendType = MultiComBase.SEND.SLAVE } );
		// Sent commands stay queued, and isExistCom can see them, until updateCommand flushes
		// them.
		Assert.True( net.isExistCom( MultiComBase.COM.EMOTO ) );
		net.updateCommand();
		Assert.False( net.isExistCom( MultiComBase.COM.EMOTO ) );

		List<Hashtable> got = new List<Hashtable>();
		DateTime end = DateTime.Now.AddSeconds( 5 );
		// This loop does not sleep; it stops after two typed messages or 5 seconds, and messages
		// without "type" are ignored.
		while( got.Count < 2 && DateTime.Now < end )
		{
			net.control();
			if( net.response() && net.m_receiveData.ContainsKey( "type" ) ) got.Add( net.m_receiveData );
		}
		Assert.Equal( 2, got.Count );
		// The MASTER and SLAVE commands arrive as separate messages, in the order they were sent.
		Assert.Equal( (int)MultiComBase.SEND.MASTER, got[0]["type"] );
		Assert.Equal( (int)MultiComBase.SEND.SLAVE, got[1]["type"] );
		// Each message's "data" is a list of command tables; the first entry is the emote sent
		// with id 9 (its second constructor argument).
		Hashtable first = ( got[0]["data"] as ArrayList )[0] as Hashtable;
		Assert.Equal( (int)MultiComBase.COM.EMOTO, first["com"] );
		Assert.Equal( 9, first[MultiComEmote.LABEL_EMOTE_ID] );
		Assert.Equal( 42u, first[MultiComBase.LABEL_FRAME_COUNTER] );
		net.disconnect( false );
	}
}
