using pumpkin.display;

/// <summary>
/// プライオリティ付きのBUTTON
/// </summary>
public class ButtonWithPriority : ButtonBase {

	/// constructor
	///
	///	@param dispObj
	///	@param prio
	///	@param clickFunc
	///	@param onFunc
	///	@param offFunc
	///	@return
	///
	public ButtonWithPriority (DisplayObject dispObj , int prio, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null) :
			base(dispObj , clickFunc , onFunc , offFunc , downFunc) {
		// Set after the base constructor so this value replaces its default priority, which
		// addButton uses for order.
		_prio = prio;
	}

}
