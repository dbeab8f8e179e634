/*
 * Reads and writes device files in two layouts. save and loadHashtable wrap BinSerializer output
 * in a 4-byte magic number and a CRC32 of the body, both big-endian through _putUint and _getUint.
 * cryptWrite and decryptRead encrypt serialized bytes with AES-CBC under a fresh IV stored in
 * front. Every write goes through _write, and format errors are reported as BinaryFilerException.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 端末ファイルの読み書き。
/// save/loadHashtable: [マジックナンバー4][CRC32 4][BinSerializerのデータ]
/// cryptWrite/decryptRead: [IV 16][AES-CBC(鍵はパスワードのSHA-256)]
/// </summary>
public class BinaryFiler
{
	public class BinaryFilerException : Exception
	{
		// true なら壊れたファイル(呼び出し側でエラー表示する)
		public bool m_abort { get; private set; }

		public BinaryFilerException( string message, bool bAbort ) : base( message )
		{
			m_abort = bAbort;
		}
	}

	public static bool isExists( string path )
	{
		return File.Exists( path );
	}

	public void clear( string path )
	{
		if( File.Exists( path ) )
		{
			File.Delete( path );
		}
	}

	// bCompress: データを圧縮する / bSafeWrite: 一時ファイルに書いてから置き換える
	public void save( string path, Hashtable data, uint magicNumber, bool bCompress, bool bSafeWrite )
	{
		byte[] body = BinSerializer.serializeToArray( data, bCompress );
		byte[] file = new byte[body.Length + 8];
		_putUint( file, 0, magicNumber );
		_putUint( file, 4, Crc32.calc( body ) );
		Array.Copy( body, 0, file, 8, body.Length );
		_write( path, file, bSafeWrite );
	}

	// ファイルが無ければ null
	public Hashtable loadHashtable( string path, uint magicNumber )
	{
		if( !File.Exists( path ) )
		{
			return null;
		}
		byte[] file = File.ReadAllBytes( path );
		// Nine bytes is the least a valid file can hold: the 8-byte header plus BinSerializer's
		// flag byte.
		if( file.Length < 9 || _getUint( file, 0 ) != magicNumber )
		{
			throw new BinaryFilerException( "BF01", true );
		}
		byte[] body = new byte[file.Length - 8];
		Array.Copy( file, 8, body, 0, body.Length );
		// The CRC covers everything after the header, flag byte included, just as save computed
		// it.
		if( Crc32.calc( body ) != _getUint( file, 4 ) )
		{
			throw new BinaryFilerException( "BF02", true );
		}
		// Gives null when the stored top-level value is not a Hashtable.
		return BinSerializer.deserialize( body ) as Hashtable;
	}

	public void cryptWrite( string path, byte[] bytes, string password, bool bCompress, bool bSafeWrite )
	{
		using( Aes aes = _aes( password ) )
		{
			// A new IV is made on each write, so the same data encrypts differently; it is kept in
			// the first 16 bytes for decryptRead.
			aes.GenerateIV();
			// The bytes are wrapped as a BinSerializer T_BYTES value, which is what decryptRead's
			// cast expects.
			byte[] plain = BinSerializer.serializeToArray( bytes, bCompress );
			byte[] enc = aes.CreateEncryptor().TransformFinalBlock( plain, 0, plain.Length );
			byte[] file = new byte[16 + enc.Length];
			Array.Copy( aes.IV, file, 16 );
			Array.Copy( enc, 0, file, 16, enc.Length );
			_write( path, file, bSafeWrite );
		}
	}

	public byte[] decryptRead( string path, string password )
	{
		if( !File.Exists( path ) )
		{
			throw new BinaryFilerException( "BF03", false );
		}
		byte[] file = File.ReadAllBytes( path );
		try
		{
			using( Aes aes = _aes( password ) )
			{
				byte[] iv = new byte[16];
				Array.Copy( file, iv, 16 );
				aes.IV = iv;
				byte[] plain = aes.CreateDecryptor().TransformFinalBlock( file, 16, file.Length - 16 );
				return (byte[])BinSerializer.deserialize( plain );
			}
		}
		catch( Exception e )
		{
			// Any other failure becomes an abort-flagged exception: a file under 16 bytes, a wrong
			// password's padding error, bad data or a result that is not byte[]. Only a missing
			// file is reported without the flag.
			if( e is BinaryFilerException ) throw;
			throw new BinaryFilerException( "BF04", true );
		}
	}

	public void writeBytes( string path, byte[] bytes )
	{
		_write( path, bytes, false );
	}

	public byte[] readBytes( string path )
	{
		return File.Exists( path ) ? File.ReadAllBytes( path ) : null;
	}

	private static Aes _aes( string password )
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		// SHA-256 turns any password into a 32-byte AES key; null is hashed like an empty string.
		aes.Key = SHA256.HashData( Encoding.UTF8.GetBytes( password != null ? password : string.Empty ) );
		return aes;
	}

	private static void _write( string path, byte[] bytes, bool bSafeWrite )
	{
		Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( path ) ) );
		if( !bSafeWrite )
		{
			File.WriteAllBytes( path, bytes );
			return;
		}
		string tmp = path + ".tmp";
		File.WriteAllBytes( tmp, bytes );
		// The data goes to path.tmp first and is then moved over path with overwrite, so a failed
		// write to the temporary file leaves the old file in place.
		File.Move( tmp, path, true );
	}

	private static void _putUint( byte[] b, int offset, uint v )
	{
		b[offset] = (byte)( v >> 24 );
		b[offset + 1] = (byte)( v >> 16 );
		b[offset + 2] = (byte)( v >> 8 );
		b[offset + 3] = (byte)v;
	}

	private static uint _getUint( byte[] b, int offset )
	{
		return ( (uint)b[offset] << 24 ) | ( (uint)b[offset + 1] << 16 ) | ( (uint)b[offset + 2] << 8 ) | b[offset + 3];
	}
}
