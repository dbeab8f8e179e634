/*
 * Hashes a string's UTF-8 bytes with MD5 and returns 32 lowercase hex characters, two per byte.
 */
using System.Text;

/// <summary>
/// 文字列の MD5 (小文字の16進)
/// </summary>
public class MD5
{
	public string hash( string str )
	{
		byte[] bytes = System.Security.Cryptography.MD5.HashData( Encoding.UTF8.GetBytes( str ) );
		StringBuilder sb = new StringBuilder();
		foreach( byte b in bytes ) sb.Append( b.ToString( "x2" ) );
		return sb.ToString();
	}
}
