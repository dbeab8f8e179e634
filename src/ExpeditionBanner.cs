/*
 * ExpeditionBanner builds a banner view on an existing clip, with a touch callback and no
 * long-touch callback, and starts it disabled until a caller enables it. Each ExpeditionBannerItem
 * owns a new MovieClip. A PngImageLoader loads the banner image named by the item's BannerInfo
 * into that clip, and release frees the loader before the base item.
 */
using pumpkin.display;

public class ExpeditionBanner : BannerViewBase
{
    public ExpeditionBanner(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch)
        : base(baseMc, cbTouch, null)
    {
        enable(false);
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        base.control();
    }
}

public class ExpeditionBannerItem : BannerViewItemBase
{
    private BannerInfo _bannerInfo = null;
    private PngImageLoader _imgBanner = null;
    public ExpeditionBannerItem(BannerInfo banner, int size) : base(new MovieClip(), size)
    {
        _bannerInfo = banner;
        _imgBanner = new PngImageLoader(_bannerInfo.m_bannerImg, _cbLoadComplete, null);
        _mc.addChild(_imgBanner);
    }

    public override void release()
    {
        if(_imgBanner != null) _imgBanner.release();
        _imgBanner = null;
        _bannerInfo = null;

        base.release();
    }

    public void _cbLoadComplete(PngImageLoader loader)
    {
    }
}
