using System.Collections;
using System.Reflection;
using Xunit;

// A team invite: the app opened by an invite link (the device hands ProcessMain the URL's
// "team" parameter) searches the team (TeamInviteSNS, NetTaskTeamSearch) once logged in; a team
// the server doesn't know is told (TeamReceiveErrorNotifier) and the invite is dropped.
[Collection("engine")]
public class MenusTeamTests
{
	private readonly CoreGameFixture _game;

	public MenusTeamTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	[Fact]
	public void team_invite_link_to_an_unknown_team_tells_so_and_is_dropped()
	{
		_game.home();
		typeof(ProcessMain).GetMethod("_checkOpenURL", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ProcessMain.getInstance(), new object[] { "team", "T0001" });
		IList queue = (IList)CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance().m_snsInvite, "_teamInvite"), "_requestTeamIdList");
		Assert.Equal(1, queue.Count);
		// 見つからない知らせを閉じると招待は終わる
		_game.click("btn1");
		Assert.True(_game.runUntil(() => queue.Count == 0, 10));
		_game.home();
	}
}
