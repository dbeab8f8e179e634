// Stand-in for the game engine (Unity): a component that can be switched off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		// false の間、EngineLoop は Update を呼ばない
		public bool enabled = true;
	}
}
