// Stand-in for the game engine (Unity): an RGBA colour with channels from 0 to 1. The maths is real.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color( float r, float g, float b ) : this( r, g, b, 1f )
		{
		}

		public static Color white { get { return new Color( 1f, 1f, 1f, 1f ); } }
		public static Color black { get { return new Color( 0f, 0f, 0f, 1f ); } }

		public static Color operator +( Color x, Color y ) { return new Color( x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a ); }
		public static Color operator *( Color x, Color y ) { return new Color( x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a ); }
		/// <summary>
		/// Exact per-channel comparison here; Unity compares colours as Vector4, which treats
		/// nearly equal values as equal.
		/// </summary>
		public static bool operator ==( Color x, Color y ) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=( Color x, Color y ) { return !(x == y); }

		public override bool Equals( object o ) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return "RGBA(" + r.ToString( "F3" ) + ", " + g.ToString( "F3" ) + ", " + b.ToString( "F3" ) + ", " + a.ToString( "F3" ) + ")"; }
	}
}
