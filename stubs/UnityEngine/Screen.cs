// Stand-in for the game engine (Unity): the screen. Its size is the game's base layout (1024x576)
// unless the host sets another.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 576;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}
}
