// Stand-in for the display library "pumpkin" (pumpkin.display.Bitmap): a sprite that shows an image
// through its draw ops.
namespace pumpkin.display
{
	public class Bitmap : Sprite
	{
	}
}
