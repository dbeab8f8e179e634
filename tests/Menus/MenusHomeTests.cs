using System.Collections;
using Xunit;

// The home screen's own buttons (HomeMenuMain) and the status bar's campaign button, as the player
// taps them: the mailbox with the presents, the mission list, the information (news) and the
// campaign information with the login bonus and the daily missions. Each closes back to home.
[Collection("engine")]
public class MenusHomeTests
{
	private readonly CoreGameFixture _game;

	public MenusHomeTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	private object _open(string button, string window)
	{
		_game.home();
		_game.click(button);
		object home = ProcessMain.getInstance().m_currentProcess;
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, window) != null, 10));
		return CoreGameFixture.field(home, window);
	}

	private void _close(string button, string window)
	{
		object home = ProcessMain.getInstance().m_currentProcess;
		_game.click(button);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, window) == null, 10));
		_game.home();
	}

	// ホームに出る馬車の仲間を一匹持たせる (サーバーには持たせないので、次のログインで元に戻る)
	private HomeMonsterIcon _homeWithPartyMonster()
	{
		_game.home();
		MonsterTestData.addSpecies(9401, "Slime", ConstDefine.MONS_RANK_D, 0, 1);
		ProfileSystem.m_profileUser.setMonsterProfileAll(new ArrayList { new Hashtable {
			{ "id", 1 }, { "speciesId", 9401 }, { "nick", "Slime" }, { "level", 1 }, { "levelMax", 99 }, { "rank", ConstDefine.MONS_RANK_D },
			{ "stateBit", MonsterTestData.STATE_CARRIAGE_PARTY }, { "nowHp", 10 }, { "HP", 10 }, { "aTrait", new ArrayList() }, { "aSkill", new ArrayList() },
			{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } } });
		// ほかの画面からホームに戻ると並ぶ
		_game.open<OtherMain>("etcBtn", null);
		_game.click("homeBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess));
		_game.home();
		IList aMonster = (IList)CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance().m_currentProcess, "_homeMenuMain"), "_aMonster");
		Assert.Equal(1, aMonster.Count);
		return (HomeMonsterIcon)aMonster[0];
	}

	// 画面に触れる (仮置きの絵には当たり判定の大きさが無いので、モンスターの当たり判定の位置そのものに)
	private void _touch(string callback, string type, AsPoint pt)
	{
		object home = ProcessMain.getInstance().m_currentProcess;
		home.GetType().GetMethod(callback, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(home, new object[] { new pumpkin.events.MouseEvent(type, pt.x, pt.y) });
	}

	[Fact]
	public void home_monsters_walk_and_one_is_picked_up_and_moved()
	{
		HomeMonsterIcon monster = _homeWithPartyMonster();
		AsPoint start = monster.m_pos.clone();
		Assert.True(_game.runUntil(() => monster.m_pos.x != start.x || monster.m_pos.y != start.y, 10));
		object home = ProcessMain.getInstance().m_currentProcess;
		object main = CoreGameFixture.field(home, "_homeMenuMain");
		pumpkin.geom.Rectangle rect = monster.m_collisionGlobalRect;
		_touch("_cbMouseDown", pumpkin.events.MouseEvent.MOUSE_DOWN, new AsPoint(rect.left, rect.top));
		Assert.Same(monster, CoreGameFixture.field(main, "_pickupMonster"));
		// 持ったまま動かすと付いてくる
		AsPoint to = new AsPoint(rect.left + 60, rect.top + 20);
		_touch("_cbMouseMove", pumpkin.events.MouseEvent.MOUSE_MOVE, to);
		Assert.Equal(monster.globalToLayer(to).x, monster.m_pos.x);
		_touch("_cbMouseUp", pumpkin.events.MouseEvent.MOUSE_UP, to);
		Assert.Null(CoreGameFixture.field(main, "_pickupMonster"));
		// 置くとホームの操作に戻る
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(home, "_phase") != 40, 10));
		ProfileSystem.m_profileUser.m_aMonsterList.Clear();
		_game.home();
	}

	[Fact]
	public void mailbox_lists_the_players_mails_and_presents()
	{
		MailboxMenu mailbox = (MailboxMenu)_open("mailBtn", "_mailBox");
		// 届いているメールは無い: 行は押せない
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("receiveAllBtn") != null, 10));
		Assert.Empty(mailbox.m_aMail);
		Assert.Null(CoreGameFixture.findButton("mail1Mc"));
		_close("closeBtn", "_mailBox");
	}

	[Fact]
	public void mission_list_opens_from_the_mission_banner()
	{
		_open("MissionInfoBtn", "_missionList");
		_close("closeBtn", "_missionList");
	}

	[Fact]
	public void information_shows_the_news()
	{
		_open("infoBtn", "_informationWindow");
		_close("closeBtn", "_informationWindow");
	}

	[Fact]
	public void campaign_information_signs_todays_login_bonus_once_and_shows_the_daily_missions()
	{
		object info = _open("campaignInfoBtnMc", "_CampaignInfo");
		// 先頭のログインボーナスが開く
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is LoginBonusContentView, 10));
		// 今日の分に押すと、押したことが残る (ボーナスの表が無いので、貰う物を出す前に閉じて開き直す)
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("signButton") != null, 10));
		Assert.False(ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus);
		_game.click("signButton");
		Assert.True(_game.runUntil(() => ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus, 10));
		_close("backBtn", "_CampaignInfo");
		info = _open("campaignInfoBtnMc", "_CampaignInfo");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is LoginBonusContentView, 10));
		_game.runUntil(() => false, 1);
		Assert.True(ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus);
		Assert.Null(CoreGameFixture.findButton("signButton"));
		// 一覧のデイリーミッションに触れる
		IList items = (IList)CoreGameFixture.field(CoreGameFixture.field(info, "_scrollView"), "_aItem");
		object daily = null;
		foreach (object item in items) if (((CampaignInformationData)CoreGameFixture.field(item, "_buttonData")).type == (int)CampaignInformation.ContentPhase._DAILY_MISSION) daily = item;
		Assert.True(_game.runUntil(() => (bool)CoreGameFixture.field(daily, "_bEnable"), 10));
		daily.GetType().GetMethod("_touch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(daily, null);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is DailyMissionContentView, 10));
		_close("backBtn", "_CampaignInfo");
	}

	// メール登録の案内の「はい」(2687) と「いいえ」(5) の文言: ダウンロードで置かれる文言表 (無いと二つとも空の同じ文言で、「いいえ」も「はい」になる)
	private static void _registerNoticeTexts(bool bSet)
	{
		string file = System.IO.Path.Combine(ResourceManager.m_resourceRoot, "message/message_jpn.xml");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
		if (bSet) System.IO.File.WriteAllText(file, "<messages><message id=\"2687\" text=\"yes\"/><message id=\"5\" text=\"no\"/></messages>");
		else System.IO.File.Delete(file);
		MessageManager.getInstance().reinitialize();
	}

	[Fact]
	public void register_notice_shows_once_a_session_and_either_answer_gives_home_back()
	{
		_registerNoticeTexts(true);
		try
		{
			// 「いいえ」はそのままホームへ、「はい」はプロフィールを開き、閉じるとホームへ
			foreach (string answer in new[] { "btn2", "btn1" })
			{
				// 起動し直した新しいプレイヤー: 案内が出て、答えると出したことが残る
				MenusScreenTests.newDevice(_game);
				CoreGameFixture.logout();
				_game.home(answer);
				Assert.True(ProfileSystem.m_profileUser.m_isMailRegistered);
				// ホームの読み直しを挟んでプロフィールを開いて閉じても、案内は二度と出ずホームのメインに戻る
				object home = ProcessMain.getInstance().m_currentProcess;
				for (int i = 0; i < 2; i++)
				{
					MenusScreenTests.openProfile(_game);
					MenusScreenTests.closeProfile(_game);
					Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(home, "_phase") == 5 || (int)CoreGameFixture.field(home, "_phase") == 81, 10));
					Assert.Equal(5, (int)CoreGameFixture.field(home, "_phase"));
				}
				_game.click("mailBtn");
				Assert.True(_game.runUntil(() => CoreGameFixture.field(home, "_mailBox") != null, 10));
				_close("closeBtn", "_mailBox");
			}
		}
		finally
		{
			_registerNoticeTexts(false);
		}
	}
}
