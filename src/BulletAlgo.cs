using UnityEngine;

/// <summary>
/// Flight of a bullet from a start point to an end point that may move while it flies. control is
/// called once a frame with the current end point; m_nowPos, m_rotation and m_bFlipX give the
/// bullet's place and heading, and m_bMoveEnd turns true when it arrives.
/// </summary>
public class BulletAlgo
{
	protected AsPoint _startPos;
	protected AsPoint _endPos;
	protected AsPoint _nowPos;
	protected float _rotation;
	protected bool _bFlipX;

	public BulletAlgo(AsPoint shootPos, AsPoint targetPos)
	{
		_startPos = shootPos.clone();
		_endPos = targetPos.clone();
		_nowPos = shootPos.clone();
		_calcAngleAndFlipX(_endPos.subtract(_startPos));
	}

	public AsPoint m_nowPos { get { return _nowPos; } }
	public float m_rotation { get { return _rotation; } }
	public bool m_bFlipX { get { return _bFlipX; } }
	public virtual bool m_bMoveEnd { get { return true; } }

	public virtual void control(AsPoint endPos) { }

	/// <summary>
	/// Heading of a move: a leftward move flips the clip so the angle stays within ±90 degrees.
	/// </summary>
	protected void _calcAngleAndFlipX(AsPoint vec)
	{
		if (vec.x == 0 && vec.y == 0) return;
		_bFlipX = vec.x < 0;
		float x = _bFlipX ? -vec.x : vec.x;
		float y = _bFlipX ? -vec.y : vec.y;
		_rotation = Mathf.Atan2(y, x) * 180f / Mathf.PI;
	}
}
