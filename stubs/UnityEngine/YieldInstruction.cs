// Stand-in for the game engine (Unity): what a coroutine may yield to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
