/*
 * Holds one text field's display settings as plain public fields, next to a set of uint flag
 * constants whose names match those fields one for one, apart from the noChange flag.
 */
using UnityEngine;

namespace pumpkin.swf {
	public class TextDisplayInfo {
		
		/// <summary>
		/// Each constant sets one distinct bit, bits 0 to 14, so any mix can be OR'd into a single
		/// uint and tested with AND; for example FIELDBIT_text | FIELDBIT_color is 16 + 128 = 144.
		/// </summary>
		public static uint FIELDBIT_noChange = 		0b00000000_00000000_00000001;
		public static uint FIELDBIT_type = 			0b00000000_00000000_00000010;
		public static uint FIELDBIT_htmlText = 		0b00000000_00000000_00000100;
		public static uint FIELDBIT_align = 		0b00000000_00000000_00001000;
		public static uint FIELDBIT_text = 			0b00000000_00000000_00010000;
		public static uint FIELDBIT_multiline = 	0b00000000_00000000_00100000;
		public static uint FIELDBIT_selectable = 	0b00000000_00000000_01000000;
		public static uint FIELDBIT_color = 		0b00000000_00000000_10000000;
		public static uint FIELDBIT_maxChars = 		0b00000000_00000001_00000000;
		public static uint FIELDBIT_letterSpacing = 0b00000000_00000010_00000000;
		public static uint FIELDBIT_size = 			0b00000000_00000100_00000000;
		public static uint FIELDBIT_indent = 		0b00000000_00001000_00000000;
		public static uint FIELDBIT_leading = 		0b00000000_00010000_00000000;
		public static uint FIELDBIT_leftMargin = 	0b00000000_00100000_00000000;
		public static uint FIELDBIT_rightMargin = 	0b00000000_01000000_00000000;
		

		
		/// <summary>
		/// Fields without an initializer start at zero, or null for the two strings.
		/// </summary>
		public int align;
		public string text;
		public string htmlText;
		public int type;
		public int multiline;
		public int selectable;
		public Color color = Color.black;
		public int maxChars;
		public float letterSpacing;
		public int size;
		public int indent;
		/// <summary>
		/// Leading starts at 2 rather than zero.
		/// </summary>
		public float leading = 2;
		public int leftMargin;
		public int rightMargin;
		
		public short compatCachedSize;
		
	}
}
