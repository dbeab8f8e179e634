using System;
using System.Collections;
using Xunit;

// The menus' jobs from the home screen as the player reaches them: the status bar's player image
// opens the profile (PlayerProfileControl), whose buttons open the titles, the account
// registration, the held items and the sell shop.
[Collection("engine")]
public class MenusScreenTests
{
	private readonly CoreGameFixture _game;

	public MenusScreenTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	internal static void type(CoreGameFixture game, string button, string text)
	{
		game.click(button);
		SystemKeyboard.getInstance().input(text);
		Assert.True(game.runUntil(() => !SystemKeyboard.getInstance().m_bOpened, 10));
	}

	private static object _profile()
	{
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
		game.title(true);
		object profile = openProfile(game);
		string mail = "menus" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		game.click("accountButton");
		type(game, "inputMailAddressMc", mail);
		type(game, "inputPasswordMc", password);
		if (bBlankFirst)
		{
			game.click("registrationButton");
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
	public void titles_list_the_players_titles_and_closing_it_sets_the_shown_one()
	{
		object profile = openProfile(_game);
		_game.click("syougouBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(profile, "_pTitleSelect") != null && CoreGameFixture.findButton("changeBtn") != null, 10));
		// 称号はまだ無い
		Assert.Empty((IList)CoreGameFixture.field(profile, "_aTitleList"));
		_game.click("closeBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("syougouBtn") != null, 10));
		Assert.Equal(-1, (int)CoreGameFixture.field(profile, "_setTitleId"));
		closeProfile(_game);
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
		Assert.True(_game.runUntil(() => _profile() == null, 10));
	}
}
