/// <summary>
/// ウィンドウの見た目と入力の設定
/// Written from its callers (ErrorDialog, ScoutStatus, the trait message window): the button
/// manager the window's buttons go to, a fixed size, and the margins around the items.
/// </summary>
public class WindowStyle {
	public ButtonManager m_buttonManager = null;	// null なら ButtonManager.getInstance()
	public AsPoint m_fixedSize = null;				// null なら項目から大きさを決める
	public float m_topMargin = 16f;
	public float m_bottomMargin = 16f;
	public float m_leftMargin = 16f;
	public float m_rightMargin = 16f;
	public float m_itemSpace = 4f;

	public static WindowStyle getDefaultWindowStyle() {
		return new WindowStyle();
	}
}
