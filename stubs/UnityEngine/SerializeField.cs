// Stand-in for the game engine (Unity): marks a field the engine's editor saves. It has no effect here.
namespace UnityEngine
{
	[System.AttributeUsage( System.AttributeTargets.Field )]
	public class SerializeField : System.Attribute
	{
	}
}
