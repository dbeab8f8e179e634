// Stand-in for the game engine (Unity): a shader, known by name only. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		static Dictionary<string, int> _ids = new Dictionary<string, int>();

		// 同じ名前には同じインスタンスを返す
		public static Shader Find( string name )
		{
			Shader s;
			if( !_shaders.TryGetValue( name, out s ) ){
				s = new Shader();
				s.name = name;
				_shaders[name] = s;
			}
			return s;
		}

		// プロパティ名ごとに一意の番号
		public static int PropertyToID( string name )
		{
			int id;
			if( !_ids.TryGetValue( name, out id ) ){
				id = _ids.Count + 1;
				_ids[name] = id;
			}
			return id;
		}
	}
}
