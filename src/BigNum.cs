/*
 * Holds an integer of any size, parsed from decimal text and given back as decimal text.
 */
using System.Numerics;

/// <summary>
/// intに収まらない数(価格など)
/// </summary>
public class BigNum
{
	private BigInteger _value;

	private BigNum( BigInteger value )
	{
		_value = value;
	}

	// 数字の文字列から作る(空なら0)
	public static BigNum StringToBigNum( string s )
	{
		// Text that is not a whole number makes BigInteger.Parse throw.
		return new BigNum( string.IsNullOrEmpty( s ) ? BigInteger.Zero : BigInteger.Parse( s ) );
	}

	public override string ToString()
	{
		return _value.ToString();
	}
}
