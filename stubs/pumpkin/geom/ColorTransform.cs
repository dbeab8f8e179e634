// Stand-in for the display library "pumpkin" (pumpkin.geom.ColorTransform): per-channel multipliers
// and offsets (offsets in 0..255 as the library's colour maths uses them).
namespace pumpkin.geom
{
	public class ColorTransform
	{
		public float redMultiplier = 1f, greenMultiplier = 1f, blueMultiplier = 1f, alphaMultiplier = 1f;
		public float redOffset, greenOffset, blueOffset, alphaOffset;

		public ColorTransform() {}

		public ColorTransform( float redMultiplier, float greenMultiplier, float blueMultiplier, float alphaMultiplier,
			float redOffset = 0f, float greenOffset = 0f, float blueOffset = 0f, float alphaOffset = 0f )
		{
			this.redMultiplier = redMultiplier; this.greenMultiplier = greenMultiplier;
			this.blueMultiplier = blueMultiplier; this.alphaMultiplier = alphaMultiplier;
			this.redOffset = redOffset; this.greenOffset = greenOffset;
			this.blueOffset = blueOffset; this.alphaOffset = alphaOffset;
		}
	}
}
