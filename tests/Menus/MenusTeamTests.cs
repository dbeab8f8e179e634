using System.Collections;
using Xunit;

// The team jobs from the start: a team invite (the device opens the game's URL with "team=ID",
// ProcessMain hands it to TeamInviteSNS, which searches the team once logged in and offers to join
// it) and the team board (TeamMemberBoard, opened from the grand menu's board button of a member).
// The teams are given to the server stand-in (its control 9820: id, name, members).
[Collection("engine")]
public class MenusTeamTests
{
	private const int TEAM_SET = 9820;
	private readonly CoreGameFixture _game;

	public MenusTeamTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	//! 今ログインしている利用者だけのチームをサーバの代わりに持たせる
	public static void giveTeam(CoreGameFixture game, string teamId)
	{
		game.send(TEAM_SET, new Hashtable { { "teamId", teamId }, { "teamName", "team " + teamId },
			{ "aMember", new ArrayList { ProfileSystem.getInstance().m_inquiryId } } });
	}

	[Fact]
	public void invite_link_to_an_unknown_team_tells_so_and_to_a_given_team_joins_it()
	{
		_game.home();
		giveTeam(_game, "T21");
		// 招待される新しいプレイヤー
		ProcessMain.getInstance().gotoTitle();
		Assert.True(_game.runUntil(() => !(ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), 10));
		_game.home();
		ExpandUIViewPlugin.openURL("game://?team=T404");
		// 見つからない知らせ (結果の番号) を閉じる
		_game.click("btn1");
		ExpandUIViewPlugin.openURL("game://?team=T21");
		// 加入の確認画面の「加入する」、確かめるウィンドウのはい、加入したウィンドウを閉じる
		_game.click("decideBtn");
		_game.click("btn1");
		_game.click("btn1");
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_team.m_bTeamJoined, 10));
		Assert.Equal("team T21", ProfileSystem.m_profileUser.m_team.m_teamName);
	}

	[Fact]
	public void member_posts_two_messages_on_the_board_sees_them_listed_and_deletes_one()
	{
		_game.home();
		giveTeam(_game, "T22");
		// 入り直すと、ログインの返事のチームで掲示板のボタンが出る
		_game.relogin();
		_game.open<OtherMain>("etcBtn", null);
		_game.click("bulletinBoardBtn");
		Assert.True(_game.runUntil(() => _board() != null && CoreGameFixture.field(_board(), "_scrollView") != null, 10));
		TeamMemberBoardScrollList list = (TeamMemberBoardScrollList)CoreGameFixture.field(_board(), "_scrollView");
		foreach (string text in new[] { "one", "two" })
		{
			// 「書き込む」とキーボードの入力
			_game.click("decideBtn");
			Assert.True(_game.runUntil(() => SystemKeyboard.getInstance().m_bOpened, 10));
			SystemKeyboard.getInstance().input(text);
			Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_team.m_aBoardMessage.Exists(m => m.m_message == text), 10), text);
		}
		Assert.True(_game.runUntil(() => list.m_itemCount == 2, 10));
		// 行の削除ボタンと、確かめるウィンドウのはい
		_game.click("deleteBtn");
		_game.click("btn1");
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_team.m_aBoardMessage.FindAll(m => !m.m_bDelete).Count == 1, 10));
		// 掲示板の戻る (読み直しを終えてから)
		Assert.True(_game.runUntil(() => "MAIN" == "" + CoreGameFixture.field(_board(), "_phase") && CoreGameFixture.findButton("backBtn") == CoreGameFixture.field(_board(), "_backBtn"), 10));
		_game.click("backBtn");
		Assert.True(_game.runUntil(() => _board() == null, 10));
	}

	private static object _board()
	{
		return CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance().m_teamBBS, "_core"), "_board");
	}
}
