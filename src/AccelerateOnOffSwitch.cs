/*
 * The clip shows the saved setting as soon as it is built, so it matches the flag before any
 * press. release removes the button from ButtonManager and drops both references, after which
 * enable does nothing.
 */
using pumpkin.display;

/// <summary>
/// 出陣前の説明にある行列早送りの入切ボタン。押すたびに SavedSetting の設定を切り替え、"on"/"off" を表示する
/// </summary>
public class AccelerateOnOffSwitch
{
	private MovieClip	_mc;
	private ButtonBase	_button;

	public AccelerateOnOffSwitch( MovieClip mc )
	{
		_mc = mc;
		_button = ButtonManager.getInstance().createButton( mc, _cbSwitch );
		_disp();
	}

	public void release()
	{
		if( _button != null ) { ButtonManager.getInstance().delButton( _button ); }
		_button = null;
		_mc = null;
	}

	public void enable( bool bEnable )
	{
		if( _button != null ) { _button.enable( bEnable ); }
	}

	private void _cbSwitch( ButtonBase button, AsPoint pt )
	{
		// The button is reset before the flag flips, then the label is redrawn from the new value.
		button.reset();
		SavedSetting.getInstance().m_bParadeAccelerated = !SavedSetting.getInstance().m_bParadeAccelerated;
		_disp();
	}

	private void _disp()
	{
		ZnUtils.StopLabel( _mc, SavedSetting.getInstance().m_bParadeAccelerated ? "on" : "off" );
	}
}
