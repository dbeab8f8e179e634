// Stand-in for the display library "pumpkin" (pumpkin.text.TextFormat): the look of a text field.
using UnityEngine;

namespace pumpkin.text
{
	public class TextFormat
	{
		public string font = "";
		public string fontClassName;
		public float size = 12f;
		public Color color = Color.black;
		public int align;
		public float leading;
		public float letterSpacing;

		public TextFormat clone()
		{
			return (TextFormat)MemberwiseClone();
		}
	}
}
