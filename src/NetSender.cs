/*
 * Carries one HTTP request from sending through to its result: the constructor sends at once, and
 * control, called each frame, turns a finished loader into a NetResult. A failed or unreadable
 * reply makes _makeResult return null. With a retry callback the sender then waits, after handing
 * over _retry and _abort, until one of them is called; without one it ends with ERROR_CONNECTION.
 * _end and cancel clear both callbacks, so after either of them the end callback is never called
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerProtocol;

/// <summary>
/// 1件の通信(送信・受信待ち・リトライ)を受け持つ。
/// 応答が得られない(切断・タイムアウト・HTTPエラー・CRC不一致)場合はリトライコールバックに
/// 再送処理と中断処理を渡す。リトライコールバックが無ければエラーで終了する。
/// </summary>
public class NetSender
{
	public delegate void EndCallback( NetResult res );
	public delegate void RetryCallback( Action<object> retryProc, ZnCallback.DefaultCallback endProc );

	// 応答が得られなかったときのエラーコード
	public const int ERROR_CONNECTION = -1;

	private string _url;
	private byte[] _body;
	private Hashtable _packet;
	private bool _bProtocol;
	private EndCallback _cbEnd;
	private RetryCallback _cbRetry;
	private URLLoaderArk _loader;
	private bool _bWaitRetry;

	public bool m_bEnd { get; private set; }

	// ゲートウェイの電文(応答の errorCode/data を返す)
	public NetSender( string url, Hashtable packet, EndCallback cbEnd, RetryCallback cbRetry )
	{
		_url = url;
		_packet = packet;
		_bProtocol = true;
		_cbEnd = cbEnd;
		_cbRetry = cbRetry;
		_send();
	}

	// URLへの直接リクエスト(body が null なら GET)。応答本文をそのまま data["result"] に入れる
	public NetSender( string url, byte[] body, EndCallback cbEnd, RetryCallback cbRetry )
	{
		_url = url;
		_body = body;
		_bProtocol = false;
		_cbEnd = cbEnd;
		_cbRetry = cbRetry;
		_send();
	}

	private void _send()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		if( _bProtocol )
		{
			_body = Packet.pack( _packet );
			// The CRC header is computed over the packed body, and a reply is accepted only if its
			// own CRC header matches its bytes.
			headers[Packet.HEADER_CRC] = Packet.crc( _body );
		}
		_loader = new URLLoaderArk();
		_loader.load( _url, _body, headers, NetManager.getInstance().m_netTimeOutMiliSec );
	}

	// 毎フレーム呼ぶ。終了したら true
	public bool control()
	{
		if( m_bEnd ) return true;
		if( _bWaitRetry || !_loader.IsEnd ) return false;

		NetResult res = _makeResult();
		if( res == null )
		{
			if( _cbRetry != null )
			{
				_bWaitRetry = true;
				_cbRetry( _retry, _abort );
				// This returns true only if the retry callback has already called _abort
				// synchronously.
				return m_bEnd;
			}
			res = new NetResult( ERROR_CONNECTION, null );
		}
		_end( res );
		return true;
	}

	private NetResult _makeResult()
	{
		if( _loader.m_error != null || _loader.m_status != 200 || _loader.m_bytes == null )
		{
			return null;
		}
		byte[] bytes = _loader.m_bytes;
		if( !_bProtocol )
		{
			ByteArray ba = new ByteArray();
			ba.Set( bytes );
			Hashtable data = new Hashtable();
			data["result"] = ba;
			return new NetResult( 0, data );
		}
		string crc;
		if( !_loader.m_headers.TryGetValue( Packet.HEADER_CRC, out crc ) || crc != Packet.crc( bytes ) )
		{
			return null;
		}
		Hashtable reply;
		try
		{
			reply = Packet.unpack( bytes );
		}
		catch( FormatException )
		{
			return null;
		}
		if( reply == null ) return null;
		// A reply without errorCode converts to 0 through Convert.ToInt32 of null, and data that
		// is not a Hashtable becomes an empty table.
		return new NetResult( Convert.ToInt32( reply["errorCode"] ), reply["data"] as Hashtable );
	}

	// 再送。新しいパラメータが渡されればそれで電文を作り直す
	private void _retry( object newParam )
	{
		if( m_bEnd ) return;
		if( _bProtocol && newParam is Hashtable )
		{
			// A resend rebuilds the body with the new param but keeps the session values stored in
			// the packet at the first send.
			_packet["param"] = newParam;
		}
		_bWaitRetry = false;
		_send();
	}

	// リトライせずに中断
	private void _abort()
	{
		if( m_bEnd ) return;
		_end( new NetResult( ERROR_CONNECTION, null ) );
	}

	private void _end( NetResult res )
	{
		m_bEnd = true;
		_bWaitRetry = false;
		EndCallback cb = _cbEnd;
		_cbEnd = null;
		_cbRetry = null;
		if( cb != null ) cb( res );
	}

	public void cancel()
	{
		m_bEnd = true;
		_cbEnd = null;
		_cbRetry = null;
		if( _loader != null ) _loader.cancel();
	}
}
