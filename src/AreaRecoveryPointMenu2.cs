using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing menu of the places the party can return to from a dungeon
/// (ProfileUser.m_aRecovery, from main/UI_rulaList.swf): picking one ends the menu with it as
/// m_result; the stay button ends it with a result of place -1 (the map starts again where it is).
/// </summary>
public class AreaRecoveryPointMenu2
{
	private const string _SWF = "main/UI_rulaList.swf";

	private MovieClip _menuMc;
	private List<ButtonBase> _aButton = new List<ButtonBase>();

	public AreaRecoveryPointMenu2(DisplayObjectContainer parent)
	{
		_menuMc = ResourceManager.getInstance().createResource("rulaListMc", _SWF);
		parent.addChild(_menuMc);
		int row = 1;
		foreach (AreaMapRecoveryInfo info in ProfileSystem.m_profileUser.m_aRecovery) {
			DisplayObjectContainer rowMc = _menuMc.getChildByName("place" + row + "Mc");
			TextControl.setText(rowMc.getChildByTree("nameMc.textDt"), info.m_areaName);
			AreaMapRecoveryInfo selected = info;
			_addButton(rowMc, delegate(ButtonBase b, AsPoint p) { _end(selected); });
			row++;
		}
		_addButton(_menuMc.getChildByName("stayBtn"), delegate(ButtonBase b, AsPoint p) { _end(new AreaMapRecoveryInfo(-1, string.Empty)); });
	}

	private void _addButton(DisplayObject mc, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(mc, cb);
		_aButton.Add(button);
		ButtonManager.getInstance().addButton(button);
	}

	private void _end(AreaMapRecoveryInfo result)
	{
		m_result = result;
		m_bEnd = true;
	}

	public bool m_bEnd { get; private set; }
	public AreaMapRecoveryInfo m_result { get; private set; }

	public void control()
	{
	}

	public void release()
	{
		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton.Clear();
		ZnUtils.removeParent(_menuMc);
	}
}
