using pumpkin.display;

/// <summary>
/// 横にめくるバナーの 1 ページ
/// Written from its subclasses (ExpeditionBannerItem, the how-to window's page item): the page's
/// clip and its width; a tap on it is a touch of the page.
/// </summary>
public class BannerViewItemBase : ScrollViewItemBase
{
	private float _itemSize;

	public BannerViewItemBase() {}

	public BannerViewItemBase(MovieClip mc, float size)
	{
		construct(mc, size);
	}

	public void construct(MovieClip mc, float size)
	{
		base.construct(mc);
		_itemSize = size;
	}

	protected override float _getScrollSize()
	{
		return _itemSize;
	}

	protected override bool _touch() { return true; }
	protected override bool _longTouch() { return true; }
	protected override bool _touchDown() { return false; }
}
