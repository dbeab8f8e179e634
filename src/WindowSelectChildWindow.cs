using System.Collections.Generic;

/// <summary>
/// 選択ウィンドウの子ウィンドウ (項目を選ぶと開く次の選択肢)
/// Written from MonsterSortWindow and WindowSelectButtonBase: its buttons, and whether its
/// buttons are the last choice (the ascending/descending pairs) rather than a further list.
/// </summary>
public class WindowSelectChildWindow {
	public List<WindowSelectButtonBase> m_aButton { get; private set; }
	public bool m_bDecide { get; private set; }

	public WindowSelectChildWindow(List<WindowSelectButtonBase> aButton, bool bDecide) {
		m_aButton = aButton;
		m_bDecide = bDecide;
	}
}
