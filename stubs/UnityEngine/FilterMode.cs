// Stand-in for the game engine (Unity): texture filtering modes.
namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}
}
