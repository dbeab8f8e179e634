/*
 * Each test first registers an account through MenusScreenTests.register and then taps buttons by
 * name on the title or profile screens, waiting frame by frame for the expected process or field.
 * The login tests switch to a new device with newDevice and compare the inquiry id and name with
 * the account's. The change tests set the menu texts with texts and clear them again in a finally
 * block. The constructor waits for the title screen before every test.
 */
using Xunit;

// Logging in with an account from the title (AccountLoginAuthentication, then LoginProcess with the
// typed mail address and password) on another device: the account's player comes back, and a wrong
// password is refused by the login's error dialog. A registered
// player's account button (PlayerProfileControl's account information) changes the mail address
// (AccountChangeMailAddress) and the password (AccountChangePassword).
[Collection("engine")]
public class MenusAccountLoginTests
{
	private readonly CoreGameFixture _game;

	public MenusAccountLoginTests(CoreGameFixture game)
	{
		_game = game;
		// Every test starts at the title, so its first clicks find the title buttons.
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	[Fact]
	public void account_login_at_the_title_refuses_a_blank_password_and_goes_home_as_the_account()
	{
		string mail = MenusScreenTests.register(_game, "secret", false);
		// The account's inquiry id and name are kept so they can be compared after logging in on
		// the new device.
		uint inquiryId = ProfileSystem.getInstance().m_inquiryId;
		string name = ProfileSystem.m_profileUser.m_name;
		_game.newDevice();
		_game.click("accountLoginButton");
		MenusScreenTests.type(_game, "inputMailAddressMc", mail);
		_game.click("loginButton");
		// Runs at most one frame, only so the tap is handled; the result is ignored.
		_game.runUntil(() => false, 1);
		// With the password still blank, the game stays at the title instead of logging in.
		Assert.True(ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess);
		MenusScreenTests.type(_game, "inputPasswordMc", "secret");
		// Remembers the length of the process list, so that only processes started by this login
		// are checked.
		int count = _game.m_aProcess.Count;
		_game.click("loginButton");
		// 新しい端末でも名前の入力は出ず、アカウントの名前と番号でホームへ
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
		Assert.DoesNotContain("NameInputProcess", _game.m_aProcess.GetRange(count, _game.m_aProcess.Count - count));
		Assert.Equal(inquiryId, ProfileSystem.getInstance().m_inquiryId);
		Assert.Equal(name, ProfileSystem.m_profileUser.m_name);
	}

	[Fact]
	public void account_login_with_a_wrong_password_is_refused_by_the_error_dialog_and_the_device_stays_its_own_player()
	{
		string mail = MenusScreenTests.register(_game, "secret", false);
		_game.newDevice();
		// The new device goes home once to get its own inquiry id, then returns to the title.
		_game.home();
		uint own = ProfileSystem.getInstance().m_inquiryId;
		_game.title();
		_game.click("accountLoginButton");
		MenusScreenTests.type(_game, "inputMailAddressMc", mail);
		MenusScreenTests.type(_game, "inputPasswordMc", "wrong");
		_game.click("loginButton");
		// ログインが断られるとエラーのダイアログ。そのボタンでタイトルへ戻り、ゲームスタートはこの端末のプレイヤー
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_bDispError && ProcessMain.getInstance().m_currentProcess is LoginProcess, 10));
		// buttonCMc is the error dialog's button.
		_game.click("buttonCMc");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess && CoreGameFixture.findButton("playBtn") != null, 10));
		_game.click("playBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
		Assert.Equal(own, ProfileSystem.getInstance().m_inquiryId);
	}

	[Fact]
	public void account_mail_address_and_password_changes_refuse_a_blank_field()
	{
		MenusScreenTests.register(_game, "secret", false);
		// アカウント情報の選択肢の文言 (無いと三つとも空の同じ文言で、押したのがどれか分からない)
		_game.texts(2690, "mail", 2692, "password", 10, "close");
		try
		{
			object profile = MenusScreenTests.openProfile(_game);
			_game.click("accountButton");
			// メールアドレス: パスワードが空なら送られない
			_game.click("btn1");
			// Eight hex characters of a new Guid give a mail address that differs on every run.
			string mail = "menus-new" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
			MenusScreenTests.type(_game, "inputMailAddressMc", mail);
			_game.click("registrationButton");
			// After one frame the mail address is still the old one, because the password was
			// blank.
			_game.runUntil(() => false, 1);
			Assert.NotEqual(mail, ProfileSystem.m_profileUser.m_mailAddress);
			MenusScreenTests.type(_game, "inputPasswordMc", "secret");
			_game.click("registrationButton");
			Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_mailAddress == mail, 10));
			_game.click("btn1");
			// The profile window's own copy of the player's information must pick up the new
			// address too.
			Assert.True(_game.runUntil(() => ((PlayerProfileInfo)CoreGameFixture.field(profile, "_playerProfile")).m_mailAddress == mail, 10));
			// パスワード: 確認用が空なら送られない。今のパスワードで変わると完了の知らせ
			_game.click("btn2");
			MenusScreenTests.type(_game, "inputCurrentPasswordMc", "secret");
			MenusScreenTests.type(_game, "inputNewPasswordMc", "secret2");
			_game.click("registrationButton");
			_game.runUntil(() => false, 1);
			// Reads the private phase of the password window by reflection; it is still Exec
			// because the confirmation field was blank.
			Assert.Equal("Exec", CoreGameFixture.field(CoreGameFixture.field(profile, "_accountChangePasswordWindow"), "_currentPhase").ToString());
			MenusScreenTests.type(_game, "inputNewPasswordConfirmMc", "secret2");
			_game.click("registrationButton");
			// btn1 closes the completion notice, after which the password window is released.
			_game.click("btn1");
			Assert.True(_game.runUntil(() => CoreGameFixture.field(profile, "_accountChangePasswordWindow") == null, 10));
			_game.click("btn3");
			MenusScreenTests.closeProfile(_game);
		}
		finally
		{
			// With no arguments, texts clears the texts set for this test.
			_game.texts();
		}
	}

	[Fact]
	public void account_password_change_takes_no_second_tap_while_a_request_is_sent()
	{
		MenusScreenTests.register(_game, "secret", false);
		_game.texts(2690, "mail", 2692, "password", 10, "close");
		try
		{
			object profile = MenusScreenTests.openProfile(_game);
			_game.click("accountButton");
			_game.click("btn2");
			// パスワードを忘れた: 結果の知らせを閉じるまでボタンは押せない (二度目の押下で知らせが二つ開かない)
			_game.click("forgotButton");
			// The forgot button is gone as soon as it is tapped, and it comes back only after btn1
			// closes the notice.
			Assert.Null(CoreGameFixture.findButton("forgotButton"));
			_game.click("btn1");
			Assert.True(_game.runUntil(() => CoreGameFixture.findButton("forgotButton") != null, 10));
			// 変更を送っている間はキャンセルできない
			MenusScreenTests.type(_game, "inputCurrentPasswordMc", "secret");
			MenusScreenTests.type(_game, "inputNewPasswordMc", "secret2");
			MenusScreenTests.type(_game, "inputNewPasswordConfirmMc", "secret2");
			_game.click("registrationButton");
			// The cancel button is gone while the change is being sent.
			Assert.Null(CoreGameFixture.findButton("cancelButton"));
			_game.click("btn1");
			Assert.True(_game.runUntil(() => CoreGameFixture.field(profile, "_accountChangePasswordWindow") == null, 10));
			_game.click("btn3");
			MenusScreenTests.closeProfile(_game);
		}
		finally
		{
			_game.texts();
		}
	}
}
