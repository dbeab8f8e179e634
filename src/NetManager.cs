/*
 * Single shared holder of server endpoints, session values and the list of NetSender requests in
 * flight. sendProtocol wraps parameters in a packet carrying the current session ids and sends it
 * to the gateway URL, while sendRequest sends a raw UTF-8 body to any URL. Both only add a sender,
 * so control must run every frame to move them along. initialize cancels every sender, clears the
 * gateway URL, native session URL, session id, native token and native session id, and reloads the
 * AES key and IV from configuration, so values set for those fields before it are lost.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ゲームサーバとの通信の窓口。接続先・セッション情報を持ち、送信中の通信を毎フレーム進める。
/// ゲートウェイURLは NetTaskGetURL が設定の "guideurl" から取得して setGatewayUrl する。
/// 暗号鍵は設定 "aesKey" / "aesIv" から読む。
/// </summary>
public class NetManager
{
	private static NetManager _inscance = null;
	public static NetManager getInstance()
	{
		if( _inscance == null )
		{
			_inscance = new NetManager();
		}
		return _inscance;
	}

	public const string KEY_AES_KEY = "aesKey";
	public const string KEY_AES_IV = "aesIv";

	private List<NetSender> _aSender = new List<NetSender>();

	private string _gatewayUrl = string.Empty;
	private string _nativeSessionCreateUrl = string.Empty;
	private string _multiPlayUrl = string.Empty;
	/// <summary>
	/// This value is read when a packet is built, so a new session id only affects packets sent
	/// after setSessionId.
	/// </summary>
	private uint _sessionId;
	private string _sharedSecurityKey = string.Empty;
	private uint _rsCryptKey;
	private string _rsConToken = string.Empty;

	/// <summary>
	/// This timeout is passed to the loader on every send and resend; 30000 is 30 seconds.
	/// </summary>
	public int m_netTimeOutMiliSec = 30000;
	public string m_nativeToken { get; private set; }
	public string m_nativeSessionId { get; private set; }

	public string nativeSessionCreateUrl
	{
		get { return _nativeSessionCreateUrl; }
	}

	private NetManager()
	{
		m_nativeToken = string.Empty;
		m_nativeSessionId = string.Empty;
	}

	public void initialize()
	{
		cancelAll();
		_gatewayUrl = string.Empty;
		_nativeSessionCreateUrl = string.Empty;
		_sessionId = 0;
		m_nativeToken = string.Empty;
		m_nativeSessionId = string.Empty;
		AES.setKey( (string)Preference.getInstance().getConfigValue( KEY_AES_KEY ),
					(string)Preference.getInstance().getConfigValue( KEY_AES_IV ) );
	}

	public void setGatewayUrl( string url ) { _gatewayUrl = url; }
	public void setNativeSessionCreateUrl( string url ) { _nativeSessionCreateUrl = url; }
	public void setMultiPlayURL( string url ) { _multiPlayUrl = url; }
	public void setSessionId( uint sessionId ) { _sessionId = sessionId; }
	public void setNativeToken( string token ) { m_nativeToken = token; }
	public void setNativeSessionId( string id ) { m_nativeSessionId = id; }
	public void setSharedSecurityKey( string key ) { _sharedSecurityKey = key; }
	public void setRSCryptKey( uint key ) { _rsCryptKey = key; }
	public void setRSConToken( string token ) { _rsConToken = token; }

	/// <summary>
	/// プロトコル送信(ゲートウェイへ)
	/// </summary>
	public void sendProtocol( int protocolId, Hashtable param, NetSender.EndCallback cbResult, NetSender.RetryCallback cbRetry )
	{
		Hashtable packet = new Hashtable();
		packet["protocolId"] = protocolId;
		// Session values are placed into this packet now, so changing them later does not alter a
		// request already added.
		packet["sessionId"] = _sessionId;
		packet["nativeSessionId"] = m_nativeSessionId;
		packet["param"] = param;
		_aSender.Add( new NetSender( _gatewayUrl, packet, cbResult, cbRetry ) );
	}

	/// <summary>
	/// URLへ直接送信(body が null なら GET)。応答本文は data["result"] の ByteArray
	/// </summary>
	public void sendRequest( string url, string body, NetSender.EndCallback cbResult, NetSender.RetryCallback cbRetry )
	{
		byte[] bytes = ( body != null ) ? Encoding.UTF8.GetBytes( body ) : null;
		_aSender.Add( new NetSender( url, bytes, cbResult, cbRetry ) );
	}

	// 送信中の通信をすべて中止(応答コールバックは呼ばない)
	public void cancelAll()
	{
		for( int i = 0; i < _aSender.Count; i++ ) _aSender[i].cancel();
		_aSender.Clear();
	}

	// 毎フレーム: 送信中の通信を進め、終わったものを外す
	public void control()
	{
		// The loop runs over a copy because a sender's end callback may add senders to _aSender or
		// cancel them while it runs.
		NetSender[] aSender = _aSender.ToArray();
		for( int i = 0; i < aSender.Length; i++ )
		{
			if( aSender[i].control() )
			{
				_aSender.Remove( aSender[i] );
			}
		}
	}
}
