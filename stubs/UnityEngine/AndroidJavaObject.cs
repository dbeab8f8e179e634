// Stand-in for the game engine (Unity): the bridge to Java objects on Android. The Java side is
// played by the .NET class whose full name is the Java class name (stubs/NativePlugins); an
// unknown class or method does nothing and answers default.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected Type _type;
		protected object _obj;

		internal AndroidJavaObject( Type type, object obj )
		{
			_type = type;
			_obj = obj;
		}

		public AndroidJavaObject( string className, params object[] args )
		{
			_type = findType( className );
			if( _type != null ){
				_obj = Activator.CreateInstance( _type, args );
			}
		}

		protected static Type findType( string className )
		{
			foreach( Assembly a in AppDomain.CurrentDomain.GetAssemblies() ){
				Type t = a.GetType( className );
				if( t != null ){
					return t;
				}
			}
			return null;
		}

		object invoke( object target, BindingFlags flags, string name, object[] args )
		{
			if( _type == null ){
				return null;
			}
			foreach( MethodInfo m in _type.GetMethods( flags | BindingFlags.Public ) ){
				// Matches by name and argument count, not, as Unity does, by a signature built
				// from argument types.
				if( m.Name == name && m.GetParameters().Length == args.Length ){
					try {
						return m.Invoke( target, args );
					} catch( TargetInvocationException e ){
						throw e.InnerException;
					}
				}
			}
			return null;
		}

		static T wrap<T>( object r )
		{
			if( r == null ){
				return default( T );
			}
			if( typeof( T ) == typeof( AndroidJavaObject ) ){
				return (T)(object)new AndroidJavaObject( r.GetType(), r );
			}
			return (T)r;
		}

		public void Call( string method, params object[] args ) { invoke( _obj, BindingFlags.Instance, method, args ); }
		public T Call<T>( string method, params object[] args ) { return wrap<T>( invoke( _obj, BindingFlags.Instance, method, args ) ); }
		public void CallStatic( string method, params object[] args ) { invoke( null, BindingFlags.Static, method, args ); }
		public T CallStatic<T>( string method, params object[] args ) { return wrap<T>( invoke( null, BindingFlags.Static, method, args ) ); }

		public T GetStatic<T>( string field )
		{
			FieldInfo fi = _type == null ? null : _type.GetField( field, BindingFlags.Public | BindingFlags.Static );
			return wrap<T>( fi == null ? null : fi.GetValue( null ) );
		}

		/// <summary>
		/// Always zero; Unity returns the Java object's JNI reference.
		/// </summary>
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		/// <summary>
		/// Empty; Unity's Dispose releases the JNI global reference.
		/// </summary>
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className ) : base( findType( className ), null ) {}
	}
}
