/*
 * Drives the menu screens through the shared game fixture by clicking buttons by name and typing
 * on the system keyboard, then reads the screens' private fields through CoreGameFixture.field to
 * check what they hold. Each fact goes home itself, and the ones that need a user with nothing
 * left on the server start from newDevice. The internal static helpers take the fixture as a
 * parameter, so other test classes can open the profile or register an account the same way.
 */
using System;
using System.Collections;
using Xunit;

// The menus' jobs from the home screen as the player reaches them: the status bar's player image
// opens the profile (PlayerProfileControl), whose buttons open the titles, the character icons, the account
// registration, the held items and the sell shop; the grand menu's "other" screen opens the
// backup and contact pages.
[Collection("engine")]
public class MenusScreenTests
{
	private readonly CoreGameFixture _game;

	public MenusScreenTests(CoreGameFixture game)
	{
		_game = game;
		// xUnit builds this class for every fact, so each one waits here; the first frame() that
		// any test asks for starts the game.
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	internal static void type(CoreGameFixture game, string button, string text)
	{
		game.click(button);
		SystemKeyboard.getInstance().input(text);
		// The next step waits until the keyboard has closed again.
		Assert.True(game.runUntil(() => !SystemKeyboard.getInstance().m_bOpened, 10));
	}

	private static object _profile()
	{
		// The manager's private _profile holds the open profile screen and is null once it has
		// closed; closeProfile and the sell-shop fact wait on that.
		return CoreGameFixture.field(PlayerProfileManager.getInstance(), "_profile");
	}

	internal static object openProfile(CoreGameFixture game)
	{
		game.home();
		game.click("imageIconBtn");
		Assert.True(game.runUntil(() => CoreGameFixture.findButton("accountButton") != null, 10));
		return _profile();
	}

	internal static void closeProfile(CoreGameFixture game)
	{
		game.click("backBtn");
		Assert.True(game.runUntil(() => _profile() == null, 10));
	}

	// 新しいユーザーがプロフィールのアカウントボタンから登録する (確認用パスワードが空なら送られない)
	internal static string register(CoreGameFixture game, string password, bool bBlankFirst)
	{
		game.newDevice();
		object profile = openProfile(game);
		string mail = "menus" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		game.click("accountButton");
		type(game, "inputMailAddressMc", mail);
		type(game, "inputPasswordMc", password);
		if (bBlankFirst)
		{
			game.click("registrationButton");
			// A condition that is never true just runs frames for one real second; the false
			// result is ignored.
			game.runUntil(() => false, 1);
			Assert.NotEqual(mail, ProfileSystem.m_profileUser.m_mailAddress);
		}
		type(game, "inputPasswordConfirmMc", password);
		game.click("registrationButton");
		Assert.True(game.runUntil(() => ProfileSystem.m_profileUser.m_mailAddress == mail, 10));
		// 完了のお知らせを閉じるとプロフィールに戻り、アドレスが載る
		game.click("btn1");
		Assert.True(game.runUntil(() => CoreGameFixture.findButton("accountButton") != null, 10));
		Assert.Equal(mail, ((PlayerProfileInfo)CoreGameFixture.field(profile, "_playerProfile")).m_mailAddress);
		closeProfile(game);
		return mail;
	}

	[Fact]
	public void titles_list_the_players_titles_and_the_chosen_one_is_kept()
	{
		// 称号の表 (ダウンロードで届く parameter/Title.xml) に足した称号は、読んだものを捨てた次のログインで読まれる
		MonsterTestData.addRows("parameter/Title.xml", "<title id=\"7\" title=\"hero\" kana=\"\" comment=\"\"/>");
		// Dropping the cached table and logging in on a new device makes the next login read the
		// file with the added row.
		ResourceManager.getInstance().forceUnload("parameter/Title.xml");
		_game.newDevice();
		_game.home();
		_game.send(9800, new Hashtable { { "aTitle", new ArrayList { new Hashtable { { "id", 7 }, { "getDate", 0 } } } } });
		object profile = openProfile(_game);
		_game.click("syougouBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(profile, "_pTitleSelect") != null && CoreGameFixture.findButton("changeBtn") != null, 10));
		// "hero" at the top of the list shows that the added row was read and matched to the given
		// id.
		Assert.Equal("hero", ((PlayerProfileTitleData)((IList)CoreGameFixture.field(profile, "_aTitleList"))[0]).m_TitleName);
		// 一覧で選んで閉じると、サーバーに残る
		foreach (PlayerProfileTitleItem item in (IList)CoreGameFixture.field(CoreGameFixture.field(CoreGameFixture.field(profile, "_pTitleSelect"), "_scrollList"), "_aItem"))
			if (item.m_id == 7) item.touchStart();
		_game.click("closeBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("syougouBtn") != null, 10));
		closeProfile(_game);
		// Reopening reads the profile again, so m_titleId 7 shows that the choice outlived the
		// screen.
		profile = openProfile(_game);
		Assert.Equal(7, ((PlayerProfileInfo)CoreGameFixture.field(profile, "_playerProfile")).m_titleId);
		closeProfile(_game);
	}

	[Fact]
	public void character_icons_list_the_players_icons_and_the_chosen_one_is_kept()
	{
		_game.home();
		_game.send(9801, new Hashtable { { "aCharacterIcon", new ArrayList { new Hashtable { { "id", 3 }, { "getDate", 0 } } } } });
		object profile = openProfile(_game);
		_game.click("imageBtn");
		_game.click("icon1Mc");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("imageBtn") != null, 10));
		closeProfile(_game);
		profile = openProfile(_game);
		// The assertion expects the icon picked through icon1Mc to be 3, the one the control gave.
		Assert.Equal(3, ((PlayerProfileInfo)CoreGameFixture.field(profile, "_playerProfile")).m_charaIconId);
		closeProfile(_game);
	}

	[Fact]
	public void other_screen_opens_the_backup_and_contact_pages_from_its_buttons()
	{
		OtherMain other = _game.open<OtherMain>("etcBtn", null);
		_game.click("backupBtn");
		// この端末のバックアップ登録の頁。開いている間は他のボタンは待つ
		WindowWebViewScreen page = (WindowWebViewScreen)CoreGameFixture.field(CoreGameFixture.field(other, "_backup"), "_webViewWindow");
		Assert.Equal(ProfileSystem.getInstance().m_backupRegistUrl, page.m_url);
		// The backup URL ends with this device's key, which newDevice replaces in other facts.
		Assert.EndsWith(Preference.getInstance().m_uuid, page.m_url);
		_game.runUntil(() => false, 1);
		// After a second of frames contactBtn is still not found while the backup page is open.
		Assert.Null(CoreGameFixture.findButton("contactBtn"));
		_game.click("closeBtn");
		_game.click("contactBtn");
		page = (WindowWebViewScreen)CoreGameFixture.field(CoreGameFixture.field(other, "_contact"), "_webViewWindow");
		Assert.Equal(ProfileSystem.getInstance().m_contactUrl, page.m_url);
		_game.click("closeBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("backupBtn") != null && CoreGameFixture.findButton("homeBtn") != null, 10));
		_game.click("homeBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess, 10));
	}

	[Fact]
	public void grand_menu_panel_takes_no_tap_until_its_close_animation_ends()
	{
		_game.open<OtherMain>("etcBtn", null);
		// 開くボタンは押した時に働く。開ききると閉じるボタン (seatMc) が出る
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("seetInBtn") != null, 10));
		CoreGameFixture.findButton("seetInBtn").downButton(new AsPoint());
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("seatMc") != null, 10));
		_game.click("seetInBtn");
		// 閉じるアニメの間は入力を止めたまま
		_game.frame();
		// One frame after the close press the open button cannot be found, so no tap reaches it
		// during the animation.
		Assert.Null(CoreGameFixture.findButton("seetInBtn"));
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("seetInBtn") != null && CoreGameFixture.findButton("seatMc") == null, 10));
	}

	[Fact]
	public void account_registration_refuses_a_blank_confirmation_then_registers()
	{
		register(_game, "secret", true);
	}

	[Fact]
	public void held_items_open_the_sell_shop_which_closes_the_profile()
	{
		object profile = openProfile(_game);
		_game.click("itemBtn");
		// 一覧が出きってから売却へ
		Assert.True(_game.runUntil(() => CoreGameFixture.field(CoreGameFixture.field(profile, "_holdItem"), "_isoMc") is InStayOutClip list && list.m_bStay, 10));
		_game.click("itemSellBtn");
		_game.click("closeBtn");
		// The sell shop closes the profile itself, so _profile goes null without backBtn.
		Assert.True(_game.runUntil(() => _profile() == null, 10));
	}
}
