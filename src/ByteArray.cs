/*
 * Wraps a byte array for network data, growing it on indexed writes and replacing it with its
 * gunzipped contents on demand.
 */
using System;
using System.IO;
using System.IO.Compression;

/// <summary>
/// 通信データ用のバイト列(ActionScriptのByteArray相当)
/// </summary>
public class ByteArray
{
	private byte[] _bytes = new byte[0];

	// "bigEndian" / "littleEndian"
	public string endian = "bigEndian";

	public byte[] bytes
	{
		get { return _bytes; }
	}

	public uint length
	{
		get { return (uint)_bytes.Length; }
	}

	public byte[] Get()
	{
		// Returns the held array itself, not a copy.
		return _bytes;
	}

	public void Set( byte[] data )
	{
		_bytes = (data != null) ? data : new byte[0];
	}

	// idx の位置に1バイト書き込む(足りなければ伸ばす)
	public void write( uint idx, int value )
	{
		if( idx >= _bytes.Length )
		{
			// Growth pads with zero bytes up to idx, and only the low 8 bits are stored: 0x1FF
			// becomes 0xFF.
			Array.Resize( ref _bytes, (int)idx + 1 );
		}
		_bytes[idx] = (byte)( value & 0xff );
	}

	// gzipを展開して置き換える(gzipでなければ例外)
	public void gunzip()
	{
		using( MemoryStream src = new MemoryStream( _bytes ) )
		using( GZipStream gz = new GZipStream( src, CompressionMode.Decompress ) )
		using( MemoryStream dst = new MemoryStream() )
		{
			gz.CopyTo( dst );
			_bytes = dst.ToArray();
		}
	}
}
