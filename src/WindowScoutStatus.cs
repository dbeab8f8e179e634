using pumpkin.display;

/// <summary>
/// スカウトのステータス窓の 1 行: 名前、いまの値、予想の値
/// Written from ScoutStatus: nameId is the stat's message id; a future value of -1 means no
/// prediction and leaves that column empty; a value at its maximum shows the "max" frame.
/// </summary>
public class WindowScoutStatus : WindowItem
{
	private MovieClip _mc;

	public WindowScoutStatus(int nameId, int value, int futureValue, bool bMargin, int maxValue) : base()
	{
		_mc = ResourceManager.getInstance().createResource("scoutStatusMc", "UserInterface/UI_Window.swf");
		TextControl.setText(_mc.getChildByTree("nameMc.textDt"), MessageManager.getInstance().getMessage(nameId), false, true);
		TextControl.setText(_mc.getChildByTree("nowMc.textDt"), value.ToString(), false, true);
		TextControl.setText(_mc.getChildByTree("futureMc.textDt"), futureValue != -1 ? futureValue.ToString() : string.Empty, false, true);
		ZnUtils.StopLabel(_mc, value >= maxValue ? "max" : "normal");
		addChild(_mc);
		_size.x = _mc.width;
		_size.y = _mc.height + (bMargin ? 2 : 0);
		_bRearrangement = true;
	}
}
