using pumpkin.display;

/// <summary>
/// 利用規約の同意画面
/// Written from its caller (the title screen): asks the player to agree (yes) or not (no);
/// m_bEnd turns true once it is closed, and m_bApproval tells the answer.
/// </summary>
public class AgreementView {
	private WindowYesNoWindow _window;
	private bool _bEnd;
	private bool _bApproval;

	public AgreementView(DisplayObjectContainer parent) {
		_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addYesNoButton(1, 2)
			.addParent(parent)
			.addClosedCallback(_cbClosed));
	}

	public bool m_bEnd { get { return _bEnd; } }
	public bool m_bApproval { get { return _bApproval; } }

	public void release() {
		if (_window != null) {
			_window.release();
			_window = null;
		}
	}

	public void control() {
		if (_window != null) _window.control();
	}

	private void _cbClosed(WindowYesNoWindow window) {
		_bApproval = window.m_bWasYes;
		_bEnd = true;
	}
}
