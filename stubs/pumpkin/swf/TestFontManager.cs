// Stand-in for the display library "pumpkin" (pumpkin.swf.TestFontManager): the font renderer,
// called once a frame; there are no glyphs to render here.
namespace pumpkin.swf
{
	public class TestFontManager
	{
		public static TestFontManager g_FontManager = new TestFontManager();

		public void render()
		{
		}
	}
}
