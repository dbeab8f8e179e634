using UnityEngine;
using Xunit;

// The gem shop from the grand menu's shop button (ProcessMain opens it over the screen as a gem
// purchase request, which runs ShopProcess): a player with no registered age is asked for it
// (ShopAgeInputWindow, confirmed in ShopAgeConfirmWindow) before the gem list, and only once.
[Collection("engine")]
public class MenusShopTests
{
	private readonly CoreGameFixture _game;

	public MenusShopTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	private ShopProcess _openShop()
	{
		_game.home();
		_game.click("shopBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance(), "_gemRequest"), "_shopProcess") != null, 10));
		return (ShopProcess)CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance(), "_gemRequest"), "_shopProcess");
	}

	private void _closeShop(ShopProcess shop)
	{
		Assert.True(_game.runUntil(() => CoreGameFixture.field(shop, "_gemList") is ShopGemList list && list.isOpened, 10));
		Input.pressKey(KeyCode.Escape);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(ProcessMain.getInstance(), "_gemRequest") == null, 10));
	}

	[Fact]
	public void gem_shop_asks_a_new_players_age_once_before_the_gem_list()
	{
		_game.title(true);
		ShopProcess shop = _openShop();
		// 生年月 (初期値 1990 年 1 月) を決定し、確認の「はい」
		_game.click("decisionBtn");
		_game.click("btn1");
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_age > 0, 10));
		_closeShop(shop);
		// 二度目は年齢を聞かずに一覧
		shop = _openShop();
		_closeShop(shop);
		Assert.Null(CoreGameFixture.field(shop, "_ageWindow"));
	}
}
