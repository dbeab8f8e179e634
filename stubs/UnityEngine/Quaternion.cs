// Stand-in for the game engine (Unity): a rotation. Real for what the callers use (Euler angles in
// degrees into a rotation matrix through Matrix4x4.TRS).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		// エンジンと同じく Z、X、Y の順に回す (度)
		public static Quaternion Euler( float ex, float ey, float ez )
		{
			double d = Math.PI / 360.0;
			double cx = Math.Cos( ex * d ), sx = Math.Sin( ex * d );
			double cy = Math.Cos( ey * d ), sy = Math.Sin( ey * d );
			double cz = Math.Cos( ez * d ), sz = Math.Sin( ez * d );
			return new Quaternion(
				(float)(sx * cy * cz + cx * sy * sz),
				(float)(cx * sy * cz - sx * cy * sz),
				(float)(cx * cy * sz - sx * sy * cz),
				(float)(cx * cy * cz + sx * sy * sz) );
		}
	}
}
