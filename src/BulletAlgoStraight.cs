using UnityEngine;

/// <summary>
/// Bullet that flies in a straight line at frameCf pixels a frame, times speedMul: the flight
/// takes the distance divided by that speed in frames, at least frameMin. The end point is
/// followed as it moves.
/// </summary>
public class BulletAlgoStraight : BulletAlgo
{
	protected int _frame;
	protected int _totalFrame;

	public BulletAlgoStraight(AsPoint shootPos, AsPoint targetPos, float frameCf, int frameMin, float speedMul)
		: base(shootPos, targetPos)
	{
		_frame = 0;
		float dist = targetPos.subtract(shootPos).length;
		float speed = frameCf * (speedMul > 0 ? speedMul : 1f);
		float frames = speed > 0 ? dist / speed : 0;
		_totalFrame = Mathf.Max(frameMin, Mathf.CeilToInt(frames));
	}

	public override bool m_bMoveEnd { get { return _frame >= _totalFrame; } }

	public override void control(AsPoint endPos)
	{
		if (m_bMoveEnd) return;
		_endPos = endPos.clone();
		_frame++;
		float t = (float)_frame / _totalFrame;
		AsPoint prev = _nowPos.clone();
		_nowPos = _calcPos(t);
		_calcAngleAndFlipX(_nowPos.subtract(prev));
	}

	protected virtual AsPoint _calcPos(float t)
	{
		return new AsPoint(_startPos.x + (_endPos.x - _startPos.x) * t, _startPos.y + (_endPos.y - _startPos.y) * t);
	}
}
