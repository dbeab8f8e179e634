using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using Xunit;

// The monster screens' jobs as the program reaches them from the home screen's grand menu: a
// monster's status window with its tabs (from the synthesis screen's monster list), the skill
// synthesis screen and the reference book. Requests go to the server stand-in (GameServerFixture);
// the monsters the user holds are given to it with its test control MONSTERS_SET.
[Collection("engine")]
public class MonstersJobTests
{
	private const int SKILL_SYNTHESIZE_SET = 9612;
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
		// Choice 2 opens the status window from the menu instead of selecting the monster.
		MonsterTestData.tap(list, 1, 2);
		// The list keeps the window it opened in its private _statusWindow field.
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

	//! 画面の UI (_ui の表から型で)
	private static T _ui<T>(SkillSynthesizeProcess process) where T : class
	{
		// Walks the private UI map and returns the first part of type T, or null if none matches;
		// if several match, the first in the map's order wins.
		foreach (object ui in ((IDictionary)CoreGameFixture.field(CoreGameFixture.field(process, "_ui"), "_uiMap")).Values) if (ui is T) return (T)ui;
		return null;
	}

	//! 会話の窓 (キャラクター付き) を読み進め、出た最初のボタン (はい、閉じる) を押す
	private bool _answer(object ui, string window)
	{
		// If the window has select buttons, the first is clicked and true is returned; otherwise
		// one tap moves the text on and false is returned, so inside runUntil it keeps tapping
		// until a button appears.
		List<ButtonBase> aBtn = CoreGameFixture.field(CoreGameFixture.field(ui, window), "_aSelectBtn") as List<ButtonBase>;
		if (aBtn != null && aBtn.Count > 0) { aBtn[0].clickButton(new AsPoint(0, 0)); return true; }
		_game.tap();
		return false;
	}

	[Fact]
	public void skill_synthesis_teaches_the_base_the_instructors_skill()
	{
		// 基礎 1、枠 1 にファイアを覚えた師匠 2; サーバーにはファイアの継承率 100
		MonsterTestData.hold(_game, 2, MonsterTestData.SKILL_FIRE);
		// スキルの表は起動時にゲームのデータから読む: 戦闘の規則の試験 (BattleWorld) が一時のフォルダの表を読み込んでいれば、起動時と同じく読み直す
		if (SkillManager.getInstance().getSkillParam(MonsterTestData.SKILL_FIRE) == null) {
			ResourceManager.getInstance().forceUnload(SkillManager.SKILL_XML_PATH);
			ResourceManager.getInstance().forceUnload(SkillManager.TRAIT_XML_PATH);
			SkillManager.getInstance().initialize();
		}
		Assert.True(_game.runUntil(() => SkillManager.getInstance().getSkillParam(MonsterTestData.SKILL_FIRE) != null, 10), "no skill table");
		// Fire gets a synthesizeValue of 100, and no support entries are sent.
		_game.send(SKILL_SYNTHESIZE_SET, new Hashtable {
			{ "aSkillSynthesizeParam", new ArrayList { new Hashtable { { "skillId", MonsterTestData.SKILL_FIRE }, { "synthesizeValue", 100 } } } },
			{ "aSupportParam", new ArrayList() } });
		SkillSynthesizeProcess process = _game.open<SkillSynthesizeProcess>("reinforceBtn", "subMenuBtn3");
		// 基礎を選び、その枠 1 を選び、師匠を選び、助っ人なしで決める
		_game.click("setABtn");
		SkillSynthesizeUISelectBasicMonster selectBase = _ui<SkillSynthesizeUISelectBasicMonster>(process);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(selectBase, "_window") != null, 10), "no monster list");
		// A condition that is never true just lets the game run to the limit of 1, giving the list
		// time to settle before the tap.
		_game.runUntil(() => false, 1);
		MonsterTestData.tap(CoreGameFixture.field(selectBase, "_window"), 1, 3);
		_game.click("decisionBtn");
		_game.click("skill1Btn");
		object lists = CoreGameFixture.field(_ui<SkillSynthesizeUISelectInstructor>(process), "_listManager");
		// Exactly one instructor shows: monster 2, the only held monster besides the base.
		Assert.True(_game.runUntil(() => ((MonsterSelectListBase)CoreGameFixture.field(lists, "_instructorList")).m_aDispMons.Count == 1, 10), "no instructor");
		MonsterTestData.tap(CoreGameFixture.field(lists, "_instructorList"), 2, 3);
		_game.click("decisionBtn");
		_game.click("decisionBtn");
		// 始める: 確かめる会話を読み進め、はい
		_game.click("fixBtn");
		// Reads through the confirm conversation until it offers buttons, then presses the first
		// one, which is yes.
		Assert.True(_game.runUntil(() => _answer(_ui<SkillSynthesizeUIConfirm>(process), "_charaWnd"), 10), "no yes/no");
		// サーバーが師匠を引き取り、基礎は枠 1 にファイアを覚える
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.getMonsterProfile(2) == null, 10), "not synthesized");
		Assert.Equal(MonsterTestData.SKILL_FIRE, ProfileSystem.m_profileUser.getMonsterProfile(1).getMonsSkillBySlot(1, false).m_skillId);
		// 演出を飛ばし、結果の会話を読み終えると基礎選びに戻る
		_game.click("cancelBtn");
		// Each pass answers the result conversation once; the loop ends when the base selection
		// button is back, within a limit of 20.
		Assert.True(_game.runUntil(() => { _answer(_ui<SkillSynthesizeUIResult>(process), "_mesWnd"); return CoreGameFixture.findButton("setABtn") != null; }, 20), "synthesis did not end");
		MonsterTestData.backHome(_game);
	}

	private static List<int> _shown(ReferenceBookCatalog catalog)
	{
		List<int> aId = new List<int>();
		// Collects the ids in the catalogue's current order, which reflects whatever sort and
		// filter are set.
		for (int i = 0; i < catalog.calcSize(); i++) aId.Add(catalog.selectByIndex(i).m_id);
		return aId;
	}

	[Fact]
	public void reference_book_lists_the_species_the_user_holds_and_filters_by_tribe_and_by_all()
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
		// 絞り込みの 3 番目 (種族 1) を選ぶと、その種族だけ
		_game.click("sortBtn");
		_game.click("Btn3");
		// The filter id moving off FILTER_ID_ALL shows that the choice took effect.
		Assert.True(_game.runUntil(() => catalog.m_filterId != ReferenceBookCatalog.FILTER_ID_ALL, 10), "not filtered");
		Assert.Contains(MonsterTestData.DRACKY, _shown(catalog));
		Assert.DoesNotContain(MonsterTestData.SLIME, _shown(catalog));
		// 1 番目の「すべて」で図鑑の全部に戻る
		_game.click("sortBtn");
		_game.click("Btn1");
		// SLIME showing again shows that the all filter has been applied.
		Assert.True(_game.runUntil(() => _shown(catalog).Contains(MonsterTestData.SLIME), 10), "all not shown");
		Assert.Contains(MonsterTestData.DRACKY, _shown(catalog));
		MonsterTestData.backHome(_game);
	}
}
