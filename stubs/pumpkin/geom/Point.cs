// Stand-in for the display library "pumpkin" (pumpkin.geom.Point): a 2D point (named by an alias).
namespace pumpkin.geom
{
	public class Point
	{
		public float x, y;

		public Point( float x = 0f, float y = 0f )
		{
			this.x = x;
			this.y = y;
		}
	}
}
