// Stand-in for the display library "pumpkin" (pumpkin.display.MovieClipOverlayCameraBehaviour): the
// behaviour put on a camera that draws its stage over the scene; it runs as MovieClipBehaviour.
namespace pumpkin.display
{
	public class MovieClipOverlayCameraBehaviour : MovieClipBehaviour
	{
	}
}
