// Stand-in for the game engine (Unity): a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		// エンジンと同じく、部品の名前はその GameObject の名前
		public new string name
		{
			get { return gameObject != null ? gameObject.name : base.name; }
			set { if( gameObject != null ) gameObject.name = value; else base.name = value; }
		}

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
