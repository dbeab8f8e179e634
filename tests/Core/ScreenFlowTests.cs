/*
 * Drives the start screens by pressing buttons and entering text as a player would. It checks the
 * name that is kept, and that a player who loses the connection logs back in as the same user.
 * Each test ends through Dispose, which resets the profile so the next test starts logged out.
 */
using System;
using Xunit;

// The screens' part of the start, through the program's own joins: from the title the game start
// button leads to the login, a new player names himself, and the home screen comes.
[Collection("engine")]
public class ScreenFlowTests : IDisposable
{
	private readonly CoreGameFixture _game;

	public ScreenFlowTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	[Fact]
	public void title_start_goes_through_login_and_name_input_to_home()
	{
		// タイトルから、初めての端末で (タイトルが接続先とセッションを作り直す)
		_game.newDevice();
		// runUntil repeats the press until the button exists, is enabled and accepts the click.
		Assert.True(_game.runUntil(() => _pressButton("playBtn")), "no game start button");
		// 利用規約は初めての起動だけ。初めてのプレイヤーなので名前を入れる
		Assert.True(_game.runUntil(() => {
			if (ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess && CoreGameFixture.findButton("btn1") != null) _game.click("btn1");
			return ProcessMain.getInstance().m_currentProcess is NameInputProcess;
		}), string.Join(",", _game.m_aProcess));
		// Twelve characters with spaces around them; the check below expects the spaces trimmed
		// and the name cut to eight.
		SystemKeyboard.getInstance().input("  ゆうしゃゆうしゃゆうしゃ ");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
		// 前後の空白を除いて8文字まで
		Assert.Equal("ゆうしゃゆうしゃ", ProfileSystem.m_profileUser.m_name);
	}

	[Fact]
	public void a_player_sent_back_to_the_title_by_a_lost_connection_logs_in_again_as_himself()
	{
		_game.newDevice();
		_game.home();
		// Kept to show that the later login is the same player.
		uint inquiryId = ProfileSystem.getInstance().m_inquiryId;
		// 通信が切れると、やり直すかタイトルへ戻るかを聞かれる (文言の表が届いていれば、btn2 がタイトル)
		_game.texts(1, "retry", 2, "title");
		try
		{
			// Set before mailBtn is pressed, so the request that press sends is the one that meets
			// the lost connection.
			_game.m_server.dropNext(1);
			_game.click("mailBtn");
			_game.click("btn2");
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess && CoreGameFixture.findButton("playBtn") != null), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			// texts() with no pairs deletes the text table and reloads it, even if an assert above
			// fails.
			_game.texts();
		}
		// A later count equal to this one shows that no name input came during the second login.
		int names = _game.m_aProcess.FindAll(p => p == "NameInputProcess").Count;
		_game.click("playBtn");
		// 名前は聞かれずにホームへ、同じプレイヤーで
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
		Assert.Equal(names, _game.m_aProcess.FindAll(p => p == "NameInputProcess").Count);
		Assert.Equal(inquiryId, ProfileSystem.getInstance().m_inquiryId);
	}

	//! 登録中のボタンを名前で探して押す (プレイヤーのタップの代わり)
	private bool _pressButton(string name)
	{
		ButtonBase target = null;
		ButtonManager.getInstance().forEach((ButtonBase button) => {
			if (button.m_name == name && button.isEnable()) target = button;
		});
		// The last enabled button with that name found by forEach is clicked, and the click's
		// result tells runUntil whether to stop.
		return target != null && target.clickButton(new AsPoint(0, 0));
	}

	public void Dispose()
	{
		CoreGameFixture.logout();
	}
}
