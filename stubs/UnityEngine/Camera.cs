// Stand-in for the game engine (Unity): a camera. Nothing is rendered; world and screen
// coordinates are the same here.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			return position;
		}
	}
}
