/*
 * Runs one HTTP request per load call on a single HttpClient shared by all loaders, with proxies
 * off. load resets the result fields, starts _run as a task whose cancellation token expires after
 * the timeout, and returns at once; the caller polls IsEnd, then reads m_status, m_headers,
 * m_bytes or m_error. Any exception, a malformed URL included, ends up in m_error rather than
 * escaping.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// 非同期のHTTPロード1件。IsEnd で終了を確認し、結果を読む。
/// </summary>
public class URLLoaderArk
{
	private static readonly HttpClient _client = new HttpClient( new SocketsHttpHandler { UseProxy = false } );

	private Task _task;
	private CancellationTokenSource _cancel;

	public byte[] m_bytes { get; private set; }
	public Dictionary<string, string> m_headers { get; private set; }
	public int m_status { get; private set; }
	// 接続できない・タイムアウトなど応答が得られなかった場合のエラー
	public string m_error { get; private set; }

	public bool IsEnd
	{
		get { return _task == null || _task.IsCompleted; }
	}

	// postData が null なら GET、それ以外は POST
	public void load( string url, byte[] postData, Dictionary<string, string> headers, int timeOutMiliSec )
	{
		m_bytes = null;
		m_headers = new Dictionary<string, string>();
		m_status = 0;
		m_error = null;
		// A timeout of 0 or less never expires; 5000 cancels the send or the read after five
		// seconds.
		_cancel = new CancellationTokenSource( timeOutMiliSec > 0 ? timeOutMiliSec : Timeout.Infinite );
		_task = _run( url, postData, headers, _cancel.Token );
	}

	private async Task _run( string url, byte[] postData, Dictionary<string, string> headers, CancellationToken token )
	{
		try
		{
			// 不正なURLも通信エラーとして扱う
			HttpRequestMessage req = new HttpRequestMessage( postData == null ? HttpMethod.Get : HttpMethod.Post, url );
			if( postData != null )
			{
				req.Content = new ByteArrayContent( postData );
			}
			if( headers != null )
			{
				foreach( KeyValuePair<string, string> kv in headers )
				{
					req.Headers.TryAddWithoutValidation( kv.Key, kv.Value );
				}
			}
			using( HttpResponseMessage res = await _client.SendAsync( req, token ).ConfigureAwait( false ) )
			{
				m_status = (int)res.StatusCode;
				foreach( var h in res.Headers ) m_headers[h.Key] = string.Join( ",", h.Value );
				foreach( var h in res.Content.Headers ) m_headers[h.Key] = string.Join( ",", h.Value );
				m_bytes = await res.Content.ReadAsByteArrayAsync( token ).ConfigureAwait( false );
			}
		}
		catch( Exception e )
		{
			// Cancellation by the timeout or by cancel() is both reported as "timeout"; an HTTP
			// error status throws nothing and only sets m_status.
			m_error = ( e is OperationCanceledException ) ? "timeout" : e.Message;
		}
	}

	public void cancel()
	{
		if( _cancel != null ) _cancel.Cancel();
	}
}
