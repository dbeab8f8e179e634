using pumpkin.display;

/// <summary>
/// チーム通信結果の通知
/// Written from its callers (the team join, invite and board windows, ProcessMain's team
/// invite, the multi battle result): result 0 calls the success callback on the next control;
/// any other result shows a window with the result code, and its close calls the error
/// callback with the result.
/// </summary>
public class TeamReceiveErrorNotifier {
	private int _result;
	private ZnCallback.DefaultCallback _cbSuccess;
	private ZnCallback.IntCallback _cbError;
	private WindowYesNoWindow _window;
	private bool _bNotified;

	public TeamReceiveErrorNotifier(int result, DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSuccess, ZnCallback.IntCallback cbError, bool bDialogInvite = false) {
		_result = result;
		_cbSuccess = cbSuccess;
		_cbError = cbError;
		if (_result != 0) {
			_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
				.addTexts(new string[] { _result.ToString() })
				.addCloseButton(10)
				.addParent(parent));
		}
	}

	/// <summary>チームから抜けた結果か</summary>
	public bool m_bTeamOut { get { return false; } }

	public void release() {
		if (_window != null) {
			_window.release();
			_window = null;
		}
		_cbSuccess = null;
		_cbError = null;
	}

	public void control() {
		if (_bNotified) return;
		if (_window == null) {
			_bNotified = true;
			if (_cbSuccess != null) _cbSuccess();
			return;
		}
		_window.control();
		if (_window.m_bClosed) {
			_bNotified = true;
			if (_cbError != null) _cbError(_result);
		}
	}
}
