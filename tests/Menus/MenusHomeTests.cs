/*
 * Drives the home screen through the shared engine fixture. Most tests reach home, give the player
 * data through _game.send or the profile, open a window with a button click, and wait frame by
 * frame with runUntil until a private field of the home process holds it. They then check the
 * profile and the window, and close it again. _open and _close read the current process from
 * ProcessMain, so they only work while the home process is current. Reflection reaches the private
 * state and handlers the checks need. The fixture is shared by the "engine" collection, so tests
 * undo what they add, such as the monster list and the texts.
 */
using System.Collections;
using Xunit;

// The home screen's own buttons (HomeMenuMain) and the status bar's campaign button, as the player
// taps them: the mailbox with the presents, the mission list, the information (news) and the
// campaign information with the login bonus, the VIP rank and the daily missions. Each closes back
// to home. The lists are what the server stand-in was given for the player (its controls 9800-9807).
[Collection("engine")]
public class MenusHomeTests
{
	private readonly CoreGameFixture _game;

	public MenusHomeTests(CoreGameFixture game)
	{
		_game = game;
		// Every test starts only after boot has reached the title-screen process; on failure the
		// message lists the running processes.
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	private object _open(string button, string window)
	{
		// Returning home first makes the click land on the home buttons even if an earlier step
		// left another screen up.
		_game.home();
		_game.click(button);
		// The window field lives on the current process, which is read after the click and then
		// polled for up to ten seconds until the window exists.
		object home = ProcessMain.getInstance().m_currentProcess;
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, window) != null, 10));
		return CoreGameFixture.field(home, window);
	}

	private static Hashtable _gems(int num)
	{
		// A gem reward entry with id 0, used for the mission reward and for every day of the bonus
		// sheet.
		return new Hashtable { { "type", QuestBonus.TYPE_GEM }, { "id", 0 }, { "num", num } };
	}

	private void _close(string button, string window)
	{
		// The process is captured before the click so the same home instance is polled until its
		// window field is null; home() afterwards lets the screen settle.
		object home = ProcessMain.getInstance().m_currentProcess;
		_game.click(button);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, window) == null, 10));
		_game.home();
	}

	// ホームに出る馬車の仲間を一匹持たせる (サーバーには持たせないので、次のログインで元に戻る)
	private HomeMonsterIcon _homeWithPartyMonster()
	{
		_game.home();
		// The only monster the profile is given is marked STATE_CARRIAGE_PARTY, which is the state
		// this helper relies on to put it on the home screen.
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
		// The icons are read from the home main's private list; exactly one is expected, matching
		// the single monster given.
		IList aMonster = (IList)CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance().m_currentProcess, "_homeMenuMain"), "_aMonster");
		Assert.Equal(1, aMonster.Count);
		return (HomeMonsterIcon)aMonster[0];
	}

	// 画面に触れる (仮置きの絵には当たり判定の大きさが無いので、モンスターの当たり判定の位置そのものに)
	private void _touch(string callback, string type, AsPoint pt)
	{
		// Calls the process's private mouse handler by name with a synthetic MouseEvent, so the
		// hit test runs on the coordinates alone.
		object home = ProcessMain.getInstance().m_currentProcess;
		home.GetType().GetMethod(callback, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(home, new object[] { new pumpkin.events.MouseEvent(type, pt.x, pt.y) });
	}

	[Fact]
	public void home_monsters_walk_and_one_is_picked_up_and_moved()
	{
		HomeMonsterIcon monster = _homeWithPartyMonster();
		// clone keeps the starting coordinates apart, so the wait still sees a change if m_pos is
		// updated in place.
		AsPoint start = monster.m_pos.clone();
		Assert.True(_game.runUntil(() => monster.m_pos.x != start.x || monster.m_pos.y != start.y, 10));
		object home = ProcessMain.getInstance().m_currentProcess;
		object main = CoreGameFixture.field(home, "_homeMenuMain");
		pumpkin.geom.Rectangle rect = monster.m_collisionGlobalRect;
		// The collision rectangle's top-left corner lies on its edge, so a press there counts as
		// touching this monster.
		_touch("_cbMouseDown", pumpkin.events.MouseEvent.MOUSE_DOWN, new AsPoint(rect.left, rect.top));
		Assert.Same(monster, CoreGameFixture.field(main, "_pickupMonster"));
		// 持ったまま動かすと付いてくる
		AsPoint to = new AsPoint(rect.left + 60, rect.top + 20);
		_touch("_cbMouseMove", pumpkin.events.MouseEvent.MOUSE_MOVE, to);
		// The dragged point is converted with globalToLayer because m_pos is kept in the monster's
		// layer coordinates, not screen coordinates.
		Assert.Equal(monster.globalToLayer(to).x, monster.m_pos.x);
		_touch("_cbMouseUp", pumpkin.events.MouseEvent.MOUSE_UP, to);
		Assert.Null(CoreGameFixture.field(main, "_pickupMonster"));
		// 置くとホームの操作に戻る
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(home, "_phase") != 40, 10));
		// Empties the monster list so later tests on the shared fixture do not see the added
		// slime.
		ProfileSystem.m_profileUser.m_aMonsterList.Clear();
		_game.home();
	}

	[Fact]
	public void mailbox_opens_a_gold_mail_alone_and_receives_an_item_mail_with_all_on_server_and_client()
	{
		_game.home();
		// The gold is recorded first because the shared profile may already hold gold from earlier
		// tests.
		int gold = ProfileSystem.m_profileUser.m_gold;
		// Three mails: unread gold 50, unread item mail with 3 herbs, and an already-read mail
		// with no present.
		_game.send(9802, new Hashtable { { "aMails", new ArrayList {
			new Hashtable { { "id", 1 }, { "presentCategory", ConstDefine.MAIL_CATEGORY_GOLD }, { "num", 50 }, { "bRead", false } },
			new Hashtable { { "id", 2 }, { "presentCategory", ConstDefine.MAIL_CATEGORY_ITEM }, { "itemCategory", ProfileItem.CATEGORY_CONSUMED },
				{ "itemId", MonsterTestData.ITEM_HERB }, { "num", 3 }, { "bRead", false } },
			new Hashtable { { "id", 3 }, { "presentCategory", ConstDefine.MAIL_CATEGORY_NONE }, { "bRead", true } } } } });
		MailboxMenu mailbox = (MailboxMenu)_open("mailBtn", "_mailBox");
		// Waiting for the third row's button makes sure every row exists before the first one is
		// clicked.
		Assert.True(_game.runUntil(() => mailbox.m_aMail.Count == 3 && CoreGameFixture.findButton("mail3Mc") != null, 10));
		// 一通だけ開くと、そのゴールドが増える
		_game.click("mail1Mc");
		Assert.True(_game.runUntil(() => ((MailInfo)mailbox.m_aMail[0]).m_bRead && CoreGameFixture.findButton("receiveAllBtn") != null, 10));
		// Opening the gold mail alone adds its 50 gold and leaves the herb count at 0.
		Assert.Equal(gold + 50, ProfileSystem.m_profileUser.m_gold);
		Assert.Equal(0, ProfileSystem.m_profileUser.getItemNum(ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_HERB));
		// まとめて受け取ると、読んでいないアイテムのメールのアイテムが増える (開いたメールのゴールドはもう増えない)
		_game.click("receiveAllBtn");
		Assert.True(_game.runUntil(() => ((MailInfo)mailbox.m_aMail[1]).m_bRead && CoreGameFixture.findButton("deleteBtn") != null, 10));
		// Receive-all gives the 3 herbs of the still-unread item mail, while the gold stays at +50
		// because that mail was already read.
		Assert.Equal(3, ProfileSystem.m_profileUser.getItemNum(ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_HERB));
		Assert.Equal(gold + 50, ProfileSystem.m_profileUser.m_gold);
		// 読んだものは消せる
		_game.click("deleteBtn");
		// The list is empty after delete because by now all three mails are read.
		Assert.True(_game.runUntil(() => mailbox.m_aMail.Count == 0 && CoreGameFixture.findButton("closeBtn") != null, 10));
		_close("closeBtn", "_mailBox");
		// サーバーも持っている: ログインし直しても同じ
		_game.relogin();
		Assert.Equal(gold + 50, ProfileSystem.m_profileUser.m_gold);
		Assert.Equal(3, ProfileSystem.m_profileUser.getItemNum(ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_HERB));
	}

	[Fact]
	public void mission_list_shows_the_players_missions()
	{
		_game.home();
		_game.send(9803, new Hashtable { { "aMission", new ArrayList { new Hashtable { { "id", 1 }, { "title", "walk" }, { "help", "" }, { "bClear", true }, { "item", _gems(5) } } } } });
		object list = _open("MissionInfoBtn", "_missionList");
		// The row clip is found through the list's private _mc and must become visible.
		Assert.True(_game.runUntil(() => ((pumpkin.display.MovieClip)CoreGameFixture.field(list, "_mc")).getChildByName("mission1Mc").visible, 10));
		Assert.Contains(ProfileSystem.getInstance().m_mission.m_aMissionData, m => m.m_id == 1 && m.m_title == "walk" && m.m_bClear);
		_close("closeBtn", "_missionList");
	}

	[Fact]
	public void information_shows_the_news()
	{
		_game.home();
		_game.send(9804, new Hashtable { { "aInformation", new ArrayList { new Hashtable { { "title", "maintenance" } } } } });
		object window = _open("infoBtn", "_informationWindow");
		pumpkin.display.MovieClip mc = (pumpkin.display.MovieClip)CoreGameFixture.field(window, "_windowMc");
		// ?. lets a missing child read as null, so the wait keeps polling instead of throwing
		// before the row is built.
		Assert.True(_game.runUntil(() => CoreGameFixture.findChild<BitmapTextField>((pumpkin.display.MovieClip)mc.getChildByTree("info1Mc.titleMc"))?.text == "maintenance", 10));
		_close("closeBtn", "_informationWindow");
	}

	//! キャンペーン情報の一覧の項目に触れる
	private void _touchItem(object info, CampaignInformation.ContentPhase phase)
	{
		IList items = (IList)CoreGameFixture.field(CoreGameFixture.field(info, "_scrollView"), "_aItem");
		object item = null;
		// The loop has no break, so if several items share the type, the last match is touched.
		foreach (object i in items) if (((CampaignInformationData)CoreGameFixture.field(i, "_buttonData")).type == (int)phase) item = i;
		Assert.True(_game.runUntil(() => (bool)CoreGameFixture.field(item, "_bEnable"), 10));
		// Invokes the item's private _touch only after _bEnable turns true, since a touch before
		// that may be ignored.
		item.GetType().GetMethod("_touch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(item, null);
	}

	[Fact]
	public void campaign_information_signs_todays_login_bonus_once_and_shows_the_daily_missions()
	{
		// 今月のボーナスの表: 毎日 5 ジェム
		_game.home();
		ArrayList sheet = new ArrayList();
		// One reward per day of the current month, for example 31 entries in a 31-day month, so
		// today always has an entry.
		for (int day = System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month); day > 0; day--) sheet.Add(_gems(5));
		_game.send(9806, new Hashtable { { "aNowList", sheet }, { "sheetName", "sheet" }, { "aNextList", new ArrayList() } });
		object info = _open("campaignInfoBtnMc", "_CampaignInfo");
		// 先頭のログインボーナスが開く
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is LoginBonusContentView, 10));
		// 今日の分に押すと判が押されて貰う物が出て、押したことが残る
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("signButton") != null, 10));
		Assert.False(ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus);
		_game.click("signButton");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(CoreGameFixture.field(info, "_currentContentView"), "_mesAnime") != null, 10));
		Assert.True(ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus);
		_close("backBtn", "_CampaignInfo");
		info = _open("campaignInfoBtnMc", "_CampaignInfo");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is LoginBonusContentView, 10));
		// A condition that is never true just runs the game for one second; the false result is
		// ignored.
		_game.runUntil(() => false, 1);
		Assert.True(ProfileSystem.getInstance().m_profileLoginBonus.isEarnedTodaysBonus);
		// After the reopen, the sign button must not come back once today's bonus is earned.
		Assert.Null(CoreGameFixture.findButton("signButton"));
		// 一覧のデイリーミッションに触れる
		_touchItem(info, CampaignInformation.ContentPhase._DAILY_MISSION);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is DailyMissionContentView, 10));
		_close("backBtn", "_CampaignInfo");
	}

	// メール登録の案内の「はい」(2687) と「いいえ」(5) の文言 (無いと二つとも空の同じ文言で、「いいえ」も「はい」になる)
	[Fact]
	public void register_notice_shows_once_a_session_and_either_answer_gives_home_back()
	{
		// The finally block restores the texts with texts(), so the set wording does not leak into
		// other tests.
		_game.texts(2687, "yes", 5, "no");
		try
		{
			// 「いいえ」はそのままホームへ、「はい」はプロフィールを開き、閉じるとホームへ
			foreach (string answer in new[] { "btn2", "btn1" })
			{
				// 起動し直した新しいプレイヤー: 案内が出て、答えると出したことが残る
				_game.newDevice();
				// A new device plus logout makes the next home() go through a first login, where
				// the notice appears.
				CoreGameFixture.logout();
				_game.home(answer);
				Assert.True(ProfileSystem.m_profileUser.m_isMailRegistered);
				// ホームの読み直しを挟んでプロフィールを開いて閉じても、案内は二度と出ずホームのメインに戻る
				object home = ProcessMain.getInstance().m_currentProcess;
				for (int i = 0; i < 2; i++)
				{
					MenusScreenTests.openProfile(_game);
					MenusScreenTests.closeProfile(_game);
					// Waiting for either value and then asserting 5 makes a wrong phase fail at
					// once instead of timing out.
					Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(home, "_phase") == 5 || (int)CoreGameFixture.field(home, "_phase") == 81, 10));
					Assert.Equal(5, (int)CoreGameFixture.field(home, "_phase"));
				}
				// Opening the mailbox checks that the home buttons respond again after the notice
				// and profile round-trips.
				_game.click("mailBtn");
				Assert.True(_game.runUntil(() => CoreGameFixture.field(home, "_mailBox") != null, 10));
				_close("closeBtn", "_mailBox");
			}
		}
		finally
		{
			_game.texts();
		}
	}

	[Fact]
	public void campaign_information_shows_the_vip_rank_to_reach_next()
	{
		// VIP の階級の表: 1 は支払い 0 から、2 は 1000 ジェムから
		_game.home();
		ArrayList aRank = new ArrayList();
		// Two rank rows whose totalPay is (rank - 1) * 1000, giving 0 for rank 1 and 1000 for rank
		// 2.
		foreach (int rank in new[] { 1, 2 }) aRank.Add(new Hashtable { { "id", rank }, { "title", "vip" + rank }, { "totalPay", (rank - 1) * 1000 },
			{ "rewards", new ArrayList() }, { "packageItems", new ArrayList() }, { "packagePrice", 0 } });
		_game.send(9807, new Hashtable { { "infoList", aRank } });
		object info = _open("campaignInfoBtnMc", "_CampaignInfo");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(info, "_currentContentView") is LoginBonusContentView, 10));
		_touchItem(info, CampaignInformation.ContentPhase._VIP);
		// 次の階級の頁が開く
		Assert.True(_game.runUntil(() => CoreGameFixture.field(CoreGameFixture.field(info, "_currentContentView"), "profileVipRank") != null, 10));
		object view = CoreGameFixture.field(info, "_currentContentView");
		ProfileVipRank vip = (ProfileVipRank)CoreGameFixture.field(view, "profileVipRank");
		// Rank 1 is expected, with vip2 as the next title and the view on page 2, the page of that
		// next rank.
		Assert.Equal(1, vip.vipRank);
		Assert.Equal("vip2", vip.nextVipTitle);
		Assert.Equal(2, (int)CoreGameFixture.field(view, "currentPageNum"));
		_close("backBtn", "_CampaignInfo");
	}
}
