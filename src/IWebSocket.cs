/*
 * Wraps a SocketIO connection: events go out as a Hashtable under an event name, and callbacks
 * registered per event name receive a SocketIOEvent.
 */
using System;
using System.Collections;
using SocketIO;

public interface IWebSocket
{
	bool isConnect{get;}

	bool m_bError{get;}
	WebSocket.SysCallCmd	m_closeCmd	{ get; }

	void release();	/// 解放　
	void Close();	/// WebSocketクローズ
	void AddReceiver(string ev, Action<SocketIOEvent> callback);
	void connect();
	void SendParam(string evname, Hashtable par);
	/// <summary>
	/// crc defaults to an empty string, so callers may omit it.
	/// </summary>
	ByteArray decode( string str, string crc = "" ) ;
	Hashtable RecvData();	/// 受信データを返す。
	Hashtable RecvChat();	/// チャットメッセージを返す

	void DebugLog(string str, WebSocket.LogLevel level);

}
