/*
 * Emulates a socket connection in-process. SendParam encodes a Hashtable as a network packet would
 * be encoded, then hands it straight to the receiver registered for that event name. The
 * constructor registers the handlers. Data events are decoded, checked against their CRC and
 * queued, and RecvData takes them out in arrival order. SendParam and decode must seed NetRandom
 * with the same value, because the XOR mask only cancels out when both sides draw identical bytes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SocketIO;

public class LocalSocket : IWebSocket
{
	public bool isConnect { get; private set; }
	public bool m_bError { get { return false; } }
	public WebSocket.SysCallCmd m_closeCmd { get { return WebSocket.SysCallCmd.NONE; } }

	public void release()
	{
		Close();
	}

	public void Close()
	{
		// Close removes every receiver, including the ones the constructor registered, so a later
		// SendParam finds no handler for any event name.
		_externalEvents.Clear();
		isConnect = false;
	}

	public void AddReceiver( string ev, Action<SocketIOEvent> callback )
	{
		// Dictionary.Add throws ArgumentException if ev is already registered, so each event name
		// can have only one callback.
		_externalEvents.Add( ev, callback );
	}

	public void connect()
	{
		isConnect = true;
	}

	public void SendParam( string evname, Hashtable par )
	{
		byte[] data = BinSerializer.serializeToArray( par, false );
		ByteArray tmp = new ByteArray();
		tmp.Set( data );
		// The CRC is taken over the plain serialized bytes, before masking, which are the same
		// bytes decode checks after unmasking.
		uint crc = Crc32.calc( tmp );
		ByteArray ba = new ByteArray();
		ba.endian = "bigEndian";
		byte[] temp = new byte[ data.Length ];
		NetRandom ran = new NetRandom( 3723 );
		for( uint idx = 0; idx < data.Length; ++idx )
		{
			// Each byte is XORed with the next keystream byte; decode applies the same stream
			// again, which restores the original.
			temp[idx] = (byte)( ( data[idx] ^ ran.get8() ) & 0xff );
		}
		var str = System.Convert.ToBase64String( temp );
		var sendData = new JSONObject( JSONObject.Type.OBJECT );
		// Base-16 formatting gives lowercase hex without leading zeros, so a CRC of 0x00ABCDEF is
		// sent as "abcdef". decode formats its own result the same way, so a plain string
		// comparison works.
		sendData.AddField("crc", System.Convert.ToString( (long)crc, 16 ) );
		sendData.AddField("data", str );
		var e = new SocketIOEvent( evname, sendData );
		// The Dictionary indexer throws KeyNotFoundException when no receiver is registered for
		// evname.
		var f = _externalEvents[ evname ];
		f( e );
	}
	
	public ByteArray decode( string str, string crc = "" )
	{
		byte[] preBase64bin = System.Convert.FromBase64String( str );
		ByteArray tmp = new ByteArray();
		tmp.Set( preBase64bin );
		ByteArray rcv = new ByteArray();
		rcv.endian = "bigEndian";
		NetRandom ran = new NetRandom( 3723 );
		for( uint idx = 0; idx < tmp.length; ++idx )
		{
			rcv.write( idx, AScomp.toInt( ( tmp.bytes[idx] ^ ran.get8() ) & 0xff ) );
		}
		var cCheck = System.Convert.ToString( (long)Crc32.calc( rcv ), 16 );
		// An empty crc skips the check, which is how _onSysCall calls it. A mismatch throws, and
		// the calling handler's catch drops that message.
		if( crc.Length > 0 && cCheck != crc ) throw new System.FormatException();
		return rcv;
	}
	
	public Hashtable RecvData()
	{
		// Returns null when nothing is queued, otherwise the oldest decoded Hashtable.
		if( _dataQueue.Count == 0 ){
			return null;
		}
		var hash = _dataQueue.Dequeue();
		return hash;
	}
	
	public Hashtable RecvChat()
	{
		return new Hashtable();
	}

	public void DebugLog(string str, WebSocket.LogLevel level = WebSocket.LogLevel.DEBUG)
	{
	}

	private Dictionary<string, Action<SocketIOEvent>> _externalEvents = new Dictionary<string, Action<SocketIOEvent>>();
	private Queue<Hashtable> _dataQueue = new Queue<Hashtable>();
	private Queue<Hashtable> _chatQueue = new Queue<Hashtable>();
	
	public LocalSocket()
	{
		AddReceiver("connect", _onConnect);
		AddReceiver("disconnect", _onDisconnect);
		AddReceiver("error", _onError);
		AddReceiver("login", _onReceive);
		AddReceiver("join", _onReceive);
		AddReceiver("leave", _onReceive);
		AddReceiver("lobby", _onReceive);
		AddReceiver("always", _onReceive);
		AddReceiver("aggregate", _onReceive);
		AddReceiver("send_m", _onReceive);
		AddReceiver("sendall", _onReceive);
		AddReceiver("syscall", _onSysCall);
		AddReceiver("chat", _onChat);
		AddReceiver("message", _onMessage);
	}
	
	private void _onError(SocketIOEvent e)
	{
	}
	
	private void _onConnect(SocketIOEvent e)
	{
	}
	
	private void _onDisconnect(SocketIOEvent e)
	{
		isConnect = false;
		// Data that was queued but not yet read is discarded on disconnect.
		_dataQueue.Clear();
	}
	
	private void _onReceive(SocketIOEvent e)
	{
		try
		{
			var hash = BinSerializer.deserialize( decode( e.data.GetField("data").str, e.data.GetField("crc").str ), 0 ) as Hashtable;
			_dataQueue.Enqueue( hash );
		}
		catch( Exception ex ){}
	}

	private void _onSysCall( SocketIOEvent e )
	{
		try
		{
			if( e.data.HasField("data" ) )
			{
				string data = e.data.GetField("data").str;
				ByteArray ba = decode( data );
				Hashtable hash = BinSerializer.deserialize( ba, 0 ) as Hashtable;
				WebSocket.SysCallCmd cmd = (WebSocket.SysCallCmd)(int)hash["cmd"];
				switch( cmd )
				{
					case WebSocket.SysCallCmd.DISCONNECT:
						break;
					case WebSocket.SysCallCmd.MAINTENANCE:
						break;
					case WebSocket.SysCallCmd.INTERVAL:
						break;
				}
			}
		}
		catch( Exception ex )
		{
		}
	}

	private void _onChat( SocketIOEvent e )
	{
		try
		{
			var hash = BinSerializer.deserialize( decode( e.data.GetField("data").str, e.data.GetField("crc").str ), 0 ) as Hashtable;
			_chatQueue.Enqueue( hash );
		}
		catch( Exception ex ){}
	}

	private void _onMessage( SocketIOEvent e )
	{
		try
		{
			 JSONObject data = e.data;
	         string reason = data.GetField("id").str;
	         string description = data.GetField("message").str;

		}
		catch( Exception ex ){}
	}
}
