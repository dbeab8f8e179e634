/*
 * Concrete list item whose touch, long-touch and touch-down hooks all return false, so its own
 * area never starts those callbacks; only its buttons do.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

using MovieClipHolder = pumpkin.swf.MovieClipPlayer;

public class ScrollViewItem : ScrollViewItemBase
{
	public ScrollViewItem(MovieClip itemMc) : base(itemMc)
	{
	}
	protected override bool _touch()
	{
		return false;
	}
	protected override bool _longTouch()
	{
		return false;
	}
	protected override bool _touchDown()
	{
		return false;
	}
}
