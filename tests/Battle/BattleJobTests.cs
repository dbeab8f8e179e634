using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

// The battles as the game reaches them: home, the grand menu's town button and its story entry,
// a road of the area map, the briefing's start or skip; its event entry and the list's rows; a map
// script that starts a boss. The server stand-in has no master data, so a test
// gives it the area (map protocol 9600) and the party and enemies of the quest (battle protocol
// 9900), and the game the species of both (its table) with the labels of their motions (the art
// is blank: an attack hits on the clip's "_attack" label).
[Collection("engine")]
public class BattleJobTests
{
	private const int SPECIES = 9002;
	private const int STATE_CARRIAGE_PARTY = 1 << 6;
	private const int STATE_BOSS = 1 << 11;
	private const int PHASE_MAP_EXEC = 9;
	private const int PHASE_HOME_EVENT_LIST = 32;
	// 味方の通常攻撃 4 撃分: 倒れるまでに敵も攻撃する
	private const int ENEMY_HP = 150;
	private readonly CoreGameFixture _game;

	public BattleJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	private static Hashtable _monster(int id, int stateBit, int atk, int hp)
	{
		return new Hashtable {
			{ "id", id }, { "speciesId", SPECIES }, { "nick", "m" + id }, { "level", 10 }, { "levelMax", 99 }, { "rank", 1 },
			{ "stateBit", stateBit }, { "nowHp", hp }, { "HP", hp }, { "Atk", atk }, { "Def", 10 }, { "moveSpeed", 100 }, { "dispScale", 1 },
			{ "aSkill", new ArrayList() }, { "aTrait", new ArrayList() }, { "aParameterDetail", new ArrayList { new Hashtable { { "level", 10 }, { "HP", hp } } } },
		};
	}

	//! 種族 (近寄って攻撃する) と、その絵の代わりのモーションのラベル
	private static void _species()
	{
		FieldInfo field = typeof(ProfileMonsterSpeciesManager).GetField("_oSpeciesData", BindingFlags.NonPublic | BindingFlags.Instance);
		ProfileMonsterSpecies species = new ProfileMonsterSpecies();
		species.setXml(XMLNode.parse(string.Format("<Monster id=\"{0}\" name=\"test\" rank=\"1\" swf=\"m{0}.swf\" resists=\"{1}\" scale=\"1\" aiType=\"\" searchDistance=\"2000\" attackDist=\"60\" delay=\"20\" bRemoteHitFollow=\"false\" bCloseRemote=\"false\"/>",
			SPECIES, string.Join(",", new string[SkillResistInfo.RESIST_NUM]).Replace(",", "0,") + "0")));
		((Hashtable)field.GetValue(ProfileMonsterSpeciesManager.getInstance()))[SPECIES] = species;
		string dir = Path.Combine(ResourceManager.m_clipLabelRoot, "Monster", "m" + SPECIES);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "m" + SPECIES + ".labels"), "attack\n_attack\nwait\n");
	}

	private void _send(int pid, Hashtable param)
	{
		NetResult got = null;
		NetManager.getInstance().sendProtocol(pid, param, res => got = res, null);
		Assert.True(_game.runUntil(() => got != null, 10) && got.errorCode == 0, "protocol " + pid);
	}

	//! 馬車のモンスター 1 匹と、戦う敵 1 匹 (イベント一覧のイベントも) をサーバに持たせる
	private void _give(bool bBoss, ArrayList rules = null, ArrayList events = null)
	{
		_game.home();
		new BattleWorld();
		ProfileSystem.m_profileUser.m_carriage.m_proof.m_hp = 300;
		_species();
		Hashtable party = _monster(1, STATE_CARRIAGE_PARTY, 100, 500);
		Hashtable group = new Hashtable { { "y_min", 0 }, { "y_max", 100 }, { "aCallMons", new ArrayList() }, { "aSplitMons", new ArrayList() },
			{ "unit", new Hashtable { { "monster", new ArrayList { _monster(900, bBoss ? STATE_BOSS : 0, 30, ENEMY_HP) } } } } };
		_send(9900, new Hashtable { { "aArea", new ArrayList { new Hashtable { { "encountPos", 100 }, { "group", new ArrayList { group } } } } }, { "aMonsterList", new ArrayList { party } },
			{ "aParadeRule", rules }, { "aEventList", events } });
		ProfileSystem.m_profileUser.addMonster(party);
		ProfileSystem.m_profileUser.m_monsterMax = 1;
	}

	//! 今いる拠点から次の拠点への道 (bossInfo があればボスのいる道) を行く旅
	private BattleJourney _journey(Hashtable bossInfo, ArrayList rules = null)
	{
		_give(bossInfo != null, rules);
		Hashtable road = new Hashtable { { "id", 1 }, { "name", "road1" } };
		if (bossInfo != null) road["bossInfo"] = bossInfo;
		int from = ProfileSystem.m_profileUser.m_baseId;
		_send(9600, new Hashtable { { "aArea", new ArrayList { new Hashtable { { "id", ProfileSystem.m_profileUser.m_areaId }, { "name", "area" }, { "filename", "w01_area.swf" },
			{ "campImage", "camp.swf" }, { "aCamp", new ArrayList { _camp(from, from + 1), _camp(from + 1, from) } }, { "aRoute", new ArrayList { road } } } } } });
		string xml = Path.Combine(ResourceManager.m_resourceRoot, Printf.printf("map/AreaMap/area_%02d_%02d.xml", ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId));
		Directory.CreateDirectory(Path.GetDirectoryName(xml));
		File.WriteAllText(xml, Printf.printf("<area><info><route id=\"1\" name=\"road1\"><camp id=\"%d\"/><camp id=\"%d\"/></route></info></area>", from, from + 1));
		AreaMap map = _game.open<AreaMap>("paradeBtn", "paradeStoryBtn");
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(map, "_phase") == PHASE_MAP_EXEC), "map not shown: phase " + CoreGameFixture.field(map, "_phase"));
		_game.click("arrowMc");
		_game.click("YesBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is BattleJourney), string.Join(",", _game.m_aProcess));
		return (BattleJourney)ProcessMain.getInstance().m_currentProcess;
	}

	//! 種別 2 は拠点でない地点: 着いても到着の知らせ (絵が無くて閉じられない窓) を出さない
	private static Hashtable _camp(int id, int to)
	{
		return new Hashtable { { "id", id }, { "name", "camp" + id }, { "condition", 1 }, { "type", 2 }, { "icon", "camp.swf" },
			{ "aConnect", new ArrayList { new Hashtable { { "id", to }, { "routeId", 1 }, { "condition", 1 } } } } };
	}

	//! 終わり: 持たせたものをサーバから消してホームへ (プロフィールはログインで読み直す)
	private void _end()
	{
		_send(9900, new Hashtable());
		_game.home();
	}

	private static CreatureManager _creatures(BattleBase battle)
	{
		return (CreatureManager)CoreGameFixture.field(battle, "_creatureManager");
	}

	//! 戦闘の終わり (結果画面) まで進め、最後に見えた味方と敵の HP を返す
	private int[] _fight(BattleBase battle)
	{
		int[] hp = { -1, -1 };
		Assert.True(_game.runUntil(() => {
			CreatureManager cm = _creatures(battle);
			for (int div = 0; cm != null && div < 2; div++) {
				if (cm.getCreatures(div).Count > 0) hp[div] = ((BattleMonster)cm.getCreatures(div)[0]).m_hp;
			}
			return (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_RESULT;
		}, 60), "battle not ended: step " + CoreGameFixture.field(battle, "_phase"));
		return hp;
	}

	[Fact]
	public void quest_battle_on_the_road_is_fought_by_the_ai_and_won()
	{
		BattleJourney battle = _journey(null);
		try
		{
			int[] hp = _fight(battle);
			// 敵は倒れ、敵も攻撃した; 勝ちの結果で旅の終わりを送り、着いた拠点の地図へ
			Assert.Equal(0, hp[1]);
			Assert.InRange(hp[0], 1, 499);
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			_end();
		}
	}

	[Fact]
	public void boss_battle_on_a_boss_road_is_won_by_killing_the_boss()
	{
		BattleJourney battle = _journey(new Hashtable { { "bossId", 900 }, { "speciesId", SPECIES }, { "level", 10 }, { "bShadow", false } });
		try
		{
			Assert.IsType<BossBattle>(battle);
			Assert.Equal(0, _fight(battle)[1]);
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
		}
		finally
		{
			_end();
		}
	}

	[Fact]
	public void parade_rule_of_the_quest_halves_normal_attacks()
	{
		// 108: 通常攻撃のダメージ % (ルールなしなら 1 撃で 45)
		BattleJourney battle = _journey(null, new ArrayList { new Hashtable { { "name", "half" }, { "type", 108 }, { "val", 50 } } });
		try
		{
			BattleMonster enemy = null;
			Assert.True(_game.runUntil(() => {
				CreatureManager cm = _creatures(battle);
				if (cm != null && cm.getCreatures(1).Count > 0) enemy = (BattleMonster)cm.getCreatures(1)[0];
				return enemy != null && enemy.m_hp < ENEMY_HP;
			}), "no hit");
			Assert.InRange(enemy.m_hp, ENEMY_HP - 28, ENEMY_HP - 18);
		}
		finally
		{
			_end();
		}
	}

	[Fact]
	public void pause_menu_stops_the_battle_and_shows_the_party_status()
	{
		BattleJourney battle = _journey(null);
		try
		{
			Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_EXEC));
			_game.click("PauseButtonMc");
			BattlePauseMenu menu = (BattlePauseMenu)CoreGameFixture.field(battle, "_pauseMenu");
			Assert.True(menu.m_bPauseMenu);
			BattlePauseMenuStatus status = (BattlePauseMenuStatus)Assert.Single(menu.m_aStatus);
			BattleMonster player = (BattleMonster)_creatures(battle).getCreatures(0)[0];
			pumpkin.text.TextField hpText = (pumpkin.text.TextField)CoreGameFixture.field(status, "_textHP");
			Assert.Equal(player.m_hp.ToString(), CoreGameFixture.field(hpText.parent.getChildByName(hpText.name + "orgText"), "text"));
			// 止まっている間は動かない
			AsPoint pos = player.m_pos.clone();
			for (int i = 0; i < 30; i++) _game.frame();
			Assert.Equal(pos.x, player.m_pos.x);
			_game.click("closeBtn");
			Assert.False(menu.m_bPauseMenu);
			Assert.True(_game.runUntil(() => player.m_pos.x != pos.x), "battle not resumed");
		}
		finally
		{
			_end();
		}
	}

	//! グランドメニューのイベント一覧から: 行をタップ (一覧のタッチ処理が押された行にするのと同じ)、出てきた難易度の行をタップ
	[Theory]
	[InlineData(0, typeof(EventListNormalBattle))]
	[InlineData(1, typeof(EventListBossBattle))]
	public void event_list_battle_is_won_and_returns_home(int type, System.Type process)
	{
		_give(type == 1, null, new ArrayList { new Hashtable { { "eventId", 1 }, { "name", "event" }, { "image", "" },
			{ "aLevel", new ArrayList { new Hashtable { { "type", type }, { "level", 1 }, { "name", "lv1" }, { "enemyLevel", 10 }, { "waveNum", 1 } } } } } });
		try
		{
			_game.open<HomeMenuProcess>("paradeBtn", "paradeEventBtn");
			ParadeEventListView view = null;
			Assert.True(_game.runUntil(() => (view = (ParadeEventListView)CoreGameFixture.field(CoreGameFixture.field(ProcessMain.getInstance().m_grandmenu, "_grandmenu"), "_paradeEventList")) != null
				&& CoreGameFixture.field(view, "_list") != null), "no event list");
			((ScrollViewItemBase)((IList)CoreGameFixture.field(CoreGameFixture.field(view, "_list"), "_aItem"))[0]).touchStart();
			Assert.True(_game.runUntil(() => CoreGameFixture.field(view, "_sub") != null), "no levels");
			((ScrollViewItemBase)((IList)CoreGameFixture.field(CoreGameFixture.field(view, "_sub"), "_aItem"))[0]).touchStart();
			Assert.True(_game.runUntil(() => process.IsInstanceOfType(ProcessMain.getInstance().m_currentProcess)), string.Join(",", _game.m_aProcess));
			Assert.Equal(0, _fight((BattleBase)ProcessMain.getInstance().m_currentProcess)[1]);
			// 勝って、ホームのイベント一覧へ戻る
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess
				&& (int)CoreGameFixture.field(ProcessMain.getInstance().m_currentProcess, "_phase") == PHASE_HOME_EVENT_LIST), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			// 次のテストはタイトルから (ホームはイベント一覧を開いたまま)
			ProcessMain.getInstance().gotoTitle();
			_game.runUntil(() => !(ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), 10);
			_end();
		}
	}

	//! 討伐クエストを受けた道の作戦会議でスキップ (スキップのアイテム 1004 を使う) を選ぶ: クエストは翼の移動 (行き先の拠点) の返事で届く
	[Fact]
	public void skipped_battle_on_the_road_of_a_hunt_quest_is_won_without_fighting()
	{
		_give(false);
		ProfileSystem.m_profileUser.addItemProfile(new Hashtable { { "category", 0 }, { "id", 1004 }, { "num", 1 } });
		Hashtable field = Tests.Map.AreaMapJobTests.area(0, Tests.Map.AreaMapJobTests.camp(1, 5, 0, 1));
		field["aMove"] = new ArrayList { new Hashtable { { "id", 1 }, { "worldId", 0 }, { "areaId", 1 }, { "campId", 0 }, { "areaName", "area1" }, { "icon", "" }, { "title", "" } } };
		Hashtable hunt = new Hashtable { { "id", 1 }, { "state", (int)Equest.STATE.eSTATE_UNDER_PROGRESS }, { "phase", 0 }, { "progress", 0 },
			{ "data", new Hashtable { { "questNo", 1 }, { "type", 0 }, { "placeId", 0 }, { "aPhase", new ArrayList { new Hashtable { { "title", "t" }, { "message", "m" },
				{ "attain", new Hashtable { { "type", EquestAttainData.ATTAIN_TYPE_HUNT }, { "monsId", SPECIES }, { "num", 3 }, { "world", 0 }, { "area", 1 }, { "fromBase", 0 }, { "toBase", 1 } } } } } } } } };
		try
		{
			AreaMap map = Tests.Map.AreaMapJobTests.openMap(_game, new ArrayList { hunt }, field, Tests.Map.AreaMapJobTests.area(1, _camp(1, 0)));
			((ButtonBase)CoreGameFixture.field(((ArrayList)CoreGameFixture.field(map, "_aIcon"))[1], "_button")).clickButton(new AsPoint(0, 0));
			Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_areaId == 1 && (int)CoreGameFixture.field(map, "_phase") == PHASE_MAP_EXEC), "not in area 1");
			new BattleWorld();	// 翼の移動の返事で作り直された馬車 (アイテム表が無いので部品が無い)
			_game.click("arrowMc");
			Assert.True(_game.runUntil(() => CoreGameFixture.findButton("paradeSkipButton") != null && CoreGameFixture.findButton("paradeSkipButton").isVisible()), "no skip button");
			_game.click("paradeSkipButton");
			_game.click("btn1");
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is BattleSkipJourney), string.Join(",", _game.m_aProcess));
			BattleSkipJourney battle = (BattleSkipJourney)ProcessMain.getInstance().m_currentProcess;
			// 戦わずに勝ち、旅の終わりを送って地図へ (スキップのアイテムは使った)
			Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_RESULT), "no result");
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap), string.Join(",", _game.m_aProcess));
			Assert.Equal(0, ProfileSystem.m_profileUser.getItemNumBySpec(ItemSpec.getSpecFromId(1004)));
		}
		finally
		{
			Tests.Map.AreaMapJobTests.giveAreas(_game, null, Tests.Map.AreaMapJobTests.area(0, Tests.Map.AreaMapJobTests.camp(1, 1, 0, 1)));
			ProfileSystem.m_profileUser.moveArea(0, 0, 0);
			_end();
		}
	}

	//! 地図のスクリプトのボス攻略開始 (拠点に着いたときのスクリプト、きっかけ 200 のコマンド 298) から
	[Fact]
	public void event_boss_battle_started_by_a_map_script_is_won()
	{
		_give(true);
		Tests.Map.ScriptWriter w = new Tests.Map.ScriptWriter();
		w.Cmd(298, 0);
		w.Return().Int(0).End();
		string file = Path.Combine(ResourceManager.m_resourceRoot, EventScriptManager.createScriptFilenameByEventID(91201));
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, w.Bytes());
		EventScriptManager.getInstance().registerInfo(91201, 200, new ArrayList { -1 }, true);
		try
		{
			Tests.Map.AreaMapJobTests.giveAreas(_game, null, Tests.Map.AreaMapJobTests.area(0, Tests.Map.AreaMapJobTests.camp(1, 1, 0, 1)));
			_game.open<AreaMap>("paradeBtn", "paradeStoryBtn");
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is EventBossBattle), string.Join(",", _game.m_aProcess));
			BattleBase battle = (BattleBase)ProcessMain.getInstance().m_currentProcess;
			Assert.Equal(0, _fight(battle)[1]);
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			EventScriptManager.getInstance().unregisterTemporaryInfo(91201);
			EventScriptManager.getInstance().reset();
			_end();
		}
	}
}
