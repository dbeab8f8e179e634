/// <summary>
/// 端末のソフトウェアキーボード
/// Written from its callers. The device's keyboard is not here (no device): this is a plain
/// stand-in that keeps the text it was opened with and reports it, and is never done or
/// cancelled on its own: input stands for the player's typing.
/// </summary>
public class SystemKeyboard {
	private static SystemKeyboard _instance = null;
	public static SystemKeyboard getInstance() {
		if (_instance == null) _instance = new SystemKeyboard();
		return _instance;
	}

	private string _text = string.Empty;
	private bool _bOpened;
	private bool _bActive;
	private bool _bDone;
	private bool _bCancel;
	private bool _bPaused;

	public bool m_bOpened { get { return _bOpened; } }

	public void initialize() {
		Close();
	}

	public void Open(string text) {
		_text = text != null ? text : string.Empty;
		_bOpened = _bActive = true;
		_bDone = _bCancel = false;
	}

	/// <summary>設定付きで開く (文字は空から)</summary>
	public void Open(object config) {
		Open(config as string);
	}

	public void Active(string text) {
		Open(text);
	}

	public void Close() {
		_bOpened = _bActive = false;
		_bDone = _bCancel = false;
	}

	/// <summary>端末で打ち込まれた文字 (決定まで)。打ち手のいないここでは起動側やテストが呼ぶ</summary>
	public void input(string text) {
		if (!_bOpened) return;
		_text = text != null ? text : string.Empty;
		_bDone = true;
	}

	public string getText() { return _text; }
	public bool isActive() { return _bActive && !_bPaused; }
	public bool isDone() { return _bDone; }
	public bool isCancel() { return _bCancel; }

	public void pause() { _bPaused = true; }
	public void resume() { _bPaused = false; }

	public void controlAndroid() {
	}
}
