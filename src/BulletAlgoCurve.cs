/// <summary>
/// Bullet that flies in an arc: a straight flight lifted by power times the distance at its middle.
/// </summary>
public class BulletAlgoCurve : BulletAlgoStraight
{
	protected float _power;

	public BulletAlgoCurve(AsPoint shootPos, AsPoint targetPos, float power, float frameCf, int frameMin, float speedMul)
		: base(shootPos, targetPos, frameCf, frameMin, speedMul)
	{
		_power = power;
	}

	protected override AsPoint _calcPos(float t)
	{
		AsPoint pos = base._calcPos(t);
		float height = _endPos.subtract(_startPos).length * _power;
		pos.y -= 4f * height * t * (1f - t);
		return pos;
	}
}
