using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing town (camp type 1): the town the party stands on is entered (command
/// 3); another town shows its information board (command 5), from which the party may fly there
/// or close it.
/// </summary>
public class AreaCampTown : AreaCamp
{
	public delegate void InfoExitCallback(bool bExist, bool bMove);

	private bool _bInfoButton = true;
	private MovieClip _infoMc;
	private ButtonBase _moveButton;
	private ButtonBase _closeButton;

	public AreaCampTown(AreaProfile areaProfile, AreaCampProfile profile, PriorityAreaMap priority, ClickCallback cbClick, ArrayList aRegistFileName)
		: base(areaProfile, profile, priority, cbClick, aRegistFileName)
	{
	}

	protected override int _getCommand()
	{
		if (m_id == ProfileSystem.m_profileUser.m_baseId) return 3;
		return _bInfoButton ? 5 : 14;
	}

	public void enableInfoButton(bool bEnable)
	{
		_bInfoButton = bEnable;
	}

	//! 情報板を開く (飛ぶ: cbExit(false, true) 閉じる: cbExit(false, false))
	public void infoStart(InfoExitCallback cbExit)
	{
		infoEnd();
		_infoMc = ResourceManager.getInstance().createResource("townInfoMc", _symbolFile);
		TextControl.setText(_infoMc.getChildByTree("nameMc.textDt"), _profile.m_name);
		_iconBaseMc.addChild(_infoMc);
		_moveButton = new ButtonBase(_infoMc.getChildByName("moveBtn"), delegate(ButtonBase b, AsPoint p) { cbExit(false, true); });
		_closeButton = new ButtonBase(_infoMc.getChildByName("closeBtn"), delegate(ButtonBase b, AsPoint p) { cbExit(false, false); });
		ButtonManager.getInstance().addButton(_moveButton);
		ButtonManager.getInstance().addButton(_closeButton);
	}

	public void infoEnd()
	{
		if (_moveButton != null) ButtonManager.getInstance().delButton(_moveButton, true);
		if (_closeButton != null) ButtonManager.getInstance().delButton(_closeButton, true);
		_moveButton = _closeButton = null;
		if (_infoMc != null && _infoMc.parent != null) _infoMc.parent.removeChild(_infoMc);
		_infoMc = null;
	}

	public override void release()
	{
		infoEnd();
		base.release();
	}
}
