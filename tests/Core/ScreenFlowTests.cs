using System;
using System.Collections;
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
		// タイトルから、初めての端末で (起動時の読み込みと同じ順に接続先とセッションを作り直す)
		ProcessBase old = ProcessMain.getInstance().m_currentProcess;
		ProcessMain.getInstance().gotoTitle();
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess != old, 10));
		Preference.getInstance().m_uuid = System.Guid.NewGuid().ToString();
		NetMediator.getInstance().request(new NetTaskGetURL(null));
		NetMediator.getInstance().request(new NetTaskPrelogin(null));
		NetMediator.getInstance().request(new NetTaskNativeSessionCreate(null));
		NetMediator.getInstance().request(new NetTaskNativeSessionUpdate(null));
		Assert.True(_game.runUntil(() => !NetMediator.getInstance().isRequest()));
		// 利用規約は前の起動で同意済み
		new TemporaryFile("membername", false).save(new Hashtable() { { "bApproval", 1 } });
		Assert.True(_game.runUntil(() => _pressButton("playBtn")), "no game start button");

		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginProcess")), string.Join(",", _game.m_aProcess));
		// 初めてのプレイヤーなので名前を入れる
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is NameInputProcess), string.Join(",", _game.m_aProcess));
		SystemKeyboard.getInstance().input("  ゆうしゃゆうしゃゆうしゃ ");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
		// 前後の空白を除いて8文字まで
		Assert.Equal("ゆうしゃゆうしゃ", ProfileSystem.m_profileUser.m_name);
	}

	//! 登録中のボタンを名前で探して押す (プレイヤーのタップの代わり)
	private bool _pressButton(string name)
	{
		ButtonBase target = null;
		ButtonManager.getInstance().forEach((ButtonBase button) => {
			if (button.m_name == name && button.isEnable()) target = button;
		});
		return target != null && target.clickButton(new AsPoint(0, 0));
	}

	public void Dispose()
	{
		CoreGameFixture.logout();
	}
}
