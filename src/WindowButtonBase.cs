using pumpkin.display;

/// <summary>
/// Stands in for the missing button item of a menu window (WindowItemButton, PresentHistoryList):
/// while the WindowMenu holding it is open its clip takes a click, which decides the window with
/// the item's id; the mouse callbacks tell when the pointer comes on and leaves it.
/// </summary>
public class WindowButtonBase : WindowItem
{
	public delegate void MouseCallback(WindowButtonBase item);

	protected int _id;
	protected MovieClip _buttonMc = new MovieClip();
	protected ButtonBase _button;
	protected MouseCallback _cbOnMouse;
	protected MouseCallback _cbOffMouse;

	public int m_id { get { return _id; } }

	public WindowButtonBase(int id)
	{
		_id = id;
		addChild(_buttonMc);
	}

	public void setMouseCallback(MouseCallback cbOn, MouseCallback cbOff)
	{
		_cbOnMouse = cbOn;
		_cbOffMouse = cbOff;
	}

	protected WindowMenu _menu
	{
		get
		{
			// The item may sit in a page list inside the menu.
			DisplayObjectContainer p = parent;
			while (p != null && !(p is WindowMenu))
			{
				p = p.parent;
			}
			return p as WindowMenu;
		}
	}

	public override void control()
	{
		base.control();
		WindowMenu menu = _menu;
		bool bOpen = (menu != null && menu.isOpen() && _bEnable);
		if (bOpen && _button == null)
		{
			_button = new ButtonBase(_buttonMc, _onClick, _onMouse, _offMouse);
			ButtonManager.getInstance().addButton(_button);
		}
		else if (!bOpen && _button != null)
		{
			_removeButton();
		}
	}

	private void _onClick(ButtonBase button, AsPoint pt)
	{
		WindowMenu menu = _menu;
		if (menu != null)
		{
			menu.decide(WindowMenu.RESULT_DECIDE, _id);
		}
	}

	private void _onMouse(ButtonBase button, AsPoint pt)
	{
		if (_cbOnMouse != null) _cbOnMouse(this);
	}

	private void _offMouse(ButtonBase button, AsPoint pt)
	{
		if (_cbOffMouse != null) _cbOffMouse(this);
	}

	private void _removeButton()
	{
		if (_button != null)
		{
			ButtonManager.getInstance().delButton(_button, true);
		}
		_button = null;
	}

	public override void release()
	{
		_removeButton();
		_cbOnMouse = null;
		_cbOffMouse = null;
		base.release();
	}
}
