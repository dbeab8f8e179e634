// Stand-in for the game engine (Unity): the engine's own loop, which the host drives in place of
// the engine. Not an engine type; the host calls it.
//
//   GameObject go = new GameObject( "Main" );        // joins the scene (GameObject.Find sees it)
//   go.AddComponent<MainDriver>();                    // or AddComponent( type ): Awake runs at once
//   while( !Application.quitRequested ){              // Application.Quit() sets the flag
//       Input.mousePosition = new Vector3( x, y, 0f );   // the host's input: screen pixels,
//       Input.setMouseButton( 0, down );                 // y from the bottom; Input.pressKey(
//                                                        // KeyCode.Escape ) for the back key
//       EngineLoop.frame( 1f / 30f );                 // Time advances; Start (first frame),
//   }                                                 // Update, coroutines, LateUpdate
//   EngineLoop.pause( true ); EngineLoop.pause( false );   // OnApplicationPause( bool )
//   EngineLoop.quit();                                // OnApplicationQuit
//
// Awake, Start, Update, LateUpdate, OnApplicationPause and OnApplicationQuit are found by name
// (private ones too), as the engine does. A Start that returns IEnumerator runs as a coroutine.
// An exception thrown by one of them is logged (Debug.LogException) and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static List<GameObject> _objects = new List<GameObject>();
		static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> _toStart = new List<MonoBehaviour>();

		// 1 フレーム進める: Time、Start、Update、コルーチン、LateUpdate の順
		public static void frame( float deltaTime )
		{
			Time.advance( deltaTime );
			while( _toStart.Count > 0 ){
				MonoBehaviour b = _toStart[0];
				_toStart.RemoveAt( 0 );
				IEnumerator e = call( b, "Start" ) as IEnumerator;
				if( e != null ){
					b.StartCoroutine( e );
				}
			}
			foreach( MonoBehaviour b in _behaviours.ToArray() ){
				if( b.enabled ){ call( b, "Update" ); }
			}
			foreach( MonoBehaviour b in _behaviours.ToArray() ){
				b.stepCoroutines();
			}
			foreach( MonoBehaviour b in _behaviours.ToArray() ){
				if( b.enabled ){ call( b, "LateUpdate" ); }
			}
			Input.endFrame();
		}

		public static void pause( bool paused )
		{
			foreach( MonoBehaviour b in _behaviours.ToArray() ){
				call( b, "OnApplicationPause", paused );
			}
		}

		public static void quit()
		{
			foreach( MonoBehaviour b in _behaviours.ToArray() ){
				call( b, "OnApplicationQuit" );
			}
		}

		internal static void add( GameObject go )
		{
			_objects.Add( go );
		}

		internal static GameObject find( string name )
		{
			return _objects.Find( o => o.name == name );
		}

		internal static void added( Component c )
		{
			MonoBehaviour b = c as MonoBehaviour;
			if( b == null ){ return; }
			_behaviours.Add( b );
			_toStart.Add( b );
			call( b, "Awake" );
		}

		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		// 名前で探した (private も含む) メソッドを呼ぶ。無ければ何もしない
		static object call( MonoBehaviour b, string method, params object[] args )
		{
			MethodInfo m = find( b.GetType(), method, args.Length );
			if( m == null ){ return null; }
			// エンジンと同じく、例外はログに出してループは続ける
			try {
				return m.Invoke( b, args );
			}
			catch( TargetInvocationException e ){
				Debug.LogException( e.InnerException );
				return null;
			}
		}

		static MethodInfo find( Type type, string method, int argc )
		{
			string key = type.AssemblyQualifiedName + ":" + method;
			MethodInfo found;
			if( _methods.TryGetValue( key, out found ) ){ return found; }
			for( Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType ){
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ){
					if( m.Name == method && m.GetParameters().Length == argc ){
						found = m;
						break;
					}
				}
			}
			_methods[key] = found;
			return found;
		}
	}
}
