using Xunit;

// Logging in with an account from the title (AccountLoginAuthentication, then LoginProcess with the
// typed mail address and password) on another device: the account's player comes back.
[Collection("engine")]
public class MenusAccountLoginTests
{
	private readonly CoreGameFixture _game;

	public MenusAccountLoginTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	[Fact]
	public void account_login_at_the_title_refuses_a_blank_password_and_logs_into_the_account()
	{
		string mail = MenusScreenTests.register(_game, "secret", false);
		uint inquiryId = ProfileSystem.getInstance().m_inquiryId;
		MenusScreenTests.newDevice(_game);
		_game.click("accountLoginButton");
		MenusScreenTests.type(_game, "inputMailAddressMc", mail);
		_game.click("loginButton");
		_game.runUntil(() => false, 1);
		Assert.True(ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess);
		MenusScreenTests.type(_game, "inputPasswordMc", "secret");
		_game.click("loginButton");
		// 新しい端末なので名前を入れてからホームへ
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is NameInputProcess || ProcessMain.getInstance().m_currentProcess is HomeMenuProcess));
		if (ProcessMain.getInstance().m_currentProcess is NameInputProcess) SystemKeyboard.getInstance().input("ゆうしゃ");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess));
		Assert.Equal(inquiryId, ProfileSystem.getInstance().m_inquiryId);
	}
}
