using System.Collections;
using Xunit;

// The equipment jobs: the equipment synthesis screen from the home screen's grand
// menu (reinforce, fourth sub-menu button; the game holds only its title bar and an augment
// chooser that nothing opens), and equipping a monster from its status window, which the home
// screen opens on a long press of a monster of the carriage, where its skill permits and strategy
// are also set. The monsters and the equipment held are given to the server stand-in with its test
// controls MONSTERS_SET and EQUIPS_SET; the sword and the skills are in the game's data.
[Collection("engine")]
public class MonstersEquipJobTests
{
	/// <summary>
	/// The same control id MonsterTestData uses; here it overwrites the monster that hold has just
	/// sent.
	/// </summary>
	private const int MONSTERS_SET = 9610;
	private const int EQUIPS_SET = 9613;
	private readonly CoreGameFixture _game;

	public MonstersEquipJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	[Fact]
	public void equipment_screen_sets_up_its_title_bar_and_returns_home()
	{
		EquipSynthesizeMain process = _game.open<EquipSynthesizeMain>("reinforceBtn", "subMenuBtn4");
		EquipsynthesisTopBar bar = null;
		// The lambda stores the field into bar as it tests it, so m_bStay is checked on the title
		// bar in the same step.
		Assert.True(_game.runUntil(() => (bar = CoreGameFixture.field(process, "_topBar") as EquipsynthesisTopBar) != null && bar.m_bStay, 10), "title bar not set up");
		MonsterTestData.backHome(_game);
	}

	//! ホームを歩く一匹目 (馬車のスライム) を長押しするとステータス
	private MonsterStatusWindow _longPress(HomeMenuProcess home)
	{
		// After hold(_game, 1) the held slime is the only walking icon, so index 0 is it.
		HomeMonsterIcon slime = (HomeMonsterIcon)((IList)CoreGameFixture.field(CoreGameFixture.field(home, "_homeMenuMain"), "_aMonster"))[0];
		pumpkin.geom.Rectangle rect = slime.m_collisionGlobalRect;
		// Points at the rect's top-left corner with y counted from the screen's bottom: with a
		// screen height of 640 and a rect.top of 100, the pointer y is 540.
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(rect.left, UnityEngine.Screen.height - rect.top, 0);
		// One frame runs with the pointer moved before the button goes down; the button then stays
		// held until the home screen sets _status, which makes the press a long one.
		_game.frame();
		UnityEngine.Input.setMouseButton(0, true);
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, "_status") != null, 10), "no status window");
		UnityEngine.Input.setMouseButton(0, false);
		return (MonsterStatusWindow)CoreGameFixture.field(home, "_status");
	}

	[Fact]
	public void skill_permits_and_strategy_set_in_the_status_window_are_kept_over_a_new_login()
	{
		// 馬車のスライムは枠 1 にファイア、枠 2 にアイス、どちらもパレードで使ってよい
		MonsterTestData.hold(_game, 1);
		// Replaces monster 1 with stateBit 64|2 = 66, Fire in slot 1, Ice in slot 2, and both
		// permits true; the relogin below loads it into the home screen.
		_game.send(MONSTERS_SET, new Hashtable { { "aMonster", new ArrayList { new Hashtable {
			{ "id", 1 }, { "speciesId", MonsterTestData.SLIME }, { "nick", "Slime" }, { "level", 1 }, { "levelMax", 99 }, { "rank", ConstDefine.MONS_RANK_D },
			{ "stateBit", MonsterTestData.STATE_CARRIAGE_PARTY | MonsterTestData.STATE_PARADE }, { "nowHp", 10 }, { "HP", 10 }, { "aTrait", new ArrayList() },
			{ "aSkill", new ArrayList { new Hashtable { { "id", MonsterTestData.SKILL_FIRE }, { "slot", 1 } }, new Hashtable { { "id", MonsterTestData.SKILL_ICE }, { "slot", 2 } } } },
			{ "aPermitSkill", new ArrayList { true, true } },
			{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } } } } });
		_game.relogin();
		HomeMenuProcess home = (HomeMenuProcess)ProcessMain.getInstance().m_currentProcess;
		MonsterStatusWindow status = _longPress(home);
		// スキルのタブに使う・使わないのボタン: ファイアを使わないにし、作戦を三番目 (id 2) に
		_game.click("tab2Btn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("skillOnOff2Btn") != null, 10), "no skill on/off buttons");
		// Flips the permit of slot 1, so the expected list becomes false, true.
		_game.click("skillOnOff1Btn");
		_game.click("strategyBtn");
		_game.click("Btn3");
		ProfileMonster slime = ProfileSystem.m_profileUser.getMonsterProfile(1);
		// Btn3 is the third strategy, id 2; waiting on m_strategy shows that the choice has
		// reached the local profile.
		Assert.True(_game.runUntil(() => slime.m_strategy == 2, 10), "strategy not chosen");
		Assert.Equal(new ArrayList { false, true }, slime.m_aPermitSkill);
		// 閉じるとステータスの更新、タイトルからログインし直しても端末とサーバーの両方に残る
		Assert.True(_game.runUntil(() => ((ButtonBase)CoreGameFixture.field(status, "_closeBtn")).isEnable(), 10));
		((ButtonBase)CoreGameFixture.field(status, "_closeBtn")).clickButton(new AsPoint(0, 0));
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, "_status") == null, 10), "status window not closed");
		// The flag has to be clear once the window is gone.
		Assert.False(slime.m_bUpdateStatus);
		_game.relogin();
		// Read again after the login instead of reusing slime, so the checks see what the login
		// brought back.
		slime = ProfileSystem.m_profileUser.getMonsterProfile(1);
		Assert.Equal(2, slime.m_strategy);
		Assert.Equal(new ArrayList { false, true }, slime.m_aPermitSkill);
	}

	[Fact]
	public void a_monster_is_equipped_from_its_status_window_on_the_home_screen()
	{
		// 馬車のスライムと剣一本を持ってログインし直すと、ホームをスライムが歩く
		MonsterTestData.hold(_game, 1);
		// A single sword with unique id 7 and no augments; the test later expects 7 as the
		// monster's equip id.
		_game.send(EQUIPS_SET, new Hashtable { { "aEquipItem", new ArrayList {
			new Hashtable { { "uniqueId", 7 }, { "equipInfoId", MonsterTestData.ITEM_SWORD }, { "aAugments", new ArrayList() }, { "getDate", 0 } } } } });
		_game.relogin();
		HomeMenuProcess home = (HomeMenuProcess)ProcessMain.getInstance().m_currentProcess;
		MonsterStatusWindow status = _longPress(home);
		// スキルのタブを見てから装備ボタンで装備の一覧、剣を選ぶとサーバーが装備させ、ステータスに剣が出る
		_game.click("tab2Btn");
		_game.click("equipBtn");
		EquipStatusWindow equip = null;
		Assert.True(_game.runUntil(() => (equip = CoreGameFixture.field(status, "_equipStatus") as EquipStatusWindow) != null && equip.m_bOpened, 10), "no equipment list");
		object row = ((IList)CoreGameFixture.field(CoreGameFixture.field(equip, "_scroll"), "_aItem"))[0];
		// _cbSelect is the equipment list's private row callback, called here with the first row,
		// which is the only equipment held.
		equip.GetType().GetMethod("_cbSelect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(equip, new object[] { row });
		Assert.True(_game.runUntil(() => CoreGameFixture.field(status, "_equipStatus") == null, 10), "equipment list not closed");
		Assert.Equal(7, ProfileSystem.m_profileUser.getMonsterProfile(1).m_equipUniqueId);
		// The equipment text is found by its child path in the window clip and has to show the
		// sword's name from the item table.
		pumpkin.display.DisplayObjectContainer equipText = ((pumpkin.display.MovieClip)CoreGameFixture.field(status, "_wndMc")).getChildByTree("baseMc.personalStatusSetMc.equipTextMc");
		Assert.Equal("Sword", CoreGameFixture.field(equipText.getChildByName("textDtorgText"), "text"));
		// サーバーも覚えている
		((ButtonBase)CoreGameFixture.field(status, "_closeBtn")).clickButton(new AsPoint(0, 0));
		Assert.True(_game.runUntil(() => CoreGameFixture.field(home, "_status") == null, 10), "status window not closed");
		_game.relogin();
		// After a new login, both the monster's equip id and the item's equipped flag come from
		// the server.
		Assert.Equal(7, ProfileSystem.m_profileUser.getMonsterProfile(1).m_equipUniqueId);
		Assert.True(ProfileSystem.m_profileUser.getEquipped(7));
	}
}
