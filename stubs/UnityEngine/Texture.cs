// Stand-in for the game engine (Unity): a texture. It holds its size and filter mode; there are no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
	}
}
