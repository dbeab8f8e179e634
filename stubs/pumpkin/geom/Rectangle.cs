// Stand-in for the display library "pumpkin" (pumpkin.geom.Rectangle): an axis-aligned rectangle.
namespace pumpkin.geom
{
	public class Rectangle
	{
		public float x, y, width, height;

		public Rectangle() {}

		public Rectangle( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float left { get { return x; } set { width += x - value; x = value; } }
		public float top { get { return y; } set { height += y - value; y = value; } }
		public float right { get { return x + width; } set { width = value - x; } }
		public float bottom { get { return y + height; } set { height = value - y; } }

		// エンジンの矩形として
		public UnityEngine.Rect rect
		{
			get { return new UnityEngine.Rect( x, y, width, height ); }
		}

		public bool contains( float px, float py )
		{
			return px >= x && px < x + width && py >= y && py < y + height;
		}

		public Rectangle clone()
		{
			return new Rectangle( x, y, width, height );
		}

		public override string ToString()
		{
			return "(x=" + x + ", y=" + y + ", w=" + width + ", h=" + height + ")";
		}
	}
}
