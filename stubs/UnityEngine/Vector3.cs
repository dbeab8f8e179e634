// Stand-in for the game engine (Unity): a 3D vector. The maths is real.

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3( float x, float y ) : this( x, y, 0f )
		{
		}

		public void Set( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		/// <summary>
		/// Equality here is exact per component, unlike Unity, which counts two vectors as equal
		/// when they lie less than about 1e-5 apart.
		/// </summary>
		public static bool operator ==( Vector3 a, Vector3 b ) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !(a == b); }

		public override bool Equals( object o ) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + x.ToString( "F1" ) + ", " + y.ToString( "F1" ) + ", " + z.ToString( "F1" ) + ")"; }
	}
}
