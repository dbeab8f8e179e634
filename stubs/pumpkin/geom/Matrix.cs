// Stand-in for the display library "pumpkin" (pumpkin.geom.Matrix): a 2D affine matrix
// (x' = a*x + c*y + tx, y' = b*x + d*y + ty); angles in radians, getRotation in degrees.
using System;
using UnityEngine;

namespace pumpkin.geom
{
	public class Matrix
	{
		public float a = 1f, b, c, d = 1f, tx, ty;

		public Matrix() {}

		public Matrix( float a, float b, float c, float d, float tx, float ty )
		{
			this.a = a; this.b = b; this.c = c; this.d = d; this.tx = tx; this.ty = ty;
		}

		public void identity()
		{
			a = 1f; b = 0f; c = 0f; d = 1f; tx = 0f; ty = 0f;
		}

		public Matrix clone()
		{
			return new Matrix( a, b, c, d, tx, ty );
		}

		// this の後に m をかける
		public void concat( Matrix m )
		{
			float na = a * m.a + b * m.c;
			float nb = a * m.b + b * m.d;
			float nc = c * m.a + d * m.c;
			float nd = c * m.b + d * m.d;
			float ntx = tx * m.a + ty * m.c + m.tx;
			float nty = tx * m.b + ty * m.d + m.ty;
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
		}

		public void translate( float dx, float dy )
		{
			tx += dx;
			ty += dy;
		}

		public void scale( float sx, float sy )
		{
			concat( new Matrix( sx, 0f, 0f, sy, 0f, 0f ) );
		}

		public void rotate( float angle )
		{
			float cos = (float)Math.Cos( angle ), sin = (float)Math.Sin( angle );
			concat( new Matrix( cos, sin, -sin, cos, 0f, 0f ) );
		}

		public void invert()
		{
			float det = a * d - b * c;
			if( det == 0f ) {
				identity();
				return;
			}
			float na = d / det, nb = -b / det, nc = -c / det, nd = a / det;
			float ntx = -( na * tx + nc * ty ), nty = -( nb * tx + nd * ty );
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
		}

		public Vector2 transformPoint( Vector2 p )
		{
			return new Vector2( a * p.x + c * p.y + tx, b * p.x + d * p.y + ty );
		}

		public float getScaleX()
		{
			return (float)Math.Sqrt( a * a + b * b );
		}

		public float getScaleY()
		{
			return (float)Math.Sqrt( c * c + d * d );
		}

		public float getRotation()
		{
			return (float)( Math.Atan2( b, a ) * 180.0 / Math.PI );
		}
	}
}
