using pumpkin.display;

/// <summary>
/// スカウトのステータス窓の見出し行 (いま / よそう)
/// Written from ScoutStatus: the "future" column heading shows only when there is a prediction.
/// </summary>
public class WindowScoutStatusTitle : WindowItem
{
	private MovieClip _mc;

	public WindowScoutStatusTitle(bool bFuture, bool bMargin) : base()
	{
		_mc = ResourceManager.getInstance().createResource("scoutStatusTitleMc", "UserInterface/UI_Window.swf");
		_mc.getChildByName("futureMc").visible = bFuture;
		addChild(_mc);
		_size.x = _mc.width;
		_size.y = _mc.height + (bMargin ? 2 : 0);
		_bRearrangement = true;
	}
}
