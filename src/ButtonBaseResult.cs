/*
 * A ButtonBase that also carries a result value fixed at construction; it passes no press
 * callback, so _cbDown stays null.
 */
using pumpkin.display;

/// <summary>
/// 押したときに何のボタンかを返す値 (m_result) を持つボタン
/// </summary>
public class ButtonBaseResult : ButtonBase
{
	public object m_result { get; private set; }

	public ButtonBaseResult( DisplayObject dispObj, object result, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc, ZnCallback.ButtonCallback offFunc )
		: base( dispObj, clickFunc, onFunc, offFunc )
	{
		m_result = result;
	}
}
