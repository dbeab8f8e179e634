/*
 * Checks two data types of the swf library: that ColorTransformEx.Set copies only the multiplier
 * and offset, and that TextDisplayInfo's field flags and defaults are as expected.
 */
using UnityEngine;
using Xunit;
using pumpkin.swf;

// ColorTransformEx and TextDisplayInfo of the library's own files.
public class SwfInfoTests
{
	[Fact]
	public void ColorTransformExSetCopiesMultiplierAndOffsetAndComputeAddsThemUnclamped()
	{
		ColorTransformEx src = new ColorTransformEx();
		src.multiplier = new Color( 1f, 0.5f, 0.25f, 1f );
		src.offset = new Color( 0.5f, 0f, 0f, 0f );
		src.color = new Color( 0.1f, 0.1f, 0.1f, 0.1f );

		ColorTransformEx dst = new ColorTransformEx();
		// Set does not copy src.color, so dst keeps its white color.
		dst.Set( src );
		Assert.Equal( Color.white, dst.color );
		// The computed colour here is white times the multiplier plus the offset: red is 1 + 0.5 =
		// 1.5, which is left above 1.
		Assert.Equal( new Color( 1.5f, 0.5f, 0.25f, 1f ), dst.ComputeColor() );
	}

	[Fact]
	public void TextDisplayInfoFlagsAreDistinctBitsAndItStartsBlackWithLeadingTwo()
	{
		uint[] flags = {
			TextDisplayInfo.FIELDBIT_noChange, TextDisplayInfo.FIELDBIT_type, TextDisplayInfo.FIELDBIT_htmlText,
			TextDisplayInfo.FIELDBIT_align, TextDisplayInfo.FIELDBIT_text, TextDisplayInfo.FIELDBIT_multiline,
			TextDisplayInfo.FIELDBIT_selectable, TextDisplayInfo.FIELDBIT_color, TextDisplayInfo.FIELDBIT_maxChars,
			TextDisplayInfo.FIELDBIT_letterSpacing, TextDisplayInfo.FIELDBIT_size, TextDisplayInfo.FIELDBIT_indent,
			TextDisplayInfo.FIELDBIT_leading, TextDisplayInfo.FIELDBIT_leftMargin, TextDisplayInfo.FIELDBIT_rightMargin,
		};
		uint all = 0;
		foreach( uint f in flags ) {
			// f & (f - 1) is zero only for zero or a single set bit, so no flag combines two bits.
			Assert.Equal( 0u, f & ( f - 1 ) );
			// The flags checked so far are kept OR-ed in all, so any overlap with an earlier flag
			// fails here.
			Assert.Equal( 0u, all & f );
			all |= f;
		}
		TextDisplayInfo info = new TextDisplayInfo();
		Assert.Equal( Color.black, info.color );
		Assert.Equal( 2f, info.leading );
	}
}
