/*
 * Encrypts and decrypts strings with AES in CBC mode with zero padding, passing ciphertext as
 * Base64. The key and IV live in static fields shared by every call, so setKey must run first:
 * _create throws until a non-empty key is stored.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 通信用AES(CBC, ゼロパディング)。文字列はBase64で受け渡す。
/// 鍵とIVは設定("aesKey" / "aesIv")からNetManager.initializeで渡される。
/// </summary>
public class AES
{
	private static byte[] _key = null;
	private static byte[] _iv = null;

	// 鍵の設定(UTF-8文字列。鍵は16/24/32バイト、IVは16バイトに切り詰め/ゼロ埋めする)。鍵が空なら未設定
	public static void setKey( string key, string iv )
	{
		// The key size comes from the character count. For example, 20 characters give 24 bytes:
		// the UTF-8 bytes are copied in and the remaining 4 stay zero. Over 24 characters gives
		// 32, and longer input is cut.
		_key = string.IsNullOrEmpty( key ) ? null : _fit( key, key.Length > 24 ? 32 : key.Length > 16 ? 24 : 16 );
		_iv = _fit( iv, 16 );
	}

	private static byte[] _fit( string s, int size )
	{
		byte[] src = Encoding.UTF8.GetBytes( s != null ? s : string.Empty );
		byte[] dst = new byte[size];
		Array.Copy( src, dst, Math.Min( src.Length, size ) );
		return dst;
	}

	private static Aes _create()
	{
		if( _key == null )
		{
			throw new InvalidOperationException( "AES key is not set" );
		}
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		aes.Key = _key;
		aes.IV = _iv;
		return aes;
	}

	public static string encrypt( string plain )
	{
		using( Aes aes = _create() )
		{
			byte[] src = Encoding.UTF8.GetBytes( plain );
			return Convert.ToBase64String( aes.CreateEncryptor().TransformFinalBlock( src, 0, src.Length ) );
		}
	}

	// 復号結果の末尾のゼロパディングはそのまま(呼び出し側で取り除く)
	public static string decrypt( string base64 )
	{
		byte[] plain;
		decrypt( Convert.FromBase64String( base64 ), out plain );
		// Zero padding decodes to NUL characters, which are trimmed here. A text that itself ended
		// in NULs loses them too.
		return Encoding.UTF8.GetString( plain ).TrimEnd( '\0' );
	}

	public static void decrypt( byte[] data, out byte[] plain )
	{
		using( Aes aes = _create() )
		{
			// The byte overload returns the decrypted bytes with the zero padding still on.
			plain = aes.CreateDecryptor().TransformFinalBlock( data, 0, data.Length );
		}
	}
}
