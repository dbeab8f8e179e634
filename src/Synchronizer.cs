/*
 * A caller starts a request (connect, login, create or join), which sets _wait, then polls
 * response each frame until it returns true. Only one request is tracked, so a new one replaces
 * the awaited answer and the error callback. While a request waits, messages holding none of
 * result, roomId or userId are dropped; once idle, every received table is passed through. leave,
 * lockRoom and send go straight to the socket with no wait.
 */
using System.Collections;

/// <summary>
/// 対戦ルームサーバとの送受信。オンラインは WebSocket、オフライン(切断後の続行)は LocalSocket を使う。
/// 要求 (login / create / join) の応答は要求と同じ形の表で、"result" が無いか SYNC_RES_OK なら成功。
/// </summary>
public class Synchronizer
{
	private enum _WAIT { NONE, CONNECT, LOGIN, JOIN }

	private IWebSocket				_socket;
	private _WAIT					_wait;
	private ZnCallback.IntCallback	_cbError;
	private Hashtable				_receiveData;
	private int						_recieveResult;

	public Synchronizer( IWebSocket socket )
	{
		_socket = socket;
		// m_roomId is empty, not null, until a join answer fills it.
		m_roomId = string.Empty;
	}

	public bool m_bError { get { return _socket.m_bError; } }
	public int m_recieveResult { get { return _recieveResult; } }
	public Hashtable receiveData { get { return _receiveData; } }
	public WebSocket.SysCallCmd m_closeCmd { get { return _socket.m_closeCmd; } }
	// 入った部屋とその中の自分・ホストの番号 (join の応答から)
	public string m_roomId { get; private set; }
	public int m_playerId { get; private set; }
	public int m_masterId { get; private set; }

	public bool isConnect()
	{
		return _socket.isConnect;
	}

	public void connect()
	{
		_wait = _WAIT.CONNECT;
		_socket.connect();
	}

	public void close()
	{
		_wait = _WAIT.NONE;
		_socket.Close();
	}

	public void login( string loginId )
	{
		ProfileUser user = ProfileSystem.m_profileUser;
		Hashtable data = new Hashtable();
		data["userId"] = loginId;
		data["name"] = user.m_name;
		data["titleId"] = user.m_titleId;
		data["level"] = user.m_level;
		data["multiLevel"] = user.m_multiRank;
		data["vipRank"] = user.m_vipRank;
		data["teamId"] = user.m_team.m_teamId;
		data["teamName"] = user.m_team.m_teamName;
		_request( _WAIT.LOGIN, "login", data, null );
	}

	public void create( int eventId, ZnCallback.IntCallback cbError )
	{
		Hashtable data = new Hashtable();
		data["eventId"] = eventId;
		_request( _WAIT.JOIN, "create", data, cbError );
	}

	public void join( string roomId, ZnCallback.IntCallback cbError )
	{
		Hashtable data = new Hashtable();
		data["roomId"] = roomId;
		_request( _WAIT.JOIN, "join", data, cbError );
	}

	public void leave( string roomId )
	{
		Hashtable data = new Hashtable();
		data["roomId"] = roomId;
		send( "leave", data );
	}

	public void lockRoom( bool bLock )
	{
		Hashtable data = new Hashtable();
		data["bLock"] = bLock;
		send( "lobby", data );
	}

	// "sendall" は部屋の全員 (自分も) へ、"send_m" はホストへ
	public void send( string ev, Hashtable data )
	{
		_socket.SendParam( ev, data );
	}

	// 以後は端末の中だけで送受信する (送ったものが自分に届く)
	public void changeLocalSocket()
	{
		_socket.release();
		// The old socket is released before the swap. The new one connects at once without setting
		// _wait, so response reads from it directly.
		_socket = new LocalSocket();
		_socket.connect();
	}

	/// <summary>
	/// 待っている応答か、部屋の受信データが1つ届いたら true (receiveData に入る)。
	/// 失敗の応答は要求のエラーコールバックへ渡し、false を返す。
	/// </summary>
	public bool response()
	{
		if( _wait == _WAIT.CONNECT )
		{
			if( !_socket.isConnect )
			{
				return false;
			}
			_wait = _WAIT.NONE;
			// A connect that ends with the MAINTENANCE close command still returns true, and
			// SYNC_RES_MAINTENANCE is left in the result for the caller to check.
			_recieveResult = ( _socket.m_closeCmd == WebSocket.SysCallCmd.MAINTENANCE ) ? MultiNetworkId.SYNC_RES_MAINTENANCE : MultiNetworkId.SYNC_RES_OK;
			return true;
		}
		Hashtable hash = _socket.RecvData();
		if( hash == null )
		{
			return false;
		}
		// 応答 (result か roomId か userId を持つ) を待つ間に届いた前の部屋の知らせ (一覧や退室) は捨てる
		bool bAnswer = hash.ContainsKey( "result" ) || hash.ContainsKey( "roomId" ) || hash.ContainsKey( "userId" );
		if( _wait != _WAIT.NONE && !bAnswer )
		{
			return false;
		}
		if( _wait != _WAIT.NONE )
		{
			// A missing result counts as success, as with a join answer that carries only roomId,
			// playerId and masterId.
			_recieveResult = hash.ContainsKey( "result" ) ? AScomp.toInt( hash["result"] ) : MultiNetworkId.SYNC_RES_OK;
			_WAIT wait = _wait;
			// _wait is cleared before the error callback, so a callback that starts a new request
			// keeps that request's wait.
			_wait = _WAIT.NONE;
			if( _recieveResult != MultiNetworkId.SYNC_RES_OK )
			{
				if( _cbError != null ) { _cbError( _recieveResult ); }
				return false;
			}
			// Only create and join, which both wait as JOIN, record the room; a login answer
			// leaves the ids unchanged.
			if( wait == _WAIT.JOIN )
			{
				m_roomId = AScomp.toString( hash["roomId"] );
				m_playerId = AScomp.toInt( hash["playerId"] );
				m_masterId = AScomp.toInt( hash["masterId"] );
			}
		}
		// On a failure this line is not reached, so receiveData keeps the previous table.
		_receiveData = hash;
		return true;
	}

	private void _request( _WAIT wait, string ev, Hashtable data, ZnCallback.IntCallback cbError )
	{
		_wait = wait;
		_cbError = cbError;
		send( ev, data );
	}
}
