using pumpkin.display;

/// <summary>
/// Stands in for the missing event (festival) button of the area map: a button clip laid in its
/// holder, whose mark shows while festival events are open (FestivalEventBannerInfo).
/// </summary>
public class FestivalButton : ButtonBase
{
	public FestivalButton(DisplayObjectContainer layNull, ZnCallback.ButtonCallback cbClick)
		: base(_createMc(layNull), cbClick)
	{
	}

	private static MovieClip _createMc(DisplayObjectContainer layNull)
	{
		MovieClip mc = ResourceManager.getInstance().createResource("eventBtnMc", "map/AreaMap/areaMapBtn.swf");
		layNull.addChild(mc);
		return mc;
	}

	//! 開いている祭りがあれば印を出す
	public void control()
	{
		MovieClip mc = getMc();
		if (mc != null) mc.getChildByName("newMc").visible = FestivalEventBannerInfo.getInstance().m_aEventList.Count > 0;
	}

	public override void release()
	{
		ZnUtils.removeParent(getMc());
		base.release();
	}
}
