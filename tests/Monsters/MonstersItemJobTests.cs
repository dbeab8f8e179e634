using System.Collections;
using System.Reflection;
using Xunit;

// Selling an item, as the player reaches it: the sell shop from the player profile's held items.
// The items and gold are given to the server stand-in with its test control ITEMS_SET (the login
// reply's item form), each item's sell price with ITEM_PARAMS_SET; the items themselves are in the
// game's item data.
[Collection("engine")]
public class MonstersItemJobTests
{
	private const int ITEMS_SET = 9620;
	private const int ITEM_PARAMS_SET = 9614;
	private readonly CoreGameFixture _game;

	public MonstersItemJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	//! アイテム (消費アイテム id を num 個) とゴールドと値段を持たせてログインし直す
	private void _give(int id, int num, int gold, Hashtable param)
	{
		_game.home();
		_game.send(ITEMS_SET, new Hashtable { { "aItemList", new ArrayList { new Hashtable { { "category", ProfileItem.CATEGORY_CONSUMED }, { "id", id }, { "num", num } } } }, { "gold", gold } });
		param["category"] = ProfileItem.CATEGORY_CONSUMED;
		param["id"] = id;
		_game.send(ITEM_PARAMS_SET, new Hashtable { { "aItemParam", new ArrayList { param } } });
		_game.relogin();
	}

	private static void _invoke(object o, string method, object arg)
	{
		o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { arg });
	}

	[Fact]
	public void an_item_sold_from_the_held_items_goes_for_its_price()
	{
		_give(MonsterTestData.ITEM_HERB, 3, 100, new Hashtable { { "sell", 10 } });
		object profile = MenusScreenTests.openProfile(_game);
		_game.click("itemBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(CoreGameFixture.field(profile, "_holdItem"), "_isoMc") is InStayOutClip list && list.m_bStay, 10));
		_game.click("itemSellBtn");
		object shop = null;
		Assert.True(_game.runUntil(() => (shop = CoreGameFixture.field(CoreGameFixture.field(profile, "_holdItem"), "_sellMain")) != null, 10), "no sell shop");
		// 薬草の行に触れ、「売りますか」に はい
		_invoke(shop, "_cbTouchItem", ((IList)CoreGameFixture.field(CoreGameFixture.field(shop, "_list"), "_aItem"))[0]);
		_game.click("btn1");
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_gold == 110, 10), "not sold: gold " + ProfileSystem.m_profileUser.m_gold);
		Assert.Equal(2, ProfileSystem.m_profileUser.getItemNum(ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_HERB));
		_game.click("closeBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(PlayerProfileManager.getInstance(), "_profile") == null, 10));
	}
}
