/*
 * Holds a color multiplier and offset; ComputeColor adds them, so the defaults yield white with
 * full alpha.
 */
using UnityEngine;


namespace pumpkin.swf
{
public class ColorTransformEx
{

	public Color color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	public Color multiplier = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	public Color offset = new Color( 0.0f, 0.0f, 0.0f, 0.0f );

	/// <summary>
	/// Copies only multiplier and offset; color keeps its own value.
	/// </summary>
	public void Set( ColorTransformEx value )
	{
		multiplier = value.multiplier;
		offset = value.offset;
	}

	public Color ComputeColor()
	{
		return( multiplier + offset );
	}

}
	
} // namespace pumpkin.swf
