// Stand-in for the game engine (Unity): a 2D texture of a given size, with no pixels.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}
	}
}
