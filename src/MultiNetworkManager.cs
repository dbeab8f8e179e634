/*
 * Keeps one room-server connection plus command and message state in a lazily created instance.
 * connect asks the game server for a URL and builds a controller over a WebSocket. login,
 * createRoom, joinRoom and lockRoom call that controller without a null check, so they need
 * connect first. control runs each frame: it drives the controller, adopts the room id the server
 * assigns, and fires m_cbDisconnect once when a live connection drops. Commands queued by
 * sendCommand are stamped with the frame counter and flushed in grouped messages by updateCommand.
 * changeLocal swaps in a LocalSocket-based controller, and disconnect tears everything down.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 協力対戦の通信の窓口。ゲームサーバへの部屋の問い合わせ (NetTaskMulti*) と、
/// 対戦ルームサーバとの接続・部屋・コマンドの送受信 (MultiSynchronizerController) をまとめる。
/// ProcessMain が毎フレーム control を呼ぶ。
/// </summary>
public class MultiNetworkManager
{
	public delegate void RoomIdCallback( int serverState, string roomId, int eventId, int result, MultiQuestEventData eventData );
	public delegate void ExitPlayerCallback( string userId, bool bHost );

	private static MultiNetworkManager _instance = null;
	public static MultiNetworkManager getInstance()
	{
		if( _instance == null )
		{
			_instance = new MultiNetworkManager();
		}
		return _instance;
	}

	private MultiSynchronizerController	_controller;
	private List<MultiComBase>			_aCommand = new List<MultiComBase>();
	/// <summary>
	/// Stamped onto each queued command. updateCount advances it, resetCounter sets it and clear
	/// zeroes it.
	/// </summary>
	private uint						_frameCounter;
	private ExitPlayerCallback			_cbExitPlayer;
	/// <summary>
	/// Records that a connection was seen, so m_cbDisconnect fires once on the drop rather than
	/// every frame while unconnected.
	/// </summary>
	private bool						_bConnected;

	public bool					m_bHost { get; private set; }
	public MultiRoomData		m_roomData { get; private set; }
	public Hashtable			m_receiveData { get; private set; }
	public string				m_code = string.Empty;
	public string				m_urlSchemeLauncherUrl = string.Empty;
	public ZnCallback.DefaultCallback	m_cbDisconnect;

	/// <summary>
	/// Both ids read as 0 while no synchronizer exists.
	/// </summary>
	public int m_myId { get { return _synchronizer != null ? _synchronizer.m_playerId : 0; } }
	public int m_masterId { get { return _synchronizer != null ? _synchronizer.m_masterId : 0; } }

	private Synchronizer _synchronizer { get { return _controller != null ? _controller.m_synchronizer : null; } }

	public void control()
	{
		if( _controller == null )
		{
			return;
		}
		_controller.control();
		Synchronizer sync = _synchronizer;
		if( sync == null )
		{
			return;
		}
		// 部屋に入ったら、サーバの付けた部屋番号を持つ
		if( m_roomData != null && sync.m_roomId.Length > 0 && sync.m_roomId != m_code )
		{
			// setup keeps the current event id and replaces only the room id. Storing the id in
			// m_code makes this run once per change.
			m_roomData.setup( sync.m_roomId, m_roomData.m_eventId );
			m_code = sync.m_roomId;
		}
		if( sync.isConnect() )
		{
			_bConnected = true;
		}
		else if( _bConnected )
		{
			// つながっていた接続が切れた
			_bConnected = false;
			if( m_cbDisconnect != null ) { m_cbDisconnect(); }
		}
	}

	// 接続先はゲームサーバが教える (NetTaskMTPrelogin)
	public void connect( ZnCallback.IntCallback cbConnect, ZnCallback.IntCallback cbError )
	{
		// Any existing controller is closed and released first, which also clears room data, the
		// host flag and queued commands.
		disconnect( false );
		NetMediator.getInstance().request( new NetTaskMTPrelogin( ( res ) =>
		{
			if( AScomp.toInt( res.data["result"] ) != 0 )
			{
				// A nonzero prelogin result is reported through cbConnect, not cbError, and no
				// controller is created.
				cbConnect( MultiNetworkId.SYNC_RES_CONNECT_ERROR );
				return;
			}
			Synchronizer sync = new Synchronizer( new WebSocket( AScomp.toString( res.data["url"] ) ) );
			_controller = new MultiSynchronizerController( sync, ProfileSystem.m_profileUser.m_userId );
			_controller.setConnect( cbConnect, cbError );
		}));
	}

	public void login( ZnCallback.DefaultCallback cbLogin, ZnCallback.IntCallback cbError )
	{
		_controller.login( cbLogin, cbError );
	}

	public void createRoom( MultiRoomData roomData, ZnCallback.IntCallback cbError )
	{
		m_roomData = roomData;
		m_bHost = true;
		_controller.createRoom( roomData, cbError );
	}

	public void joinRoom( MultiRoomData roomData, ZnCallback.IntCallback cbError )
	{
		m_roomData = roomData;
		m_bHost = false;
		_controller.joinRoom( roomData, cbError );
	}

	public void leave()
	{
		if( _controller != null && m_roomData != null )
		{
			_controller.leave( m_roomData.m_roomId );
		}
	}

	public void lockRoom( bool bLock )
	{
		_controller.lockRoom( bLock );
	}

	public void forceStart()
	{
		// Broadcast with an empty payload, so the protocol key alone carries the request.
		sendRoomData( ROOM_PROTOCOL.P_FORCESTART, new Hashtable() );
	}

	/// <summary>
	/// 部屋の全員 (自分も) へ { protocol: data } を送る
	/// </summary>
	public void sendRoomData( string protocol, Hashtable data )
	{
		if( _synchronizer == null )
		{
			return;
		}
		Hashtable hash = new Hashtable();
		hash[protocol] = data;
		_synchronizer.send( "sendall", hash );
	}

	public void setExitPlayerCallback( ExitPlayerCallback cbExitPlayer )
	{
		_cbExitPlayer = cbExitPlayer;
	}

	/// <summary>
	/// 部屋の受信データ。退室の知らせ ("exit") は退室コールバックにも渡す
	/// </summary>
	public Hashtable getRoomResponse()
	{
		if( _controller == null )
		{
			return null;
		}
		Hashtable res = _controller.getRoomResponse();
		// The exit callback fires on every call whose response holds an "exit" entry, in addition
		// to returning that response.
		Hashtable exit = ( res != null ) ? res["exit"] as Hashtable : null;
		if( exit != null && _cbExitPlayer != null )
		{
			_cbExitPlayer( AScomp.toString( exit["userId"] ), AScomp.toBoolean( exit["bHost"] ) );
		}
		return res;
	}

	public bool response()
	{
		m_receiveData = getRoomResponse();
		return m_receiveData != null;
	}

	/// <summary>
	/// コマンドは updateCommand でまとめて送る。その時のフレームカウンタを付ける
	/// </summary>
	public void sendCommand( MultiComBase com )
	{
		com.m_param[MultiComBase.LABEL_FRAME_COUNTER] = _frameCounter;
		_aCommand.Add( com );
	}

	public bool isExistCom( MultiComBase.COM com )
	{
		return _aCommand.Any( c => c.m_com == com );
	}

	/// <summary>
	/// 溜めたコマンドを、送り先の同じ続きごとに { type, data:[...] } で送る。MASTER はホストへ、SLAVE は全員へ
	/// </summary>
	public void updateCommand()
	{
		int idx = 0;
		// Sends runs of consecutive commands that share a send type, keeping their order. For
		// example, MASTER, MASTER, SLAVE, MASTER becomes three messages: two params via send_m,
		// one via sendall and one via send_m. The queue is cleared even when no synchronizer
		// exists.
		while( idx < _aCommand.Count && _synchronizer != null )
		{
			MultiComBase.SEND type = _aCommand[idx].m_sendType;
			ArrayList data = new ArrayList();
			for( ; idx < _aCommand.Count && _aCommand[idx].m_sendType == type; ++idx )
			{
				data.Add( _aCommand[idx].m_param );
			}
			Hashtable hash = new Hashtable();
			hash["type"] = (int)type;
			hash["data"] = data;
			_synchronizer.send( type == MultiComBase.SEND.MASTER ? "send_m" : "sendall", hash );
		}
		_aCommand.Clear();
	}

	public void updateCount()
	{
		++_frameCounter;
	}

	public void resetCounter( uint counter )
	{
		_frameCounter = counter;
	}

	/// <summary>
	/// 以後はこの端末が全員分を進める: 接続を端末の中だけのものに替える (接続が無ければ作る)
	/// </summary>
	public void changeLocal( int masterType, int[] ids )
	{
		if( _controller == null )
		{
			// A local controller is created only when none exists. An existing controller is
			// switched in place by changeLocal.
			_controller = MultiSynchronizerController.createLocalSynchronizerController( new Synchronizer( new LocalSocket() ), ProfileSystem.m_profileUser.m_userId );
		}
		_controller.changeLocal();
		// Reset so that control does not report the end of the earlier connection as a disconnect.
		_bConnected = false;
		m_bHost = ( masterType == (int)MasterType.SERVER );
	}

	public void setResumedRoomData( MultiRoomData roomData )
	{
		m_roomData = roomData;
		m_code = roomData.m_roomId;
		// Rejoins with no error callback and sets m_code up front, so control does not run setup
		// again for the same id.
		_controller.joinRoom( roomData, null );
	}

	public bool isMaintenance()
	{
		return _synchronizer != null && _synchronizer.m_closeCmd == WebSocket.SysCallCmd.MAINTENANCE;
	}

	public void checkRoomId( string code, RoomIdCallback cbResult )
	{
		NetMediator.getInstance().request( new NetTaskMultiCheckRoomId( ( res ) => _callRoomId( res, cbResult ), code ) );
	}

	public void getRandomRoom( int eventId, int order, RoomIdCallback cbResult )
	{
		NetMediator.getInstance().request( new NetTaskMultiGetRoomId( ( res ) => _callRoomId( res, cbResult ), eventId, order ) );
	}

	// 部屋が無ければ eventId は -1
	private void _callRoomId( NetResult res, RoomIdCallback cbResult )
	{
		// A missing eventId is reported as -1 and a missing eventData as null.
		Hashtable data = res.data;
		Hashtable eventData = data["eventData"] as Hashtable;
		cbResult( AScomp.toInt( data["serverState"] ), AScomp.toString( data["roomId"] ),
		          data.ContainsKey( "eventId" ) ? AScomp.toInt( data["eventId"] ) : -1, AScomp.toInt( data["result"] ),
		          eventData != null ? new MultiQuestEventData( eventData ) : null );
	}

	public void clear()
	{
		// Resets command state and the last received data only. The connection and room are
		// untouched.
		_aCommand.Clear();
		_frameCounter = 0;
		m_receiveData = null;
	}

	public void disconnect( bool bError )
	{
		if( _controller != null )
		{
			_controller.setClose();
			_controller.release();
			_controller = null;
		}
		_bConnected = false;
		m_bHost = false;
		m_roomData = null;
		clear();
	}

	public void finalize()
	{
		disconnect( false );
	}
}
