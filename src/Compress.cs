/*
 * Inflates a whole zlib buffer (header plus deflate body) into a new byte array; a corrupt stream
 * throws from CopyTo.
 */
using System.IO;
using System.IO.Compression;

/// <summary>
/// 圧縮データの展開
/// </summary>
public class Compress
{
	// zlib形式(RFC1950)のデータを展開する
	public static byte[] ZlibDeCompress( byte[] data )
	{
		using( MemoryStream src = new MemoryStream( data ) )
		using( ZLibStream z = new ZLibStream( src, CompressionMode.Decompress ) )
		using( MemoryStream dst = new MemoryStream() )
		{
			z.CopyTo( dst );
			return dst.ToArray();
		}
	}
}
