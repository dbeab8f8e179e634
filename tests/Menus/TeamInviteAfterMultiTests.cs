using Xunit;

// Inviting a player to the team after a multi battle: on the result screen (MultiBattleResult) a
// team member taps the other player's invite button (NetTaskTeamPreInvite), and the invite window
// (TeamInviteConfirmWindow) sends the invite (NetTaskTeamInvite). The battle is the multi job
// tests' own (MultiJobTests.battleToResult): the other player is another user of the game server.
[Collection("engine")]
public class TeamInviteAfterMultiTests : IClassFixture<SocketServerFixture>
{
	private readonly CoreGameFixture _game;
	private readonly SocketServerFixture _server;

	public TeamInviteAfterMultiTests(CoreGameFixture game, SocketServerFixture server)
	{
		_game = game;
		_server = server;
	}

	[Fact]
	public void member_invites_the_other_player_from_the_multi_result()
	{
		object result = CoreGameFixture.field(new MultiJobTests(_game, _server).battleToResult(), "_multiResult");
		// 誘う側 (ゲームのプレイヤー) のチームをサーバの代わりに持たせる
		MenusTeamTests.giveTeam(_game, "T23");
		// 二人目の「チームお誘い」、誘う確認画面の「誘う」、確かめるウィンドウのはい
		_game.click("teamInviteBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(result, "_teamInviteConfirmWindow") != null, 10));
		TeamInviteConfirmWindow window = (TeamInviteConfirmWindow)CoreGameFixture.field(result, "_teamInviteConfirmWindow");
		_game.click("decideBtn");
		_game.click("btn1");
		// 誘ったと知らせるウィンドウ (サーバの答えが 0) を閉じると、二人目はもう誘えない
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(window, "_phase") == 6, 10), "phase " + CoreGameFixture.field(window, "_phase"));
		_game.click("btn1");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(result, "_teamInviteConfirmWindow") == null, 10));
		Assert.True(window.m_bInvited);
		Assert.Null(CoreGameFixture.findButton("teamInviteBtn"));
	}
}
