// Stand-in for the game engine (Unity): a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject != null ? gameObject.transform : null; }
		}

		public Component GetComponent( string typeName )
		{
			return gameObject != null ? gameObject.GetComponent( typeName ) : null;
		}

		public Component GetComponent( Type type )
		{
			return gameObject != null ? gameObject.GetComponent( type ) : null;
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject != null ? gameObject.GetComponent<T>() : null;
		}
	}
}
