/*
 * A hover-only button: it takes on and off callbacks, and it declines every click.
 */
using pumpkin.display;

/// <summary>
/// ボタン off over
/// </summary>
public class ButtonOver : ButtonBase {
	public ButtonOver(MovieClip mc, ZnCallback.ButtonCallback onFunc, ZnCallback.ButtonCallback offFunc = null) :
		base(mc, null, onFunc, offFunc) {
	}
	public override bool clickButton(AsPoint pt) {
		return false;
	}
}
