using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using Xunit;

// The monster screens' jobs from the home screen's grand menu: monster synthesis by hand and by
// auto-select, and an expedition (send, come back, scout).
// Requests go to the server stand-in (GameServerFixture); the monsters the user holds are given
// to it with its test control MONSTERS_SET.
[Collection("engine")]
public class MonstersSynthesisJobTests
{
	private readonly CoreGameFixture _game;

	public MonstersSynthesisJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	//! 画面の会話窓 (はい/いいえ、閉じる) の最初のボタンを押す
	private static bool _answer(object process)
	{
		List<ButtonBase> aBtn = CoreGameFixture.field(CoreGameFixture.field(process, "_charWnd"), "_aSelectBtn") as List<ButtonBase>;
		// Returns false while the dialog or its buttons do not exist yet, so runUntil keeps
		// polling until the question is shown.
		if (aBtn == null || aBtn.Count == 0) return false;
		aBtn[0].clickButton(new AsPoint(0, 0));
		return true;
	}

	[Fact]
	public void monster_synthesis_feeds_a_chosen_material_to_a_chosen_base()
	{
		// Three monsters are held: 1 becomes the base, 2 the material, and 3 is left out to show
		// that synthesis touches only the chosen pair.
		MonsterTestData.hold(_game, 3);
		MonsterSynthesizeProcess process = _game.open<MonsterSynthesizeProcess>("reinforceBtn", "subMenuBtn1");
		MonsterTestData.choose(_game, process, "setABtn", 1);
		MonsterTestData.choose(_game, process, "setBBtn", 2);
		_game.click("fixBtn");
		// 「この組み合わせで合成しますか」に はい
		Assert.True(_game.runUntil(() => _answer(process), 10), "no yes/no");
		// サーバーが素材を引き取り、基礎は残る
		Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.getMonsterProfile(2) == null, 10));
		Assert.NotNull(ProfileSystem.m_profileUser.getMonsterProfile(1));
		Assert.NotNull(ProfileSystem.m_profileUser.getMonsterProfile(3));
		// 演出を飛ばし、結果の会話を閉じると基礎選びに戻る
		_game.click("cancelBtn");
		// Each poll answers whatever dialog is showing until the base button is back, so a result
		// shown in several steps is still closed, within a longer limit of 20.
		Assert.True(_game.runUntil(() => { _answer(process); return CoreGameFixture.findButton("setABtn") != null; }, 20), "synthesis did not end");
		MonsterTestData.backHome(_game);
	}

	[Fact]
	public void base_list_left_with_back_sets_no_base()
	{
		MonsterTestData.hold(_game, 1);
		MonsterSynthesizeProcess process = _game.open<MonsterSynthesizeProcess>("reinforceBtn", "subMenuBtn1");
		// 基礎の一覧でモンスターを選び、画面に触れてから、決めずに戻る
		_game.click("setABtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("decisionBtn") != null, 10), "monster list not open");
		MonsterSynthesizeSelectWindow list = CoreGameFixture.field(process, "_selectList") as MonsterSynthesizeSelectWindow;
		Assert.True(list.m_bStay, "list not reported fully open");
		MonsterTestData.tap(list, 1, 3);
		_game.tap();
		_game.click("backBtn");
		// Leaving with backBtn discards the tapped choice, so no base monster is recorded.
		Assert.Null(list.m_baseMonster);
		MonsterTestData.backHome(_game);
	}

	[Fact]
	public void auto_select_picks_materials_for_the_base()
	{
		MonsterTestData.hold(_game, 3);
		MonsterSynthesizeProcess process = _game.open<MonsterSynthesizeProcess>("reinforceBtn", "subMenuBtn1");
		MonsterTestData.choose(_game, process, "setABtn", 1);
		// おまかせ: 素材にするランク (D) を選んで決める
		_game.click("autoSelectBtn");
		_game.click("select1Btn");
		_game.click("rankSelectDBtn");
		_game.click("decideBtn");
		_game.click("decideBtn");
		Assert.True(_game.runUntil(() => process.isMonsterSelected(), 10), "no materials chosen");
		MonsterTestData.backHome(_game);
	}

	//! 派遣の画面が読み込む馬車のモンスターと、一つの派遣先 (一回 gold ゴールド、スライムだけが出る) で派遣の画面を開く
	private ExpeditionProcess _expedition(int gold)
	{
		MonsterTestData.hold(_game, 1);
		MonsterTestData.addSpecies(445, "Carriage", ConstDefine.MONS_RANK_D, 0);
		// Gold price is the only field the tests vary: 0 gives an affordable scout, and 999999
		// gives the refused one.
		Hashtable offer = new Hashtable { { "id", 1 }, { "type", 0 }, { "payment", 1 }, { "gold", gold }, { "name", "offer" }, { "titleImage", "title" }, { "bgImage", "bg" },
			{ "aRank", new ArrayList() }, { "aMonster", new ArrayList { new Hashtable { { "rank", ConstDefine.MONS_RANK_D }, { "speciesId", 9401 } } } } };
		_game.send(9611, new Hashtable { { "aExpeditionInfo", new ArrayList { offer } } });
		return _game.open<ExpeditionProcess>("gachaScoutBtn", null);
	}

	/// <summary>
	/// Runs once with the single-scout button and once with the ten-scout button; num is the number
	/// of monsters expected back.
	/// </summary>
	[Theory]
	[InlineData("scout01Btn", 1)]
	[InlineData("scout02Btn", 10)]
	public void expedition_sends_the_carriage_and_comes_back_with_scouted_monsters(string scoutBtn, int num)
	{
		ExpeditionProcess process = _expedition(0);
		// 一回 (十回) スカウトを選び、出発の窓を閉じ、馬車のひもを左へ引いて放す
		_game.click(scoutBtn);
		_game.click("btn1");
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(CoreGameFixture.field(process, "_expeditionSendControl"), "_phase") == 4, 10), "no pull");
		// The drag is fed as separate input steps with a frame between them, so the control sees
		// the press at x 600, the move to x 200 and the release in order, a 400-pixel pull to the
		// left.
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(600, 300, 0);
		_game.frame();
		UnityEngine.Input.setMouseButton(0, true);
		_game.frame();
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(200, 300, 0);
		_game.frame();
		UnityEngine.Input.setMouseButton(0, false);
		// 連れてきたモンスター (サーバーの新しい番号 2 から) を持ち、結果をタップで閉じるとスカウトのボタンに戻る
		Assert.True(_game.runUntil(() => CoreGameFixture.field(process, "_expeditionResult") != null, 20), "no scout result");
		// With one monster held, scouted monsters are numbered from 2, so 1 + num is the last one:
		// id 2 for one scout and id 11 for ten.
		Assert.Equal(9401, ProfileSystem.m_profileUser.getMonsterProfile(1 + num).m_speciesId);
		Assert.True(_game.runUntil(() => { _game.tap(); return CoreGameFixture.findButton(scoutBtn) != null; }, 20), "did not come back");
		MonsterTestData.backHome(_game);
	}

	[Fact]
	public void expedition_refuses_an_offer_the_player_cannot_pay_and_offers_the_scouts_again()
	{
		ExpeditionProcess process = _expedition(999999);
		// 出発を選ぶとゴールドが足りない知らせ (1468)、閉じると派遣先の一覧に戻り、また選べる
		_game.click("scout01Btn");
		_game.click("btn1");
		// The refusal window must appear and then close before the probability button is pressed,
		// which shows the offer list works again.
		Assert.True(_game.runUntil(() => CoreGameFixture.field(process, "_infoWindowMoneyNotEnough") != null, 10), "no refusal");
		_game.click("btn1");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(process, "_infoWindowMoneyNotEnough") == null, 10));
		_game.click("probabilityBtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.field(process, "_monsterInfoList") != null, 10), "no rates");
		MonsterTestData.backHome(_game);
	}

	[Fact]
	public void an_expedition_image_is_flipped_while_the_flag_is_set()
	{
		// 読み込みの前に反転を二度立てても裏返しのまま、下ろすと元の向きに戻る
		Sprite parent = new Sprite();
		ExpeditionScoutPngImage image = new ExpeditionScoutPngImage("title");
		image.setParent(parent);
		// Setting the flag twice before the image loads checks that the second set does not flip
		// the image back.
		image.m_bFlipX = true;
		image.m_bFlipX = true;
		Assert.True(_game.runUntil(() => image.m_bLoaded, 10), "not loaded");
		// The flip is read from the sign of the loaded child's scaleX: negative while flipped,
		// positive once the flag is cleared.
		Assert.True(parent.getChildAt(0).scaleX < 0);
		image.m_bFlipX = false;
		Assert.True(parent.getChildAt(0).scaleX > 0);
		image.release();
	}
}
