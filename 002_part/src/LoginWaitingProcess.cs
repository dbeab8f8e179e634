/// <summary>
/// タイトル画面プロセス
/// Written from ProcessMain (TITLE_SELECT) and GameStartMain: shows the title screen until it
/// exits, then goes on to the login when the game start was chosen. Coming back from inside
/// the game skips the title's opening animation.
/// </summary>
public class LoginWaitingProcess : ProcessBase {
	private GameStartMain _gameStart;
	private int _nextProcessId = ProcessDefineList.LOGIN;

	public override int m_processId { get { return ProcessDefineList.TITLE_SELECT; } }
	public override int m_nextProcessId { get { return _nextProcessId; } }

	public LoginWaitingProcess() {
		bool bResume = ProcessMain.getInstance().m_prevProcessId != ProcessDefineList.INITIAL_LOADING;
		_gameStart = new GameStartMain(bResume);
		m_Parent.addChild(_gameStart);
	}

	public override void release() {
		if (_gameStart != null) {
			_gameStart.release();
			_gameStart = null;
		}
		base.release();
	}

	public override bool control() {
		_gameStart.control();
		if (_gameStart.m_bExit) {
			if (_gameStart.m_selectPhase == GameStartMain.SELECT_PHASE_GAMESTART) {
				_nextProcessId = ProcessDefineList.LOGIN;
			}
			return false;
		}
		return base.control();
	}
}
