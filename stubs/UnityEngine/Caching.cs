// Stand-in for the game engine (Unity): the engine's asset cache, always ready.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace = long.MaxValue;
	}
}
