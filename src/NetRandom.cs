/// <summary>
/// 通信データのマスク用の疑似乱数(xorshift32)。同じシードからは同じ列を返す。
/// </summary>
public class NetRandom
{
	private uint _state;

	public NetRandom( uint seed )
	{
		// A zero state would stay zero forever under xorshift, so seed 0 is replaced with a fixed
		// nonzero seed.
		_state = ( seed != 0 ) ? seed : 2463534242;
	}

	public uint get32()
	{
		uint x = _state;
		x ^= x << 13;
		x ^= x >> 17;
		x ^= x << 5;
		_state = x;
		return x;
	}

	// 0-255
	public int get8()
	{
		return (int)( get32() >> 24 );
	}
}
