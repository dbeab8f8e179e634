using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing wing move menu: the camps of the camp list (AreaCampList.m_aCamp)
/// a row each; picking one ends the menu with it as m_selectedAreaCamp, the cancel button ends
/// it with none.
/// </summary>
public class AreaWingMoveMenu
{
	private MovieClip _menuMc;
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private bool _bDone = false;

	public AreaWingMoveMenu(DisplayObjectContainer parent, string menuFile)
	{
		_menuMc = ResourceManager.getInstance().createResource("wingMoveMenuMc", menuFile);
		parent.addChild(_menuMc);
		int row = 1;
		foreach (AreaCampListParam camp in ProfileSystem.getInstance().m_areaCampList.m_aCamp) {
			DisplayObjectContainer rowMc = _menuMc.getChildByName("camp" + row + "Mc");
			TextControl.setText(rowMc.getChildByTree("nameMc.textDt"), camp.m_name);
			AreaCampListParam selected = camp;
			_addButton(rowMc, delegate(ButtonBase b, AsPoint p) { _end(selected); });
			row++;
		}
		_addButton(_menuMc.getChildByName("cancelBtn"), delegate(ButtonBase b, AsPoint p) { _end(null); });
	}

	private void _addButton(DisplayObject mc, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(mc, cb);
		_aButton.Add(button);
		ButtonManager.getInstance().addButton(button);
	}

	private void _end(AreaCampListParam camp)
	{
		m_selectedAreaCamp = camp;
		_bDone = true;
	}

	public AreaCampListParam m_selectedAreaCamp { get; private set; }

	public bool isDone()
	{
		return _bDone;
	}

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
