// Stand-in for the game's server (not the real server): a minimal HTTP/1.1 server on 127.0.0.1.
// Routes: POST /guide (AES connection list), POST /nsc (native session), POST /api (protocols),
// POST /control/drop (tests: the next N connections get no answer, as a lost connection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	public sealed class GameServer : IDisposable
	{
		public const string HEADER_CRC = "X-Crc32";

		private readonly TcpListener _listener;
		private readonly byte[] _key;
		private readonly byte[] _iv;
		private readonly CancellationTokenSource _stop = new CancellationTokenSource();

		public GameProtocol Protocol { get; private set; }
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		// The value for the game's "guideurl" setting.
		public string GuideUrl { get { return BaseUrl + "guide"; } }
		// Set by a test to drop the next N connections without an answer (a lost connection).
		public int DropNext;

		public GameServer( int port, string aesKey, string aesIv )
		{
			_key = Fit( aesKey, aesKey.Length > 24 ? 32 : aesKey.Length > 16 ? 24 : 16 );
			_iv = Fit( aesIv, 16 );
			_listener = new TcpListener( IPAddress.Loopback, port );
			_listener.Start();
			Port = ( (IPEndPoint)_listener.LocalEndpoint ).Port;
			Protocol = new GameProtocol();
			Task.Run( AcceptLoop );
		}

		public void Dispose()
		{
			_stop.Cancel();
			_listener.Stop();
		}

		private async Task AcceptLoop()
		{
			while( !_stop.IsCancellationRequested )
			{
				TcpClient client;
				try { client = await _listener.AcceptTcpClientAsync( _stop.Token ); }
				catch( Exception ) { return; }
				_ = Task.Run( () => Serve( client ) );
			}
		}

		private void Serve( TcpClient client )
		{
			using( client )
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string method, path;
					Dictionary<string, string> headers;
					byte[] body = ReadRequest( stream, out method, out path, out headers );
					if( Interlocked.Decrement( ref DropNext ) >= 0 ) return;
					Interlocked.Exchange( ref DropNext, 0 );
					int status = 200;
					Dictionary<string, string> outHeaders = new Dictionary<string, string>();
					byte[] reply;
					try
					{
						reply = Route( path, body, headers, outHeaders, ref status );
					}
					catch( Exception e )
					{
						status = 500;
						reply = Encoding.UTF8.GetBytes( e.ToString() );
					}
					WriteResponse( stream, status, outHeaders, reply );
				}
				catch( IOException ) { }
			}
		}

		private byte[] Route( string path, byte[] body, Dictionary<string, string> headers, Dictionary<string, string> outHeaders, ref int status )
		{
			switch( path )
			{
				case "/guide": return Guide( body );
				case "/control/drop":	// for tests run against the program: drop the next N connections
					DropNext = int.Parse( Encoding.ASCII.GetString( body ) );
					return new byte[0];
				case "/nsc":
				{
					JsonObject req = (JsonObject)JsonNode.Parse( Encoding.UTF8.GetString( body ) );
					return Encoding.UTF8.GetBytes( Protocol.CreateNativeSession( (string)req["UUID"] ).ToJsonString() );
				}
				case "/api":
				{
					string crc;
					if( !headers.TryGetValue( HEADER_CRC.ToLowerInvariant(), out crc ) || crc != Crc( body ) )
					{
						status = 400;
						return Encoding.UTF8.GetBytes( "crc" );
					}
					JsonObject packet = (JsonObject)JsonNode.Parse( Encoding.UTF8.GetString( body ) );
					byte[] reply = Encoding.UTF8.GetBytes( Protocol.Handle( packet ).ToJsonString() );
					outHeaders[HEADER_CRC] = Crc( reply );
					return reply;
				}
			}
			status = 404;
			return new byte[0];
		}

		// The connection list: the request is the AES text of {"cver","deviceType","timestamp"};
		// the reply echoes the timestamp and the CRC32 of the request text.
		private byte[] Guide( byte[] body )
		{
			string text = Encoding.ASCII.GetString( body );
			JsonObject req = (JsonObject)JsonNode.Parse( Decrypt( text ) );
			JsonObject res = new JsonObject();
			res["api"] = BaseUrl + "api";
			res["nsc"] = BaseUrl + "nsc";
			foreach( string name in new[] { "bku", "reg", "rsb", "info", "webinfo", "help", "agree", "legally", "credit", "license", "settlement", "emark" } )
			{
				res[name] = BaseUrl + name + "/";
			}
			res["tw_mail"] = "";
			res["timestamp"] = (long)req["timestamp"];
			res["crc"] = Crc32( body );
			return Encoding.ASCII.GetBytes( Encrypt( res.ToJsonString() ) );
		}

		private static byte[] ReadRequest( NetworkStream stream, out string method, out string path, out Dictionary<string, string> headers )
		{
			headers = new Dictionary<string, string>();
			string line = ReadLine( stream );
			string[] parts = line.Split( ' ' );
			method = parts[0];
			path = parts.Length > 1 ? parts[1] : "/";
			int q = path.IndexOf( '?' );
			if( q >= 0 ) path = path.Substring( 0, q );
			while( ( line = ReadLine( stream ) ).Length > 0 )
			{
				int c = line.IndexOf( ':' );
				if( c > 0 ) headers[line.Substring( 0, c ).Trim().ToLowerInvariant()] = line.Substring( c + 1 ).Trim();
			}
			string lengthText;
			// Only a Content-Length body is read, so a chunked request body arrives here as empty,
			// although HTTP/1.1 requires a server to accept chunked transfer coding.
			int length = headers.TryGetValue( "content-length", out lengthText ) ? int.Parse( lengthText ) : 0;
			byte[] body = new byte[length];
			int read = 0;
			while( read < length )
			{
				int n = stream.Read( body, read, length - read );
				if( n <= 0 ) throw new IOException( "closed" );
				read += n;
			}
			return body;
		}

		private static string ReadLine( NetworkStream stream )
		{
			StringBuilder sb = new StringBuilder();
			while( true )
			{
				int b = stream.ReadByte();
				if( b < 0 ) throw new IOException( "closed" );
				if( b == '\n' ) break;
				if( b != '\r' ) sb.Append( (char)b );
			}
			return sb.ToString();
		}

		private static void WriteResponse( NetworkStream stream, int status, Dictionary<string, string> headers, byte[] body )
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( "HTTP/1.1 " ).Append( status ).Append( status == 200 ? " OK" : " Error" ).Append( "\r\n" );
			sb.Append( "Content-Type: application/octet-stream\r\n" );
			sb.Append( "Content-Length: " ).Append( body.Length ).Append( "\r\n" );
			sb.Append( "Connection: close\r\n" );
			foreach( KeyValuePair<string, string> kv in headers ) sb.Append( kv.Key ).Append( ": " ).Append( kv.Value ).Append( "\r\n" );
			sb.Append( "\r\n" );
			byte[] head = Encoding.ASCII.GetBytes( sb.ToString() );
			stream.Write( head, 0, head.Length );
			stream.Write( body, 0, body.Length );
			stream.Flush();
		}

		//--------------------------------------------------------------
		// The protocol's encodings: AES (CBC, zero padding, Base64 text) and CRC32 (IEEE).
		//--------------------------------------------------------------
		private static byte[] Fit( string s, int size )
		{
			byte[] src = Encoding.UTF8.GetBytes( s );
			byte[] dst = new byte[size];
			Array.Copy( src, dst, Math.Min( src.Length, size ) );
			return dst;
		}

		private Aes CreateAes()
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.Zeros;
			aes.Key = _key;
			aes.IV = _iv;
			return aes;
		}

		public string Encrypt( string plain )
		{
			using( Aes aes = CreateAes() )
			{
				byte[] src = Encoding.UTF8.GetBytes( plain );
				return Convert.ToBase64String( aes.CreateEncryptor().TransformFinalBlock( src, 0, src.Length ) );
			}
		}

		public string Decrypt( string base64 )
		{
			using( Aes aes = CreateAes() )
			{
				byte[] src = Convert.FromBase64String( base64.Trim( '\0' ) );
				return Encoding.UTF8.GetString( aes.CreateDecryptor().TransformFinalBlock( src, 0, src.Length ) ).TrimEnd( '\0' );
			}
		}

		public static uint Crc32( byte[] data )
		{
			uint crc = 0xFFFFFFFF;
			foreach( byte b in data )
			{
				crc ^= b;
				for( int k = 0; k < 8; k++ ) crc = ( crc & 1 ) != 0 ? 0xEDB88320 ^ ( crc >> 1 ) : crc >> 1;
			}
			return crc ^ 0xFFFFFFFF;
		}

		public static string Crc( byte[] data )
		{
			return Convert.ToString( (long)Crc32( data ), 16 );
		}
	}
}
