// Stand-in for the game engine (Unity): position, rotation and scale of a GameObject, and the
// children under it in the scene.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3( 1f, 1f, 1f );

		public int childCount { get { return _children.Count; } }
		public Transform GetChild( int index ) { return _children[ index ]; }

		public void SetParent( Transform parent )
		{
			if( _parent != null ){
				_parent._children.Remove( this );
			}
			_parent = parent;
			if( parent != null ){
				parent._children.Add( this );
			}
		}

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
