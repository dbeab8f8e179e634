/*
 * Pairs a server error code with its data table, never leaving data null, and can deep-copy nested
 * Hashtable and ArrayList values.
 */
using System.Collections;

/// <summary>
/// 通信結果。errorCode 0 が成功、data はサーバが返した内容。
/// </summary>
public class NetResult
{
	public int errorCode;
	public Hashtable data;

	public NetResult( int errorCode, Hashtable data )
	{
		this.errorCode = errorCode;
		this.data = ( data != null ) ? data : new Hashtable();
	}

	// data の中の Hashtable / ArrayList まで複製する
	public NetResult clone()
	{
		return new NetResult( errorCode, _copy( data ) as Hashtable );
	}

	private static object _copy( object v )
	{
		Hashtable h = v as Hashtable;
		if( h != null )
		{
			Hashtable c = new Hashtable();
			foreach( DictionaryEntry e in h ) c[e.Key] = _copy( e.Value );
			return c;
		}
		ArrayList a = v as ArrayList;
		if( a != null )
		{
			ArrayList c = new ArrayList( a.Count );
			foreach( object o in a ) c.Add( _copy( o ) );
			return c;
		}
		// Any other value, such as a string, a number or a ByteArray, is returned as is and stays
		// shared with the original.
		return v;
	}
}
