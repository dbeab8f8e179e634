// Stand-in for the game engine (Unity): a font, known by name only.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
