using pumpkin.display;

/// <summary>
/// チーム規約のお知らせ
/// Written from its callers (the home and area screens, ProcessMain's team invite): shown while
/// the player has not yet seen the team notice; closing it marks it seen (m_bHasNotice) and
/// calls the end callback, and m_bEnd turns true.
/// </summary>
public class TeamNoticeWindow {
	private WindowYesNoWindow _window;
	private ZnCallback.DefaultCallback _cbEnd;
	private bool _bEnd;

	public TeamNoticeWindow(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnd = null) {
		_cbEnd = cbEnd;
		_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addCloseButton(10)
			.addParent(parent));
	}

	public bool m_bEnd { get { return _bEnd; } }

	public void release() {
		if (_window != null) {
			_window.release();
			_window = null;
		}
		_cbEnd = null;
	}

	public void control() {
		if (_bEnd || _window == null) return;
		_window.control();
		if (_window.m_bClosed) {
			_bEnd = true;
			ProfileSystem.m_profileUser.m_team.m_bHasNotice = false;
			if (_cbEnd != null) _cbEnd();
		}
	}
}
