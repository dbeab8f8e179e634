// Stand-in for the display library "pumpkin" (pumpkin.display.GraphicsDrawOP): one draw operation
// of a Graphics: its material, the source rectangle in the texture (UV) and where it lands.
using UnityEngine;

namespace pumpkin.display
{
	public class GraphicsDrawOP
	{
		public Material material;
		public Rect drawSrcRect = new Rect( 0f, 0f, 1f, 1f );
		public float x, y, width, height;
	}
}
