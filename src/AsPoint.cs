/*
 * Mutable 2D point; add, subtract, clone and polar return new points, while offset and normalize
 * change this one.
 */
using System;
using UnityEngine;

/// <summary>
/// ActionScript の flash.geom.Point。v で表示ライブラリの Vector2 に変える。
/// </summary>
public class AsPoint
{
	public float x;
	public float y;

	public AsPoint() { }

	public AsPoint(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public AsPoint(Vector2 v)
	{
		x = v.x;
		y = v.y;
	}

	public Vector2 v { get { return new Vector2(x, y); } }

	public float length { get { return (float)Math.Sqrt(x * x + y * y); } }

	public AsPoint clone() { return new AsPoint(x, y); }

	public AsPoint add(AsPoint p) { return new AsPoint(x + p.x, y + p.y); }

	public AsPoint subtract(AsPoint p) { return new AsPoint(x - p.x, y - p.y); }

	public void offset(float dx, float dy)
	{
		x += dx;
		y += dy;
	}

	//! 向きを保ったまま長さを thickness にする
	public void normalize(float thickness)
	{
		float len = length;
		// A zero-length point is left unchanged instead of dividing by zero.
		if (len == 0) return;
		// (3,4) with thickness 10 has length 5 and becomes (6,8).
		x = x * thickness / len;
		y = y * thickness / len;
	}

	public static float distance(AsPoint a, AsPoint b)
	{
		return a.subtract(b).length;
	}

	public static AsPoint polar(float len, float angle)
	{
		// angle is in radians, as Math.Cos and Math.Sin take it.
		return new AsPoint(len * (float)Math.Cos(angle), len * (float)Math.Sin(angle));
	}

	public override string ToString()
	{
		return "(x=" + x + ", y=" + y + ")";
	}
}
