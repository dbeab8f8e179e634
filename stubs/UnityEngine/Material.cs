// Stand-in for the game engine (Unity): a material. It holds the shader, texture, colour and
// properties it is given; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		Dictionary<int, object> _properties = new Dictionary<int, object>();

		public Material( Shader shader )
		{
			this.shader = shader;
		}

		public Material( Material source )
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			_properties = new Dictionary<int, object>( source._properties );
		}

		public void SetTexture( int id, Texture value ) { _properties[id] = value; }
		public void SetMatrix( int id, Matrix4x4 value ) { _properties[id] = value; }
		public void SetVector( int id, Vector4 value ) { _properties[id] = value; }
	}
}
