// Stand-in for the display library "pumpkin": setText / setIdText called on a text field (or on any
// display object that holds one), in the global namespace as the callers use them without a using.
// They hand on to the game's TextControl, which lays the text out.
using pumpkin.display;

public static class DisplayObjectTextExtension
{
	public static void setText( this DisplayObject textObj, string text, bool bRubi = false, bool bAutoSize = true )
	{
		TextControl.setText( textObj, text, bRubi, bAutoSize );
	}

	public static void setIdText( this DisplayObject textObj, int id, bool bRubi = false, bool bAutoSize = true )
	{
		TextControl.setIdText( textObj, id, bRubi, bAutoSize );
	}
}
