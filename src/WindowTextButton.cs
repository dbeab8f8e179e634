using pumpkin.display;
using pumpkin.text;

/// <summary>
/// Stands in for the missing text button item of a menu window (the event scripts' select
/// window): a caption that, while its WindowMenu is open, takes a click and decides the window
/// with its id.
/// </summary>
public class WindowTextButton : WindowItem
{
	private int _id;
	private MovieClip _buttonMc;
	private ButtonBase _button;

	public WindowTextButton(string text, int id, float scaleX = 1.0f, float scaleY = 1.0f)
	{
		_id = id;
		_buttonMc = new MovieClip();
		TextField tf = new TextField();
		tf.width = TextControl.EMBED_FONT_SIZE * scaleX * (text != null ? text.Length : 0);
		tf.height = TextControl.EMBED_FONT_SIZE * scaleY * 1.25f;
		tf.text = text;
		_buttonMc.addChild(tf);
		addChild(_buttonMc);
	}

	public override void control()
	{
		base.control();
		WindowMenu menu = parent as WindowMenu;
		bool bOpen = (menu != null && menu.isOpen());
		if (bOpen && _button == null) {
			_button = new ButtonBase(_buttonMc, _onClick);
			ButtonManager.getInstance().addButton(_button);
		} else if (!bOpen && _button != null) {
			_removeButton();
		}
	}

	private void _onClick(ButtonBase button, AsPoint pt)
	{
		WindowMenu menu = parent as WindowMenu;
		if (menu != null) menu.decide(WindowMenu.RESULT_DECIDE, _id);
	}

	private void _removeButton()
	{
		if (_button != null) ButtonManager.getInstance().delButton(_button, true);
		_button = null;
	}

	public override void release()
	{
		_removeButton();
		base.release();
	}
}
