// Stand-in for the game engine (Unity): position, rotation and scale of a GameObject.
namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3( 1f, 1f, 1f );

		public Matrix4x4 localToWorldMatrix
		{
			get { return Matrix4x4.TRS( position, rotation, localScale ); }
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}
	}
}
