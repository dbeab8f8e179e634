using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using Xunit;

// The monsters part's jobs as the program reaches them from the home screen's grand menu: a
// monster's status window with its tabs (from the synthesis screen's monster list), the skill
// synthesis screen and the reference book. Requests go to the server stand-in (GameServerFixture);
// the monsters the user holds are given to it with its test control MONSTERS_SET.
[Collection("engine")]
public class MonstersJobTests
{
	private readonly CoreGameFixture _game;

	public MonstersJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	[Fact]
	public void status_window_opens_from_the_list_with_its_tabs_and_closes()
	{
		MonsterTestData.hold(_game, 1);
		MonsterSynthesizeProcess process = _game.open<MonsterSynthesizeProcess>("reinforceBtn", "subMenuBtn1");
		_game.click("setABtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("decisionBtn") != null, 10));
		object list = CoreGameFixture.field(process, "_selectList");
		MonsterTestData.tap(list, 1, 2);
		MonsterStatusWindow window = CoreGameFixture.field(list, "_statusWindow") as MonsterStatusWindow;
		Assert.NotNull(window);
		_game.click("tab2Btn");
		_game.click("tab3Btn");
		_game.click("tab1Btn");
		// 窓の閉じるボタン (画面の戻るボタンと同じ名前)
		Assert.True(_game.runUntil(() => ((ButtonBase)CoreGameFixture.field(window, "_closeBtn")).isEnable(), 10));
		((ButtonBase)CoreGameFixture.field(window, "_closeBtn")).clickButton(new AsPoint(0, 0));
		Assert.True(_game.runUntil(() => window.m_bClosed, 10), "status window not closed");
		MonsterTestData.backHome(_game);
	}

	[Fact]
	public void skill_synthesis_screen_is_reached_from_the_menu()
	{
		_game.open<SkillSynthesizeProcess>("reinforceBtn", "subMenuBtn3");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("setABtn") != null, 10), "skill synthesis not set up");
		MonsterTestData.backHome(_game);
	}

	private static List<int> _shown(ReferenceBookCatalog catalog)
	{
		List<int> aId = new List<int>();
		for (int i = 0; i < catalog.calcSize(); i++) aId.Add(catalog.selectByIndex(i).m_id);
		return aId;
	}

	[Fact]
	public void reference_book_lists_the_species_the_user_holds_and_filters_by_tribe()
	{
		// 種族はゲームのデータ (スライムは種族 0、ドラキーは種族 1 で持っていない)
		MonsterTestData.hold(_game, 1);
		ReferenceBookProcess process = _game.open<ReferenceBookProcess>("monstersBtn", "subMenuBtn3");
		Assert.True(_game.runUntil(() => CoreGameFixture.findChild<ListView2>(process) != null), "no list");
		ReferenceBookCatalog catalog = CoreGameFixture.field(CoreGameFixture.findChild<ListView2>(process), "_catalog") as ReferenceBookCatalog;
		// 持っている種族は見つけたもの、持っていない種族は「？」
		Func<int, ReferenceBookInfoBase> info = id => {
			for (int i = 0; i < catalog.calcSize(); i++) if (catalog.selectByIndex(i).m_id == id) return catalog.selectByIndex(i);
			return null;
		};
		Assert.False(info(MonsterTestData.SLIME).m_bIsHatena);
		Assert.True(info(MonsterTestData.DRACKY).m_bIsHatena);
		// 絞り込みで 2 番目の種族 (種族 1) を選ぶと、その種族だけ
		_game.click("sortBtn");
		_game.click("Btn2");
		Assert.True(_game.runUntil(() => catalog.m_filterId != ReferenceBookCatalog.FILTER_ID_ALL, 10), "not filtered");
		Assert.Contains(MonsterTestData.DRACKY, _shown(catalog));
		Assert.DoesNotContain(MonsterTestData.SLIME, _shown(catalog));
		// 1 番目 (種族 0) ならスライムだけ
		_game.click("sortBtn");
		_game.click("Btn1");
		Assert.True(_game.runUntil(() => _shown(catalog).Contains(MonsterTestData.SLIME), 10), "tribe 0 not shown");
		Assert.DoesNotContain(MonsterTestData.DRACKY, _shown(catalog));
		MonsterTestData.backHome(_game);
	}
}
