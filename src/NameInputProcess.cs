/// <summary>
/// 名前入力プロセス
/// Written from ProcessMain (NAME_INPUT), LoginProcess and NetTaskSetUserName: a new player
/// types a name on the keyboard; it is trimmed to _NAME_MAX characters and sent, and then the
/// game goes on to the home screen. An empty name or a cancel opens the keyboard again.
/// </summary>
public class NameInputProcess : ProcessBase {
	private const int _NAME_MAX = 8;

	private const int _PHASE_INPUT = 0;
	private const int _PHASE_SEND = 1;
	private const int _PHASE_END = 2;

	private int _phase;
	private string _name = string.Empty;

	public override int m_processId { get { return ProcessDefineList.NAME_INPUT; } }
	public override int m_nextProcessId { get { return ProcessDefineList.HOME_MENU; } }

	public NameInputProcess() {
		_phase = _PHASE_INPUT;
		SystemKeyboard.getInstance().Open(string.Empty);
	}

	public override void release() {
		SystemKeyboard.getInstance().Close();
		base.release();
	}

	public override bool control() {
		switch (_phase) {
		case _PHASE_INPUT:
			_controlInput();
			break;
		case _PHASE_END:
			return false;
		}
		return base.control();
	}

	private void _controlInput() {
		SystemKeyboard keyboard = SystemKeyboard.getInstance();
		if (keyboard.isCancel()) {
			keyboard.Open(_name);
			return;
		}
		_name = _checkNameLength(keyboard.getText());
		if (keyboard.isDone()) {
			if (_name.Length == 0) {
				keyboard.Open(_name);
				return;
			}
			keyboard.Close();
			_phase = _PHASE_SEND;
			NetMediator.getInstance().request(new NetTaskSetUserName(_cbRecieveSetUserName, _name));
		}
		else if (!keyboard.isActive()) {
			keyboard.Active(_name);
		}
	}

	private string _checkNameLength(string name) {
		name = name.Trim();
		if (_NAME_MAX < name.Length) name = name.Substring(0, _NAME_MAX);
		return name;
	}

	private void _cbRecieveSetUserName(NetResult res) {
		ProfileSystem.m_profileUser.m_name = _name;
		_phase = _PHASE_END;
	}
}
