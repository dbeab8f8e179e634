// Stand-in for the game engine (Unity): a named holder of components. A new GameObject joins the
// scene that EngineLoop runs and that Find searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		List<Component> _components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this( "GameObject" )
		{
		}

		public GameObject( string name )
		{
			this.name = name;
			transform = new Transform();
			attach( transform );
			EngineLoop.add( this );
		}

		// シーン上の名前で探す。無ければ null
		public static GameObject Find( string name )
		{
			return EngineLoop.find( name );
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof(T) );
		}

		// 作った直後に Awake を呼び、Start は次のフレームの前に EngineLoop が呼ぶ
		public Component AddComponent( Type type )
		{
			Component c = (Component)Activator.CreateInstance( type, true );
			attach( c );
			EngineLoop.added( c );
			return c;
		}

		public Component GetComponent( Type type )
		{
			foreach( Component c in _components ){
				if( type.IsInstanceOfType( c ) ){ return c; }
			}
			return null;
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent( typeof(T) ) as T;
		}

		// 型名で探す (名前空間なし)
		public Component GetComponent( string typeName )
		{
			foreach( Component c in _components ){
				if( c.GetType().Name == typeName ){ return c; }
			}
			return null;
		}

		void attach( Component c )
		{
			c.gameObject = this;
			c.name = name;
			_components.Add( c );
		}
	}
}
