/// <summary>
/// Bullet drawn out of a target back to the caster: it flies straight, starting slowly and
/// speeding up as it nears the end point.
/// </summary>
public class BulletAlgoAbsorb : BulletAlgoStraight
{
	public BulletAlgoAbsorb(AsPoint shootPos, AsPoint targetPos, float frameCf, int frameMin, float speedMul)
		: base(shootPos, targetPos, frameCf, frameMin, speedMul)
	{
	}

	protected override AsPoint _calcPos(float t)
	{
		return base._calcPos(t * t);
	}
}
