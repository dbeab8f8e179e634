// The online IWebSocket: a socket.io client (the served SocketIOClient package, socket.io v4 over a
// WebSocket) of the room server at the url it is given. Messages are encoded as LocalSocket encodes
// them ({"crc","data"}: serialized, masked, base64). Events that arrive on the network thread wait in a
// queue and reach their receivers on the game's thread, when the game polls the socket.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using SocketIO;
using SocketIOClient.Common;
using UnityEngine;

/// <summary>
/// Network callbacks only write to _inbox; every other field is changed by receivers that _dispatch
/// runs on the polling thread.
/// </summary>
public class WebSocket : IWebSocket
{
	/// <summary>
	/// _onSysCall keeps only DISCONNECT and MAINTENANCE in _closeCmd; the values arrive as the cmd
	/// field of a syscall.
	/// </summary>
	public enum SysCallCmd { NONE, DISCONNECT, MAINTENANCE, INTERVAL }
	public enum LogLevel { DEBUG }

	private string _url;
	private SocketIOClient.SocketIO _client;
	private bool _bConnect;
	private bool _bError;
	private SysCallCmd _closeCmd = SysCallCmd.NONE;
	private Dictionary<string, Action<SocketIOEvent>> _externalEvents = new Dictionary<string, Action<SocketIOEvent>>();
	/// <summary>
	/// Filled from the network thread and drained by _dispatch, which every public reader
	/// (isConnect, m_bError, m_closeCmd, RecvData, RecvChat) calls first.
	/// </summary>
	private ConcurrentQueue<SocketIOEvent> _inbox = new ConcurrentQueue<SocketIOEvent>();
	private Queue<Hashtable> _dataQueue = new Queue<Hashtable>();
	private Queue<Hashtable> _chatQueue = new Queue<Hashtable>();

	public bool isConnect { get { _dispatch(); return _bConnect; } }
	public bool m_bError { get { _dispatch(); return _bError; } }
	public SysCallCmd m_closeCmd { get { _dispatch(); return _closeCmd; } }

	public WebSocket(string url)
	{
		_url = url;
		AddReceiver("connect", _onConnect);
		AddReceiver("disconnect", _onDisconnect);
		AddReceiver("error", _onError);
		// These names all share _onReceive, so their payloads land in one data queue without the
		// event name.
		foreach (string ev in new string[] { "login", "join", "leave", "lobby", "always", "aggregate", "send_m", "sendall" })
		{
			AddReceiver(ev, _onReceive);
		}
		AddReceiver("syscall", _onSysCall);
		AddReceiver("chat", _onChat);
		AddReceiver("message", _onMessage);
	}

	public void release()
	{
		Close();
		_externalEvents.Clear();
	}

	public void Close()
	{
		if (_client != null)
		{
			SocketIOClient.SocketIO client = _client;
			_client = null;
			// _client is cleared before the disconnect finishes, so _post drops late connect,
			// disconnect and error notices of the old client; disposal waits for DisconnectAsync.
			client.DisconnectAsync().ContinueWith(t => client.Dispose());
		}
		_bConnect = false;
	}

	public void AddReceiver(string ev, Action<SocketIOEvent> callback)
	{
		// A second registration for the same event replaces the first.
		_externalEvents[ev] = callback;
	}

	public void connect()
	{
		Close();
		_bError = false;
		_closeCmd = SysCallCmd.NONE;
		SocketIOClient.SocketIOOptions options = new SocketIOClient.SocketIOOptions();
		options.Transport = TransportProtocol.WebSocket;
		// With reconnection off, a dropped link stays down until connect is called again.
		options.Reconnection = false;
		SocketIOClient.SocketIO client = new SocketIOClient.SocketIO(new Uri(_url), options);
		client.OnConnected += (s, e) => _post(client, "connect", null);
		client.OnDisconnected += (s, reason) => _post(client, "disconnect", reason);
		client.OnError += (s, err) => _post(client, "error", err);
		client.OnAny((ev, ctx) =>
		{
			JSONObject data;
			// Only the first argument is converted; if it is missing or unreadable the event still
			// queues with a NULL payload.
			try { data = _toJSON(ctx.GetValue<JsonElement>(0)); }
			catch (Exception) { data = new JSONObject(JSONObject.Type.NULL); }
			_inbox.Enqueue(new SocketIOEvent(ev, data));
			return System.Threading.Tasks.Task.CompletedTask;
		});
		_client = client;
		// A failed connect is queued as an error event carrying the base exception's message.
		client.ConnectAsync().ContinueWith(t => { if (t.IsFaulted) _post(client, "error", t.Exception.GetBaseException().Message); });
	}

	public void SendParam(string evname, Hashtable par)
	{
		// Nothing is sent when there is no client (before connect or after Close), and no error is
		// raised.
		if (_client == null) return;
		byte[] data = BinSerializer.serializeToArray(par, false);
		// The crc is taken over the serialized bytes before masking; the mask is a NetRandom
		// stream with the same seed as in decode, so both ends XOR with the same sequence.
		uint crc = Crc32.calc(data);
		byte[] temp = new byte[data.Length];
		NetRandom ran = new NetRandom(3723);
		for (uint idx = 0; idx < data.Length; ++idx)
		{
			temp[idx] = (byte)((data[idx] ^ ran.get8()) & 0xff);
		}
		JsonObject sendData = new JsonObject();
		// The crc goes as lowercase hex without leading zeros, the form decode compares against.
		sendData["crc"] = System.Convert.ToString((long)crc, 16);
		sendData["data"] = System.Convert.ToBase64String(temp);
		_client.EmitAsync(evname, new object[] { sendData });
	}

	public ByteArray decode(string str, string crc = "")
	{
		byte[] preBase64bin = System.Convert.FromBase64String(str);
		ByteArray rcv = new ByteArray();
		rcv.endian = "bigEndian";
		NetRandom ran = new NetRandom(3723);
		// Reusing the seed makes the XOR restore the serialized bytes, and the crc is then checked
		// over these unmasked bytes.
		for (uint idx = 0; idx < preBase64bin.Length; ++idx)
		{
			rcv.write(idx, AScomp.toInt((preBase64bin[idx] ^ ran.get8()) & 0xff));
		}
		// 空の crc は照合しない (syscall)
		if (crc.Length > 0 && System.Convert.ToString((long)Crc32.calc(rcv), 16) != crc) throw new System.FormatException();
		return rcv;
	}

	public Hashtable RecvData()
	{
		_dispatch();
		// Returns null when nothing is queued; each call hands out one message in arrival order.
		return _dataQueue.Count == 0 ? null : _dataQueue.Dequeue();
	}

	public Hashtable RecvChat()
	{
		_dispatch();
		return _chatQueue.Count == 0 ? null : _chatQueue.Dequeue();
	}

	public void DebugLog(string str, LogLevel level = LogLevel.DEBUG)
	{
		Debug.Log("[WebSocket] " + str);
	}

	// 受信したイベントをゲームのスレッドで受け手に渡す
	private void _dispatch()
	{
		SocketIOEvent e;
		while (_inbox.TryDequeue(out e))
		{
			Action<SocketIOEvent> f;
			// Events with no registered receiver are dropped.
			if (_externalEvents.TryGetValue(e.name, out f)) f(e);
		}
	}

	private void _post(SocketIOClient.SocketIO client, string ev, string text)
	{
		if (client != _client) return;	// 閉じた接続の知らせは捨てる
		JSONObject data = new JSONObject(JSONObject.Type.STRING);
		data.str = text;
		_inbox.Enqueue(new SocketIOEvent(ev, data));
	}

	/// <summary>
	/// Converts a System.Text.Json element into a JSONObject tree recursively; every number becomes
	/// a double, and null or undefined become NULL.
	/// </summary>
	private static JSONObject _toJSON(JsonElement el)
	{
		JSONObject obj;
		switch (el.ValueKind)
		{
		case JsonValueKind.Object:
			obj = new JSONObject(JSONObject.Type.OBJECT);
			foreach (JsonProperty p in el.EnumerateObject()) obj.AddField(p.Name, _toJSON(p.Value));
			break;
		case JsonValueKind.Array:
			obj = new JSONObject(JSONObject.Type.ARRAY);
			foreach (JsonElement x in el.EnumerateArray()) obj.list.Add(_toJSON(x));
			break;
		case JsonValueKind.String:
			obj = new JSONObject(JSONObject.Type.STRING);
			obj.str = el.GetString();
			break;
		case JsonValueKind.Number:
			obj = new JSONObject(JSONObject.Type.NUMBER);
			obj.n = el.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			obj = new JSONObject(JSONObject.Type.BOOL);
			obj.b = el.GetBoolean();
			break;
		default:
			obj = new JSONObject(JSONObject.Type.NULL);
			break;
		}
		return obj;
	}

	private void _onConnect(SocketIOEvent e)
	{
		_bConnect = true;
	}

	private void _onDisconnect(SocketIOEvent e)
	{
		_bConnect = false;
		// A disconnect drops unread game data but keeps pending chat.
		_dataQueue.Clear();
	}

	private void _onError(SocketIOEvent e)
	{
		_bError = true;
		DebugLog("error " + e.data.str);
	}

	private void _onReceive(SocketIOEvent e)
	{
		try
		{
			// 復号できない・crc が合わないものは捨てる
			_dataQueue.Enqueue(BinSerializer.deserialize(decode(e.data.GetField("data").str, e.data.GetField("crc").str), 0) as Hashtable);
		}
		catch (Exception) {}
	}

	private void _onSysCall(SocketIOEvent e)
	{
		try
		{
			if (!e.data.HasField("data")) return;
			Hashtable hash = BinSerializer.deserialize(decode(e.data.GetField("data").str), 0) as Hashtable;
			// cmd is cast to int and then to SysCallCmd; any other command, such as INTERVAL,
			// leaves _closeCmd as it was, and a stored command stays until the next connect.
			SysCallCmd cmd = (SysCallCmd)(int)hash["cmd"];
			if (cmd == SysCallCmd.DISCONNECT || cmd == SysCallCmd.MAINTENANCE)
			{
				_closeCmd = cmd;
			}
		}
		catch (Exception) {}
	}

	private void _onChat(SocketIOEvent e)
	{
		try
		{
			// Chat is decoded and crc-checked like game data but goes to its own queue; failures
			// are discarded silently.
			_chatQueue.Enqueue(BinSerializer.deserialize(decode(e.data.GetField("data").str, e.data.GetField("crc").str), 0) as Hashtable);
		}
		catch (Exception) {}
	}

	private void _onMessage(SocketIOEvent e)
	{
		// Server messages are only logged.
		if (e.data.HasField("message")) DebugLog(e.data.GetField("message").str);
	}
}
