/// <summary>
/// ログインプロセス
/// Written from ProcessMain (LOGIN), NetTaskLogin and the title's account login: reads the master
/// data that the login's answer is looked up in (items, species, rank-ups, player titles, player icons), then logs
/// in with the session's token (and the mail address and password typed at the title, if any), then
/// goes to the name input for a new game, else to the home screen.
/// </summary>
public class LoginProcess : ProcessBase {
	private bool _bRequest;
	private bool _bEnd;
	private int _nextProcessId = ProcessDefineList.HOME_MENU;

	public override int m_processId { get { return ProcessDefineList.LOGIN; } }
	public override int m_nextProcessId { get { return _nextProcessId; } }

	public LoginProcess() {
		ProfileSystem.m_pItemDataManager.loadData();
		ProfileMonsterSpeciesManager.getInstance().loadData();
		RankupManager.getInstance().loadData();
		PlayerProfileManager.getInstance().loadData();
		new CharacterIconTable().LoadData();
	}

	public override bool control() {
		if (_bEnd) return false;
		if (!_bRequest && ProfileSystem.m_pItemDataManager.m_bEndLoad && ProfileMonsterSpeciesManager.getInstance().m_bEndLoad
			&& RankupManager.getInstance().m_bEndLoad && PlayerProfileManager.getInstance().m_bEndLoad && CharacterIconTable.m_isEnd) {
			_bRequest = true;
			ProcessMain main = ProcessMain.getInstance();
			NetMediator.getInstance().request(new NetTaskLogin(_cbRecieveLogin, NetManager.getInstance().m_nativeToken, main.m_inputMailAddress, main.m_inputPassword));
		}
		return base.control();
	}

	private void _cbRecieveLogin(NetResult res) {
		// 入力されたアカウント情報は一度きり
		ProcessMain.getInstance().m_inputMailAddress = null;
		ProcessMain.getInstance().m_inputPassword = null;
		ProcessMain.getInstance().m_teamInviteTester.m_bLogined = true;
		// この端末で作った鍵は、ログインできたら次の起動のために保存する
		Preference.getInstance().safeSaveUUID();
		_nextProcessId = ProfileSystem.m_profileUser.m_bNewGame ? ProcessDefineList.NAME_INPUT : ProcessDefineList.HOME_MENU;
		_bEnd = true;
	}
}
