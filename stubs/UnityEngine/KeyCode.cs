// Stand-in for the game engine (Unity): key codes the game reads (Escape is the device's back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
	}
}
