/// <summary>
/// タイトル画面プロセス
/// Written from ProcessMain (TITLE_SELECT) and GameStartMain: shows the title screen until it
/// exits, then goes on to the login when the game start was chosen. Coming back from inside
/// the game skips the title's opening animation and makes the session again, as the start does.
/// </summary>
public class LoginWaitingProcess : ProcessBase {
	private GameStartMain _gameStart;
	private int _nextProcessId = ProcessDefineList.LOGIN;

	public override int m_processId { get { return ProcessDefineList.TITLE_SELECT; } }
	public override int m_nextProcessId { get { return _nextProcessId; } }

	public LoginWaitingProcess() {
		bool bResume = ProcessMain.getInstance().m_prevProcessId != ProcessDefineList.INITIAL_LOADING;
		if (bResume) {
			// ゲームの中から戻ったときは、起動時の読み込み (InitialLoadingProcess) と同じく接続先とセッションを作り直す (新しいゲームかはセッションの更新で決まる)
			NetMediator.getInstance().request(new NetTaskGetURL(null));
			NetMediator.getInstance().request(new NetTaskPrelogin(null));
			NetMediator.getInstance().request(new NetTaskNativeSessionCreate(null));
			NetMediator.getInstance().request(new NetTaskNativeSessionUpdate(null));
		}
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
