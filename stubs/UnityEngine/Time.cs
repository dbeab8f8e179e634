// Stand-in for the game engine (Unity): frame time. EngineLoop.frame advances it once a frame.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static Stopwatch _watch = Stopwatch.StartNew();

		// 起動からのゲーム時間 (秒)、前フレームからの秒、フレーム数
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		// 起動からの実時間 (秒)
		public static float realtimeSinceStartup
		{
			get { return (float)_watch.Elapsed.TotalSeconds; }
		}

		internal static void advance( float dt )
		{
			deltaTime = dt;
			time += dt;
			frameCount++;
		}
	}
}
