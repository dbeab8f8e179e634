// Stand-in for the display library "pumpkin" (pumpkin.swf.MovieClipLoggingOptions): what the player
// logs; the stand-in logs nothing either way.
namespace pumpkin.swf
{
	public enum MovieClipLoggingOptions
	{
		NONE = 0,
		ALL = 1,
	}
}
