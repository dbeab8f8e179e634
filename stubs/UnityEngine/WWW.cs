// Stand-in for the game engine (Unity): a web request. It does a real HTTP request with the
// framework's HttpClient; isDone turns true when the answer (or the failure) is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient _client = new HttpClient();

		public string url { get; private set; }
		Task _task;
		byte[] _bytes;
		string _error;

		// postData が null なら GET、あれば POST
		public WWW( string url ) : this( url, null, null )
		{
		}

		public WWW( string url, byte[] postData ) : this( url, postData, null )
		{
		}

		public WWW( string url, byte[] postData, Dictionary<string, string> headers )
		{
			this.url = url;
			HttpRequestMessage req = new HttpRequestMessage( postData == null ? HttpMethod.Get : HttpMethod.Post, url );
			if( postData != null ){
				req.Content = new ByteArrayContent( postData );
				req.Content.Headers.TryAddWithoutValidation( "Content-Type", "application/x-www-form-urlencoded" );
			}
			if( headers != null ){
				foreach( KeyValuePair<string, string> h in headers ){
					if( !req.Headers.TryAddWithoutValidation( h.Key, h.Value ) && req.Content != null ){
						req.Content.Headers.Remove( h.Key );
						req.Content.Headers.TryAddWithoutValidation( h.Key, h.Value );
					}
				}
			}
			_task = send( req );
		}

		async Task send( HttpRequestMessage req )
		{
			try {
				using( HttpResponseMessage res = await _client.SendAsync( req ).ConfigureAwait( false ) ){
					_bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait( false );
					if( !res.IsSuccessStatusCode ){
						_error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch( Exception e ){
				_error = e.Message;
				_bytes = new byte[0];
			}
		}

		public bool isDone { get { return _task.IsCompleted; } }

		// 終わるまでは null
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString( bytes ); } }

		public static string EscapeURL( string s )
		{
			return Uri.EscapeDataString( s ).Replace( "%20", "+" );
		}

		/// <summary>
		/// The body is empty in this stub, so a request still in flight runs on to its end; in
		/// Unity, Dispose aborts a download that is still in progress.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
