/*
 * Turns nested Hashtables, lists and plain values into bytes and back. serializeToArray writes the
 * whole tree through _write into one buffer, optionally deflates it, and puts a flag byte in
 * front. deserialize reads that flag, decompresses when it is 1, and rebuilds the tree with _read.
 * Every integer, length and count goes through _int and _readInt, high byte first.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// Hashtable / ArrayList と値(null, bool, int, uint, long, float, double, string, byte[])のバイナリ直列化。
/// 1バイトの型タグに続けて値(ビッグエンディアン)を書く。
/// </summary>
public class BinSerializer
{
	private const byte T_NULL = 0, T_FALSE = 1, T_TRUE = 2, T_INT = 3, T_UINT = 4, T_LONG = 5,
		T_FLOAT = 6, T_DOUBLE = 7, T_STRING = 8, T_BYTES = 9, T_ARRAY = 10, T_HASH = 11;

	// bCompress: true なら deflate で圧縮する(先頭に1バイトの印)
	public static byte[] serializeToArray( object obj, bool bCompress )
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter( ms );
		_write( w, obj );
		w.Flush();
		byte[] body = ms.ToArray();
		byte[] dst;
		if( bCompress )
		{
			MemoryStream cs = new MemoryStream();
			// leaveOpen is true so cs can still be read after the using block disposes d, and that
			// dispose is what flushes the last compressed block.
			using( System.IO.Compression.DeflateStream d = new System.IO.Compression.DeflateStream( cs, System.IO.Compression.CompressionLevel.Optimal, true ) )
			{
				d.Write( body, 0, body.Length );
			}
			body = cs.ToArray();
		}
		dst = new byte[body.Length + 1];
		// The flag byte itself is never compressed, so deserialize can read it before choosing a
		// stream.
		dst[0] = (byte)( bCompress ? 1 : 0 );
		Array.Copy( body, 0, dst, 1, body.Length );
		return dst;
	}

	public static object deserialize( ByteArray data, int offset )
	{
		byte[] src = data.bytes;
		byte[] body = new byte[src.Length - offset];
		Array.Copy( src, offset, body, 0, body.Length );
		return deserialize( body );
	}

	public static object deserialize( byte[] data )
	{
		// Skips the flag byte; an empty array throws here before any tag is read.
		Stream s = new MemoryStream( data, 1, data.Length - 1 );
		if( data[0] == 1 )
		{
			s = new System.IO.Compression.DeflateStream( s, System.IO.Compression.CompressionMode.Decompress );
		}
		using( BinaryReader r = new BinaryReader( s ) )
		{
			return _read( r );
		}
	}

	private static void _int( BinaryWriter w, long v, int size )
	{
		// Writes the low size bytes, high byte first: 258 in 4 bytes becomes 00 00 01 02.
		for( int i = size - 1; i >= 0; i-- ) w.Write( (byte)( v >> ( i * 8 ) ) );
	}

	private static long _readInt( BinaryReader r, int size )
	{
		long v = 0;
		// For 4-byte values the result is 0 to 4294967295, and the (int) or (uint) casts in _read
		// restore the sign: FF FF FF FF reads as 4294967295 and (int) makes it -1.
		for( int i = 0; i < size; i++ ) v = ( v << 8 ) | r.ReadByte();
		return v;
	}

	private static void _bytes( BinaryWriter w, byte[] b )
	{
		_int( w, b.Length, 4 );
		w.Write( b );
	}

	private static void _write( BinaryWriter w, object v )
	{
		if( v == null ) { w.Write( T_NULL ); return; }
		if( v is bool ) { w.Write( (bool)v ? T_TRUE : T_FALSE ); return; }
		// Small integer types and enums are all stored as T_INT, so they come back as int, not as
		// their own type.
		if( v is int || v is short || v is sbyte || v is byte || v is ushort || v is Enum ) { w.Write( T_INT ); _int( w, Convert.ToInt32( v ), 4 ); return; }
		if( v is uint ) { w.Write( T_UINT ); _int( w, (uint)v, 4 ); return; }
		if( v is long || v is ulong ) { w.Write( T_LONG ); _int( w, Convert.ToInt64( v ), 8 ); return; }
		if( v is float ) { w.Write( T_FLOAT ); _int( w, BitConverter.SingleToInt32Bits( (float)v ), 4 ); return; }
		if( v is double ) { w.Write( T_DOUBLE ); _int( w, BitConverter.DoubleToInt64Bits( (double)v ), 8 ); return; }
		// The length prefix counts UTF-8 bytes, not characters.
		if( v is string ) { w.Write( T_STRING ); _bytes( w, Encoding.UTF8.GetBytes( (string)v ) ); return; }
		if( v is byte[] ) { w.Write( T_BYTES ); _bytes( w, (byte[])v ); return; }
		// Dictionaries are checked before ICollection, and byte[] before both, because both are
		// ICollection too and would otherwise fall into the array branch.
		IDictionary d = v as IDictionary;
		if( d != null )
		{
			w.Write( T_HASH );
			_int( w, d.Count, 4 );
			foreach( DictionaryEntry e in d )
			{
				_write( w, e.Key );
				_write( w, e.Value );
			}
			return;
		}
		ICollection c = v as ICollection;
		if( c != null )
		{
			w.Write( T_ARRAY );
			_int( w, c.Count, 4 );
			foreach( object o in c ) _write( w, o );
			return;
		}
		throw new ArgumentException( "BinSerializer: unsupported type " + v.GetType() );
	}

	private static object _read( BinaryReader r )
	{
		byte tag = r.ReadByte();
		switch( tag )
		{
			case T_NULL: return null;
			case T_FALSE: return false;
			case T_TRUE: return true;
			case T_INT: return (int)_readInt( r, 4 );
			case T_UINT: return (uint)_readInt( r, 4 );
			case T_LONG: return _readInt( r, 8 );
			case T_FLOAT: return BitConverter.Int32BitsToSingle( (int)_readInt( r, 4 ) );
			case T_DOUBLE: return BitConverter.Int64BitsToDouble( _readInt( r, 8 ) );
			case T_STRING: return Encoding.UTF8.GetString( r.ReadBytes( (int)_readInt( r, 4 ) ) );
			case T_BYTES: return r.ReadBytes( (int)_readInt( r, 4 ) );
			case T_ARRAY:
			{
				int n = (int)_readInt( r, 4 );
				ArrayList a = new ArrayList( n );
				for( int i = 0; i < n; i++ ) a.Add( _read( r ) );
				return a;
			}
			case T_HASH:
			{
				int n = (int)_readInt( r, 4 );
				Hashtable h = new Hashtable( n );
				for( int i = 0; i < n; i++ )
				{
					object k = _read( r );
					// A repeated key keeps the last value read.
					h[k] = _read( r );
				}
				return h;
			}
		}
		throw new FormatException( "BinSerializer: bad tag " + tag );
	}
}
