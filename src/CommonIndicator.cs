/// <summary>
/// 端末の通信中インジケータ
/// Written from its callers: the device's own busy indicator, shown and hidden. There is no
/// device here: a plain stand-in that only keeps whether it is shown.
/// </summary>
public class CommonIndicator {
	private static CommonIndicator _instance = null;
	public static CommonIndicator getInstance() {
		if (_instance == null) _instance = new CommonIndicator();
		return _instance;
	}

	public bool m_bShow { get; private set; }

	public void show() { m_bShow = true; }
	public void hide() { m_bShow = false; }
}
