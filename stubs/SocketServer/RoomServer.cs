// Stand-in for the multiplayer room server (not the real server): socket.io v4 (Engine.IO 4) over a
// WebSocket on 127.0.0.1. A player logs in, makes a room or joins one (4 seats, seat 0 is the host),
// and what one player sends is relayed: "sendall" to everyone in the room (the sender too), "send_m"
// to the host. The answers to login / create / join carry "result" (the game's MultiNetworkId codes);
// whoever leaves or drops is told to the others ("exit"), and every change of the room sends the
// entry list ("list"). Messages are the game's own encoding: {"crc","data"} with data the serialized
// table, masked and base64. The game's server looks rooms up over plain HTTP: GET /rooms/ID and
// GET /rooms?eventId=N (an open room of that quest with a free seat; -1: any) answer
// {"roomId","eventId"}, or 404.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace SocketServerStandIn
{
	public class RoomServer : IDisposable
	{
		private const int SYNC_RES_OK = 10000, SYNC_RES_ROOM_NOT_FOUND = 11001, SYNC_RES_ROOM_FULL = 11002, SYNC_RES_ROOM_ALREADY_JOIN = 11003;
		private const int SEAT_MAX = 4;
		private const uint MASK_SEED = 3723;

		private class Player
		{
			public Channel<string> Out = Channel.CreateUnbounded<string>();
			public Hashtable User = new Hashtable();
			public Room Room;
			public int Seat;
		}

		private class Room
		{
			public string Id;
			public int EventId;
			public bool Locked;
			public Player[] Seats = new Player[SEAT_MAX];
		}

		private readonly HttpListener _listener = new HttpListener();
		private readonly object _lock = new object();
		private readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
		private int _nextRoomId = 100001;

		public string Url { get; private set; }

		public RoomServer( int port )
		{
			if( port == 0 )
			{
				TcpListener free = new TcpListener( IPAddress.Loopback, 0 );
				free.Start();
				port = ( (IPEndPoint)free.LocalEndpoint ).Port;
				free.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add( Url );
			_listener.Start();
			Task.Run( _accept );
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private async Task _accept()
		{
			while( _listener.IsListening )
			{
				HttpListenerContext ctx;
				try { ctx = await _listener.GetContextAsync(); }
				catch( Exception ) { return; }
				if( ctx.Request.IsWebSocketRequest && ctx.Request.Url.AbsolutePath.StartsWith( "/socket.io/" ) )
				{
					_ = Task.Run( () => _serve( ctx ) );
				}
				else
				{
					_lookUp( ctx );
				}
			}
		}

		private void _lookUp( HttpListenerContext ctx )
		{
			string path = ctx.Request.Url.AbsolutePath;
			string eventId = ctx.Request.QueryString["eventId"];
			Room found = null;
			lock( _lock )
			{
				if( path.StartsWith( "/rooms/" ) ) _rooms.TryGetValue( path.Substring( "/rooms/".Length ), out found );
				else if( path == "/rooms" && eventId != null )
				{
					foreach( Room r in _rooms.Values )
					{
						if( !r.Locked && Array.IndexOf( r.Seats, null ) >= 0 && ( eventId == "-1" || r.EventId.ToString() == eventId ) ) { found = r; break; }
					}
				}
			}
			ctx.Response.StatusCode = found != null ? 200 : 404;
			if( found != null )
			{
				byte[] body = Encoding.UTF8.GetBytes( new JsonObject { ["roomId"] = found.Id, ["eventId"] = found.EventId }.ToJsonString() );
				ctx.Response.OutputStream.Write( body, 0, body.Length );
			}
			ctx.Response.Close();
		}

		private async Task _serve( HttpListenerContext ctx )
		{
			WebSocket ws = ( await ctx.AcceptWebSocketAsync( null ) ).WebSocket;
			Player p = new Player();
			Task writer = _write( ws, p );
			// Every connection gets the same Engine.IO session id "a", and every namespace connect
			// below gets "b", whereas a socket.io v4 server gives each connection and each socket
			// its own random id.
			p.Out.Writer.TryWrite( "0{\"sid\":\"a\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":20000,\"maxPayload\":1000000}" );
			// Pings go out every 25 s, but a missing pong never ends the connection here, unlike
			// an Engine.IO 4 server, which closes it when no pong comes within pingInterval plus
			// pingTimeout.
			using( Timer ping = new Timer( _ => p.Out.Writer.TryWrite( "2" ), null, 25000, 25000 ) )
			{
				try
				{
					byte[] buf = new byte[64 * 1024];
					StringBuilder text = new StringBuilder();
					while( ws.State == WebSocketState.Open )
					{
						WebSocketReceiveResult r = await ws.ReceiveAsync( new ArraySegment<byte>( buf ), CancellationToken.None );
						if( r.MessageType == WebSocketMessageType.Close ) break;
						text.Append( Encoding.UTF8.GetString( buf, 0, r.Count ) );
						if( !r.EndOfMessage ) continue;
						string msg = text.ToString();
						text.Clear();
						if( msg == "41" ) break;
						_packet( p, msg );
					}
				}
				catch( Exception ) { }
			}
			lock( _lock ) { _leave( p ); }
			p.Out.Writer.TryComplete();
			await writer;
			try { await ws.CloseOutputAsync( WebSocketCloseStatus.NormalClosure, "", CancellationToken.None ); } catch( Exception ) { }
		}

		private static async Task _write( WebSocket ws, Player p )
		{
			try
			{
				await foreach( string msg in p.Out.Reader.ReadAllAsync() )
				{
					await ws.SendAsync( Encoding.UTF8.GetBytes( msg ), WebSocketMessageType.Text, true, CancellationToken.None );
				}
			}
			catch( Exception ) { }
		}

		private void _packet( Player p, string msg )
		{
			if( msg == "2" ) { p.Out.Writer.TryWrite( "3" ); return; }
			// A connect to any namespace gets the same reply with no namespace name in it, whereas
			// socket.io answers a named namespace with its name ahead of the payload.
			if( msg.StartsWith( "40" ) ) { p.Out.Writer.TryWrite( "40{\"sid\":\"b\"}" ); return; }
			if( !msg.StartsWith( "42" ) ) return;
			JsonArray ev = JsonNode.Parse( msg.Substring( 2 ) ) as JsonArray;
			if( ev == null || ev.Count < 2 ) return;
			string name = (string)ev[0];
			JsonObject payload = ev[1] as JsonObject;
			if( payload == null ) return;
			lock( _lock )
			{
				switch( name )
				{
				case "sendall":
					if( p.Room != null )
					{
						foreach( Player q in p.Room.Seats ) if( q != null ) _emitRaw( q, "sendall", payload );
					}
					return;
				case "send_m":
					if( p.Room != null && p.Room.Seats[0] != null ) _emitRaw( p.Room.Seats[0], "send_m", payload );
					return;
				}
				Hashtable data = Decode( payload );
				if( data == null ) return;
				switch( name )
				{
				case "login":
					p.User = data;
					data["result"] = SYNC_RES_OK;
					_emit( p, "login", data );
					break;
				case "create":
					_leave( p );
					Room room = new Room { Id = ( _nextRoomId++ ).ToString(), EventId = data["eventId"] is int ? (int)data["eventId"] : 0 };
					_rooms[room.Id] = room;
					_join( p, room, 0, data );
					break;
				case "join":
					_joinRoom( p, AsString( data["roomId"] ), data );
					break;
				case "leave":
					_leave( p );
					break;
				case "lobby":
					if( p.Room != null && p.Seat == 0 && data["bLock"] is bool ) p.Room.Locked = (bool)data["bLock"];
					break;
				}
			}
		}

		private void _joinRoom( Player p, string roomId, Hashtable answer )
		{
			Room room;
			int result = SYNC_RES_OK;
			int seat = Array.IndexOf( _rooms.TryGetValue( roomId ?? "", out room ) ? room.Seats : new Player[0], null );
			if( room == null ) result = SYNC_RES_ROOM_NOT_FOUND;
			else if( p.Room == room ) result = SYNC_RES_ROOM_ALREADY_JOIN;
			else if( room.Locked || seat < 0 ) result = SYNC_RES_ROOM_FULL;
			if( result != SYNC_RES_OK )
			{
				answer["result"] = result;
				_emit( p, "join", answer );
				return;
			}
			_leave( p );
			_join( p, room, seat, answer );
		}

		private void _join( Player p, Room room, int seat, Hashtable answer )
		{
			room.Seats[seat] = p;
			p.Room = room;
			p.Seat = seat;
			answer["result"] = SYNC_RES_OK;
			answer["roomId"] = room.Id;
			answer["playerId"] = seat;
			answer["masterId"] = 0;
			_emit( p, "join", answer );
			_sendList( room );
		}

		// 部屋を出る (切断も): 残りの人へ知らせ、入室一覧を送る。空の部屋は消す
		private void _leave( Player p )
		{
			Room room = p.Room;
			if( room == null ) return;
			room.Seats[p.Seat] = null;
			p.Room = null;
			Hashtable exit = new Hashtable();
			exit["userId"] = p.User["userId"];
			exit["bHost"] = p.Seat == 0;
			Hashtable msg = new Hashtable();
			msg["exit"] = exit;
			bool bEmpty = true;
			foreach( Player q in room.Seats )
			{
				if( q == null ) continue;
				bEmpty = false;
				_emit( q, "leave", msg );
			}
			if( bEmpty ) _rooms.Remove( room.Id );
			else _sendList( room );
		}

		private void _sendList( Room room )
		{
			ArrayList list = new ArrayList();
			for( int i = 0; i < SEAT_MAX; i++ )
			{
				if( room.Seats[i] == null ) continue;
				Hashtable entry = new Hashtable();
				foreach( DictionaryEntry kv in room.Seats[i].User ) if( (string)kv.Key != "result" ) entry[kv.Key] = kv.Value;
				entry["lid"] = i;
				list.Add( entry );
			}
			Hashtable msg = new Hashtable();
			msg["list"] = list;
			foreach( Player q in room.Seats ) if( q != null ) _emit( q, "lobby", msg );
		}

		private static void _emit( Player p, string name, Hashtable data )
		{
			_emitRaw( p, name, Encode( data ) );
		}

		private static void _emitRaw( Player p, string name, JsonObject payload )
		{
			p.Out.Writer.TryWrite( "42" + new JsonArray( name, payload.DeepClone() ).ToJsonString() );
		}

		private static string AsString( object o )
		{
			return o == null ? null : o.ToString();
		}

		public static JsonObject Encode( Hashtable data )
		{
			byte[] bytes = BinSerializer.serializeToArray( data, false );
			string crc = Convert.ToString( (long)Crc32.calc( bytes ), 16 );
			_mask( bytes );
			return new JsonObject { ["crc"] = crc, ["data"] = Convert.ToBase64String( bytes ) };
		}

		// 復号できないもの、crc の合わないものは null
		public static Hashtable Decode( JsonObject payload )
		{
			try
			{
				byte[] bytes = Convert.FromBase64String( (string)payload["data"] );
				_mask( bytes );
				if( Convert.ToString( (long)Crc32.calc( bytes ), 16 ) != (string)payload["crc"] ) return null;
				return BinSerializer.deserialize( bytes ) as Hashtable;
			}
			catch( Exception ) { return null; }
		}

		private static void _mask( byte[] bytes )
		{
			NetRandom ran = new NetRandom( MASK_SEED );
			for( int i = 0; i < bytes.Length; i++ ) bytes[i] = (byte)( bytes[i] ^ ran.get8() );
		}
	}
}
