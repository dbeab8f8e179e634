// Stand-in for the game engine (Unity): a text or binary asset, as Resources.Load gives it.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; private set; }

		public TextAsset( byte[] bytes )
		{
			this.bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString( bytes ); }
		}
	}
}
