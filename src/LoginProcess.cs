/// <summary>
/// ログインプロセス
/// Written from ProcessMain (LOGIN), NetTaskLogin and the title's account login: reads the master
/// data that the login's answer is looked up in (items, species, rank-ups, player titles, player icons), then logs
/// in with the session's token (and the mail address and password typed at the title, if any), then
/// goes to the name input when the login's user has no name yet, else to the home screen.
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
			// 入力されたアカウント情報は一度きり (断られても、タイトルからの次のログインには使わない)
			main.m_inputMailAddress = null;
			main.m_inputPassword = null;
		}
		return base.control();
	}

	private void _cbRecieveLogin(NetResult res) {
		ProcessMain.getInstance().m_teamInviteTester.m_bLogined = true;
		// この端末で作った鍵は、ログインできたら次の起動のために保存する
		Preference.getInstance().safeSaveUUID();
		// ログインの答えのユーザーに名前が無ければ新しいゲーム (アカウントでのログインは、その端末が新しくてもアカウントの名前でホームへ)
		_nextProcessId = string.IsNullOrEmpty(ProfileSystem.m_profileUser.m_name) ? ProcessDefineList.NAME_INPUT : ProcessDefineList.HOME_MENU;
		_bEnd = true;
	}
}
