using System.Collections;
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
		_game.newDevice();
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

	[Fact]
	public void a_gem_pack_bought_in_the_gem_shop_ends_unpaid_and_gives_no_gems()
	{
		_game.newDevice();
		_game.home();
		_game.send(9805, new Hashtable { { "aDepositInfo", new ArrayList {
			new Hashtable { { "itemId", "gem.100" }, { "yen", 120 }, { "coin", 100 }, { "deviceType", 2 } } } } });
		int gem = ProfileSystem.m_profileUser.m_gem;
		ShopProcess shop = _openShop();
		_game.click("decisionBtn");
		_game.click("btn1");
		// 一覧の行の買うボタン (行のボタンは一覧が当たりを見て押す)、確認の「はい」: 課金の代わりは支払われずに終わり、一覧に戻る
		ShopGemList list = null;
		Assert.True(_game.runUntil(() => (list = CoreGameFixture.field(shop, "_gemList") as ShopGemList) != null && list.isOpened, 10));
		IList aItem = (IList)CoreGameFixture.field(list, "_aItem");
		Assert.Equal("gem.100", ((ShopGemListItem)aItem[0]).m_productId);
		((ButtonBase)CoreGameFixture.field(aItem[0], "m_buyBtn")).clickButton(new AsPoint(0, 0));
		_game.click("btn1");
		bool bPurchase = false;
		Assert.True(_game.runUntil(() => (bPurchase |= (int)CoreGameFixture.field(list, "_phase") == 9) && list.isOpened, 10));
		Assert.Equal(gem, ProfileSystem.m_profileUser.m_gem);
		_closeShop(shop);
	}
}
