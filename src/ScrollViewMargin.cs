/*
 * Empty spacer item whose list height is the value given at construction.
 */
using pumpkin.display;
using pumpkin.geom;

public class ScrollViewMargin : ScrollViewItem
{
	protected float _height;

	public ScrollViewMargin(float height) : base(new MovieClip())
	{
		_height = height;
	}
	protected override float _getScrollSize()
	{
		return _height;
	}
}
