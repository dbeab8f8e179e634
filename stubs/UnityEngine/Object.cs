// Stand-in for the game engine (Unity): the base of engine objects. Draws nothing.
namespace UnityEngine
{
	public class Object
	{
		public string name = "";

		// エンジンと同じく、参照があれば true
		public static implicit operator bool( Object o )
		{
			return (object)o != null;
		}
	}
}
