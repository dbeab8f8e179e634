/*
 * Pairs an AsPoint position with a float scale; they start as null and 0 until a caller assigns
 * them.
 */
using pumpkin.events;
using pumpkin.display;

public class PosScale : object
{
	public AsPoint pos;
	public float scale;


	public PosScale()
	{
	}
}
