/// <summary>
/// A colour with alpha, each part from 0 to 1, as the fades of the battle directions use it.
/// RGB packs the three colour parts as 0xRRGGBB.
/// </summary>
public class ColorRGBA
{
	public float r;
	public float g;
	public float b;
	public float a;

	public ColorRGBA(float r = 0, float g = 0, float b = 0, float a = 0)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public uint RGB {
		get { return (_toByte(r) << 16) | (_toByte(g) << 8) | _toByte(b); }
	}

	private static uint _toByte(float v)
	{
		if (v <= 0) return 0;
		if (v >= 1) return 255;
		return (uint)(v * 255f + 0.5f);
	}
}
