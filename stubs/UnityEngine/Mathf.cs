// Stand-in for the game engine (Unity): float maths. Real.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int i ) { return Math.Abs( i ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Atan( float f ) { return (float)Math.Atan( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }
		public static float Floor( float f ) { return (float)Math.Floor( f ); }
		public static float Ceil( float f ) { return (float)Math.Ceiling( f ); }
		// エンジンと同じく、.5 は偶数へ丸める
		public static float Round( float f ) { return (float)Math.Round( f ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : (v > max ? max : v); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
	}
}
