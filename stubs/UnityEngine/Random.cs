// Stand-in for the game engine (Unity): the engine's shared random numbers. Real (System.Random).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rnd = new System.Random();

		// 0 以上 1 未満
		public static float value
		{
			get { return (float)_rnd.NextDouble(); }
		}

		// 整数版は max を含まない
		public static int Range( int min, int max )
		{
			return max <= min ? min : _rnd.Next( min, max );
		}

		// 小数版は max を含む
		public static float Range( float min, float max )
		{
			return min + (float)_rnd.NextDouble() * (max - min);
		}
	}
}
