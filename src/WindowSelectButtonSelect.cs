/// <summary>
/// 選択ウィンドウの決定項目
/// Written from its callers (the sort and strategy windows): an entry that, when chosen, calls
/// the callback with its id.
/// </summary>
public class WindowSelectButtonSelect : WindowSelectButtonBase {
	private ZnCallback.IntCallback _cbSelect;

	public int m_id { get; private set; }
	public int m_selectId { get { return m_id; } }
	/// <summary>今選ばれている印</summary>
	public bool m_bCheck { get; set; }

	public WindowSelectButtonSelect(string label, ZnCallback.IntCallback cbSelect, int id, WindowSelectChildWindow childWindow = null) : base(label, childWindow) {
		_cbSelect = cbSelect;
		m_id = id;
	}

	public override WindowSelectChildWindow select() {
		if (_cbSelect != null) _cbSelect(m_id);
		return base.select();
	}
}
