/// <summary>
/// 選択ウィンドウの項目
/// Written from its callers (the sort and strategy windows): an entry with a caption that,
/// when chosen, opens its child window (if it has one).
/// </summary>
public class WindowSelectButtonBase {
	public string m_label { get; private set; }
	public WindowSelectChildWindow m_childWindow { get; private set; }

	public WindowSelectButtonBase(string label, WindowSelectChildWindow childWindow = null) {
		m_label = label;
		m_childWindow = childWindow;
	}

	/// <summary>選ばれた時。開く子ウィンドウを返す (無ければ null)</summary>
	public virtual WindowSelectChildWindow select() {
		return m_childWindow;
	}
}
