/// <summary>
/// 種から決まる乱数 (xorshift32)。マルチプレイでは同じ種を配って同じ乱数列を使う。
/// </summary>
public class ZnRandom
{
	private static ZnRandom _global;
	private uint _state;

	public static ZnRandom globalInstance()
	{
		if (_global == null) {
			_global = new ZnRandom();
		}
		return _global;
	}

	public ZnRandom(uint? seed = null)
	{
		this.seed = seed.HasValue ? seed.Value : (uint)System.Environment.TickCount;
	}

	//! 種。設定すると乱数列が最初からやり直しになる
	public uint seed
	{
		get { return _seed; }
		// Xorshift maps a zero state to zero forever, so seed 0 starts from a fixed nonzero state
		// instead; the getter still reports 0.
		set { _seed = value; _state = (value == 0) ? 0x6C078965u : value; }
	}
	private uint _seed;

	public uint get32()
	{
		_state ^= _state << 13;
		_state ^= _state >> 17;
		_state ^= _state << 5;
		return _state;
	}

	//! 0～65535
	public int get16()
	{
		return (int)(get32() >> 16);
	}

	//! min 以上 max 以下の整数 (上位16bitを使う)
	public int getRange16(int min, int max)
	{
		if (max < min) { int t = min; min = max; max = t; }
		uint r = (uint)get16();
		// Reversed bounds are swapped first; for 3 and 5 the modulus is 3, so r % 3 gives 0 to 2
		// and the result 3 to 5.
		return min + (int)(r % (uint)(max - min + 1));
	}

	public float getRange16(float min, float max)
	{
		return getRange16((int)min, (int)max);
	}
}
