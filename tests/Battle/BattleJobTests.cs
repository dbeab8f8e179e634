/*
 * Drives whole battles through the shared CoreGameFixture, which holds one running game, so every
 * test in the "engine" collection runs one at a time, as xUnit does within a collection. A test
 * first seeds the game with _give (labels on disk, server messages, then a relogin), then reaches
 * the battle by clicks, row touches or a map script, and polls frames with runUntil. Private
 * fields such as _phase, _creatureManager and _battleParam are read by name through
 * CoreGameFixture.field, so renaming them in the game fails here only at run time. After setup,
 * each test runs in try/finally so that _end resets to a new user even when an assertion fails.
 */
using System.Collections;
using System.IO;
using Xunit;

// The battles as the game reaches them: home, the grand menu's town button and its story entry,
// a road of the area map, the briefing's start or skip; its event entry and the list's rows; a map
// script that starts a boss. The server stand-in has no master data, so a test gives it the area
// (map protocol 9600), the party and enemies of the quest (battle protocol 9900), the items
// (9620) and the scripts the login registers (9601), and writes the species of both where the
// download puts the game's data, with the labels of their motions (the art is blank: an attack
// hits on the clip's "_attack" label); then the player logs in again to read them.
[Collection("engine")]
public class BattleJobTests
{
	/// <summary>
	/// One species serves both the party monster and every enemy, so the single label file written
	/// by _labels covers all of them; the boss info and the hunt quest's monsId use it too.
	/// </summary>
	internal const int SPECIES = 9002;
	/// <summary>
	/// Bits of a monster's stateBit: the party monster always carries STATE_CARRIAGE_PARTY, and the
	/// default enemy carries STATE_BOSS only when _give is asked for a boss.
	/// </summary>
	private const int STATE_CARRIAGE_PARTY = 1 << 6;
	private const int STATE_BOSS = 1 << 11;
	/// <summary>
	/// These must match the values the game stores in AreaMap's and HomeMenuProcess's private
	/// _phase, since the tests compare that field with them.
	/// </summary>
	private const int PHASE_MAP_EXEC = 9;
	private const int PHASE_HOME_EVENT_LIST = 32;
	// 味方の通常攻撃 4 撃分: 倒れるまでに敵も攻撃する
	private const int ENEMY_HP = 150;
	// サーバがエリアと一緒に渡す、地図の曲
	private const int AREA_BGM = 12;
	private readonly CoreGameFixture _game;

	public BattleJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	/// <summary>
	/// Builds a monster in the shape the server sends: nowHp and HP are both hp, and the one
	/// aParameterDetail row repeats that HP at level 10, so the monster starts at full health.
	/// </summary>
	private static Hashtable _monster(int id, int stateBit, int atk, int hp)
	{
		return new Hashtable {
			{ "id", id }, { "speciesId", SPECIES }, { "nick", "m" + id }, { "level", 10 }, { "levelMax", 99 }, { "rank", 1 },
			{ "stateBit", stateBit }, { "nowHp", hp }, { "HP", hp }, { "Atk", atk }, { "Def", 10 }, { "moveSpeed", 100 }, { "dispScale", 1 },
			{ "aSkill", new ArrayList() }, { "aTrait", new ArrayList() }, { "aParameterDetail", new ArrayList { new Hashtable { { "level", 10 }, { "HP", hp } } } },
		};
	}

	//! モンスターの絵の代わりのモーションのラベル (種族は配信データ: CoreGameFixture)
	private static void _labels()
	{
		// For SPECIES 9002 this is <label root>/Monster/m9002/m9002.labels, one label per line.
		string dir = Path.Combine(ResourceManager.m_clipLabelRoot, "Monster", "m" + SPECIES);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "m" + SPECIES + ".labels"), "attack\n_attack\nwait\n");
	}

	//! 戦う敵 (5 ゴールド)。大きさ scale は間合いも scale 倍にする
	private static Hashtable _enemy(int id, int stateBit, int scale = 1)
	{
		// Every enemy starts from Atk 30 and HP ENEMY_HP (150), against the party's Atk 100 (or 10
		// when weak).
		Hashtable enemy = _monster(id, stateBit, 30, ENEMY_HP);
		enemy["gold"] = 5;
		// 守り 60: 普通の攻撃 (35 前後) と守りを無視する会心 (100 前後) のダメージが重ならない
		enemy["Def"] = 60;
		// dispScale 2 makes the enemy's reach twice as long, which lets it hit the party from
		// outside the party's own range.
		enemy["dispScale"] = scale;
		return enemy;
	}

	//! サーバに馬車のモンスター 1 匹 (弱ければ攻撃 10、HP 20)、戦う敵 (無ければ 1 匹)、クエストのルール、イベント一覧、
	//! 持ち物、ログインで登録するスクリプトとエリア (拠点 0 から拠点 1 への道、bossInfo があればボスのいる道) を持たせて、ログインし直す
	private void _give(bool bBoss, Hashtable bossInfo = null, ArrayList rules = null, ArrayList events = null, bool bWeak = false, ArrayList items = null, ArrayList scripts = null, ArrayList enemies = null)
	{
		// Starting from home ensures the messages below arrive while the game is in a known state.
		_game.home();
		// Written before the relogin at the end, so the motions are on disk when the monsters are
		// read.
		_labels();
		// When no enemies are given, the group holds one enemy, id 900, with the boss bit only if
		// bBoss; the boss tests rely on this id.
		Hashtable group = new Hashtable { { "y_min", 0 }, { "y_max", 100 }, { "aCallMons", new ArrayList() }, { "aSplitMons", new ArrayList() },
			{ "unit", new Hashtable { { "monster", enemies ?? new ArrayList { _enemy(900, bBoss ? STATE_BOSS : 0) } } } } };
		// The weak party monster (Atk 10, HP 20) loses to an enemy with Atk 30; the strong one
		// (Atk 100, HP 500) wins. Null rules or events are sent as null values.
		_game.send(9900, new Hashtable { { "aArea", new ArrayList { new Hashtable { { "encountPos", 100 }, { "group", new ArrayList { group } } } } },
			{ "aMonsterList", new ArrayList { bWeak ? _monster(1, STATE_CARRIAGE_PARTY, 10, 20) : _monster(1, STATE_CARRIAGE_PARTY, 100, 500) } }, { "aParadeRule", rules }, { "aEventList", events } });
		// Items and scripts default to empty lists rather than null.
		_game.send(9620, new Hashtable { { "aItemList", items ?? new ArrayList() } });
		_game.send(9601, new Hashtable { { "aEventInfo", scripts ?? new ArrayList() } });
		// Road id 1 is the routeId that _camp puts on both camps' connections, which links camp 0
		// and camp 1 by this road.
		Hashtable road = new Hashtable { { "id", 1 }, { "name", "road1" } };
		if (bossInfo != null) road["bossInfo"] = bossInfo;
		Tests.Map.AreaMapJobTests.giveAreas(_game, null, new Hashtable { { "id", 0 }, { "name", "area" }, { "filename", "w01_area.swf" }, { "campImage", "camp.swf" }, { "bgm", AREA_BGM },
			{ "aCamp", new ArrayList { _camp(0, 1), _camp(1, 0) } }, { "aRoute", new ArrayList { road } } });
		_game.relogin();
	}

	//! 拠点 0 から拠点 1 への道を行く旅
	private BattleJourney _journey(Hashtable bossInfo = null, ArrayList rules = null, bool bWeak = false, ArrayList enemies = null)
	{
		// A boss road implies a boss enemy: bBoss is true exactly when bossInfo is given.
		_give(bossInfo != null, bossInfo, rules, null, bWeak, enemies: enemies);
		AreaMap map = _openMap();
		// Tapping the road arrow and confirming with YesBtn starts the journey; on a timeout the
		// message lists the processes seen.
		_game.click("arrowMc");
		_game.click("YesBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is BattleJourney), string.Join(",", _game.m_aProcess));
		return (BattleJourney)ProcessMain.getInstance().m_currentProcess;
	}

	private AreaMap _openMap()
	{
		// The grand menu's town button, then its story entry, opens the area map.
		AreaMap map = _game.open<AreaMap>("paradeBtn", "paradeStoryBtn");
		Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(map, "_phase") == PHASE_MAP_EXEC), "map not shown: phase " + CoreGameFixture.field(map, "_phase"));
		return map;
	}

	//! 種別 2 は拠点でない地点: 着いても到着の知らせ (タップで閉じる窓) を出さない
	private static Hashtable _camp(int id, int to)
	{
		// Each camp connects to camp `to` over route 1 under condition 1.
		return new Hashtable { { "id", id }, { "name", "camp" + id }, { "condition", 1 }, { "type", 2 }, { "icon", "camp.swf" },
			{ "aConnect", new ArrayList { new Hashtable { { "id", to }, { "routeId", 1 }, { "condition", 1 } } } } };
	}

	//! 終わり: 新しいユーザーでホームへ (サーバに渡したものも、ログインで登録したものも次のテストに持ち込まない)
	private void _end()
	{
		// Going back to the title and waiting (up to 10) for its play button before home gives the
		// next test a new user.
		ProcessMain.getInstance().gotoTitle();
		_game.runUntil(() => CoreGameFixture.findButton("playBtn") != null, 10);
		_game.home();
	}

	private static CreatureManager _creatures(BattleBase battle)
	{
		// The battle keeps its creatures in a private field, which can be null before the battle
		// has set them up.
		return (CreatureManager)CoreGameFixture.field(battle, "_creatureManager");
	}

	//! 戦闘の終わり (結果画面) まで進め、最後に見えた味方と敵の HP を返す。watch はフレームごとにモンスターたちを見る
	private int[] _fight(BattleBase battle, System.Action<CreatureManager> watch = null)
	{
		// hp[0] is the party's first monster, hp[1] the enemies' first; -1 stays when no creature
		// of that division was ever seen. Each frame overwrites the value while the division has
		// creatures, so the last value seen before the result is returned.
		int[] hp = { -1, -1 };
		Assert.True(_game.runUntil(() => {
			CreatureManager cm = _creatures(battle);
			for (int div = 0; cm != null && div < 2; div++) {
				if (cm.getCreatures(div).Count > 0) hp[div] = ((BattleMonster)cm.getCreatures(div)[0]).m_hp;
			}
			if (cm != null && watch != null) watch(cm);
			// The poll ends when the battle reaches STEP_RESULT, within 60 passed to runUntil.
			return (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_RESULT;
		}, 60), "battle not ended: step " + CoreGameFixture.field(battle, "_phase"));
		return hp;
	}

	//! 結果から地図に戻るまで: 戻った地図で馬車のいる拠点
	private int _backToMap()
	{
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap
			&& (int)CoreGameFixture.field(ProcessMain.getInstance().m_currentProcess, "_phase") == PHASE_MAP_EXEC), string.Join(",", _game.m_aProcess));
		// m_baseId is the camp the carriage stands at after the map is back in PHASE_MAP_EXEC.
		return ProfileSystem.m_profileUser.m_baseId;
	}

	[Fact]
	public void quest_battle_on_the_road_is_fought_by_the_ai_and_won()
	{
		BattleJourney battle = _journey();
		try
		{
			int[] hp = _fight(battle);
			// 敵は倒れ、敵も攻撃した; 勝ちの結果で旅の終わりを送り、着いた拠点 1 の地図へ
			Assert.Equal(0, hp[1]);
			// The party started at HP 500, so 1..499 means it was hit but did not fall.
			Assert.InRange(hp[0], 1, 499);
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			// Camp 1 is the far end of the road, reached only on a win.
			Assert.Equal(1, _backToMap());
			// 敵の落としたゴールドを拾った
			Assert.Equal(5, ProfileSystem.m_profileUser.m_gold);
		}
		finally
		{
			_end();
		}
	}

	//! 大きな敵 2 匹 (大きさ 2: 味方の間合いの外から打つ): 打たれて歩みの止まった味方は歩み寄り直して両方を打ち、
	//! どのモンスターも打つと自分の待ち (ディレイ) を始め、それが済むまで次を打たない
	[Fact]
	public void quest_battle_against_two_enemies_is_won_by_a_member_who_walks_up_to_each_while_every_monster_waits_its_delay()
	{
		BattleJourney battle = _journey(enemies: new ArrayList { _enemy(900, 0, 2), _enemy(901, 0, 2) });
		try
		{
			// waited: monsters that have had a delay since their last attack; attacking: monsters
			// in attack mode last frame; idle: frames in a row a party monster has stood still;
			// hit: enemy ids a party monster started an attack on.
			Hashtable waited = new Hashtable(), attacking = new Hashtable(), idle = new Hashtable(), hit = new Hashtable();
			_fight(battle, cm => {
				// Computed once per frame, before either division is scanned.
				bool bEnemy = cm.getAliveMonsters(BattleConfig.DIVISION_ENEMY).Count > 0;
				for (int div = 0; div < 2; div++) foreach (BattleMonster m in cm.getAliveMonsters(div)) {
					if (m.m_aiProf.m_delayCount > 0) waited[m] = true;
					// Only the frame where attack mode begins is checked, and it consumes the
					// waited mark; the next attack then needs a new frame with m_delayCount > 0.
					// Trace: delay 3 sets waited, attack starts and clears it, attack ends and
					// leaves attacking; a second attack with no delay fails.
					if (m.isAttackMode() && !attacking.ContainsKey(m)) {
						Assert.True(waited.ContainsKey(m), m.m_nick + " attacked within its delay");
						waited.Remove(m);
						if (m.m_bDivPlayer) hit[m.m_aiProf.m_targetId] = true;
					}
					if (m.isAttackMode()) attacking[m] = true; else attacking.Remove(m);
					// 敵に向かう思考のまま、待ちも無く立っている
					bool bIdle = m.m_bDivPlayer && bEnemy && m.m_aiAccept == BattleMonster.AI_ACCEPT_NOW && m.m_aiProf.m_delayCount <= 0 && m.m_aiProf.m_aiMode == AIBase.MODE_ATTACK_APPROACH;
					// The count resets to 0 on any frame the monster is not idle, so only 30 idle
					// frames in a row fail the test.
					idle[m] = bIdle ? (int)(idle[m] ?? 0) + 1 : 0;
					Assert.True((int)idle[m] < 30, m.m_nick + " stands idle");
				}
			});
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			// Enemies are ids 900 and 901, so both keys prove each was attacked by the party.
			Assert.True(hit.ContainsKey(900) && hit.ContainsKey(901), "not both enemies hit");
		}
		finally
		{
			_end();
		}
	}

	//! 普通の敵とメタルボディの敵 (どの一撃も 1-2、攻撃は弱い): 味方は打っている普通の敵を、間合いに入っただけのメタルボディの敵に替えず
	//! 先に倒す (替えれば普通の敵に打たれ続けて倒れる)
	[Fact]
	public void quest_battle_against_a_plain_enemy_and_a_metal_body_enemy_is_won()
	{
		// 特性の表は起動時にゲームのデータから読む: メタルボディの行を置いて、起動時と同じく読み直す
		if (SkillManager.getInstance().getTraitParam((int)EFFECT_TRAIT.METALBODY) == null) {
			// The row gives metal body damage 1 to 2; both skill and trait XML are unloaded before
			// initialize re-reads them.
			MonsterTestData.addRows(SkillManager.TRAIT_XML_PATH, "<Trait id=\"" + (int)EFFECT_TRAIT.METALBODY + "\" name=\"metalbody\" damage=\"1\" damageMax=\"2\"/>");
			ResourceManager.getInstance().forceUnload(SkillManager.SKILL_XML_PATH);
			ResourceManager.getInstance().forceUnload(SkillManager.TRAIT_XML_PATH);
			SkillManager.getInstance().initialize();
		}
		// initialize may finish over later frames, so the test waits up to 10 for the row to
		// appear.
		Assert.True(_game.runUntil(() => SkillManager.getInstance().getTraitParam((int)EFFECT_TRAIT.METALBODY) != null, 10), "no trait table");
		Hashtable metal = _enemy(901, 0);
		metal["aTrait"] = new ArrayList { (int)EFFECT_TRAIT.METALBODY };
		// The metal enemy's Atk 10 (against the plain enemy's 30) keeps it from felling the party
		// on its own.
		metal["Atk"] = 10;
		BattleJourney battle = _journey(enemies: new ArrayList { _enemy(900, 0), metal });
		try
		{
			// The watch fails the moment no party monster is alive, not only at the end.
			_fight(battle, cm => Assert.True(cm.getAliveMonsters(BattleConfig.DIVISION_PLAYER).Count > 0, "the party fell"));
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
		}
		finally
		{
			_end();
		}
	}

	//! 地図はエリアの曲を鳴らす (曲の番号はサーバがエリアと一緒に渡す)
	[Fact]
	public void map_of_the_quest_plays_the_music_of_its_area()
	{
		_give(false);
		try
		{
			_openMap();
			// AREA_BGM (12) was sent as the area's bgm in _give; nothing else plays that number.
			Assert.Equal(AREA_BGM, AsSoundManager.getInstance().m_playingBgmId);
		}
		finally
		{
			_end();
		}
	}

	[Fact]
	public void quest_battle_lost_by_the_party_ends_in_its_result_and_the_map_of_the_camp_it_left()
	{
		BattleJourney battle = _journey(bWeak: true);
		try
		{
			// 味方が倒れ、失敗の知らせの後に出る「次へ」をタップして結果へ
			Assert.True(_game.runUntil(() => CoreGameFixture.findButton("AnimBtn") != null, 60), "no next button: step " + CoreGameFixture.field(battle, "_phase"));
			Assert.Equal(0, ((BattleMonster)_creatures(battle).getCreatures(0)[0]).m_hp);
			_game.click("AnimBtn");
			_fight(battle);
			Assert.Equal((int)BattleParam.RESULT_FLAG.LOSE, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			// A loss leaves the carriage at camp 0, the camp it set out from.
			Assert.Equal(0, _backToMap());
		}
		finally
		{
			_end();
		}
	}

	[Fact]
	public void boss_battle_on_a_boss_road_is_won_by_killing_the_boss()
	{
		// bossId 900 names the default enemy, which _give marks with STATE_BOSS because bossInfo
		// is set.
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
		// 108: 通常攻撃のダメージ % (ルールなしなら 1 撃で 35 前後、会心なら 100 前後: いちばん低い会心率 0.1 でも 100 回に 1 回は出る)
		BattleJourney battle = _journey(null, new ArrayList { new Hashtable { { "name", "half" }, { "type", 108 }, { "val", 50 } } });
		try
		{
			BattleMonster enemy = null;
			Assert.True(_game.runUntil(() => {
				CreatureManager cm = _creatures(battle);
				if (cm != null && cm.getCreatures(1).Count > 0) enemy = (BattleMonster)cm.getCreatures(1)[0];
				return enemy != null && enemy.m_hp < ENEMY_HP;
			}), "no hit");
			int damage = ENEMY_HP - enemy.m_hp;
			// The two ranges are 28..42 and 90..110 halved: a normal hit or a critical, with room
			// for spread.
			Assert.True(damage >= 14 && damage <= 21 || damage >= 45 && damage <= 55, "damage " + damage);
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
			// The pause button is clicked only once the battle is running.
			Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_EXEC));
			_game.click("PauseButtonMc");
			BattlePauseMenu menu = (BattlePauseMenu)CoreGameFixture.field(battle, "_pauseMenu");
			Assert.True(menu.m_bPauseMenu);
			BattlePauseMenuStatus status = (BattlePauseMenuStatus)Assert.Single(menu.m_aStatus);
			BattleMonster player = (BattleMonster)_creatures(battle).getCreatures(0)[0];
			pumpkin.text.TextField hpText = (pumpkin.text.TextField)CoreGameFixture.field(status, "_textHP");
			// The HP shown is read from the sibling text named after _textHP plus "orgText".
			Assert.Equal(player.m_hp.ToString(), CoreGameFixture.field(hpText.parent.getChildByName(hpText.name + "orgText"), "text"));
			// 止まっている間は動かない
			AsPoint pos = player.m_pos.clone();
			// 30 frames with an unchanged x show the party monster is frozen while paused.
			for (int i = 0; i < 30; i++) _game.frame();
			Assert.Equal(pos.x, player.m_pos.x);
			_game.click("closeBtn");
			Assert.False(menu.m_bPauseMenu);
			// After closeBtn, any change of x shows the battle resumed.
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
		// Level type 0 gives a normal battle, 1 a boss battle, so _give sets the enemy's boss bit
		// only for 1.
		_give(type == 1, null, null, new ArrayList { new Hashtable { { "eventId", 1 }, { "name", "event" }, { "image", "" },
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
			// Only the enemy's final HP is checked; the win itself is shown by the return to the
			// event list.
			Assert.Equal(0, _fight((BattleBase)ProcessMain.getInstance().m_currentProcess)[1]);
			// 勝って、ホームのイベント一覧へ戻る
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess
				&& (int)CoreGameFixture.field(ProcessMain.getInstance().m_currentProcess, "_phase") == PHASE_HOME_EVENT_LIST), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			_end();
		}
	}

	//! 討伐クエストを受けた道の作戦会議でスキップ (スキップのアイテム 1004 を使う) を選ぶ: クエストは翼の移動 (行き先の拠点) の返事で届く
	[Fact]
	public void skipped_battle_on_the_road_of_a_hunt_quest_is_won_without_fighting()
	{
		// スキップのアイテムを 2 つ持つ
		_give(false, items: new ArrayList { new Hashtable { { "category", 0 }, { "id", 1004 }, { "num", 2 } } });
		Hashtable field = Tests.Map.AreaMapJobTests.area(0, Tests.Map.AreaMapJobTests.camp(1, 5, 0, 1));
		// aMove lets the area-0 map move the carriage to area 1, camp 0.
		field["aMove"] = new ArrayList { new Hashtable { { "id", 1 }, { "worldId", 0 }, { "areaId", 1 }, { "campId", 0 }, { "areaName", "area1" }, { "icon", "" }, { "title", "" } } };
		// The hunt quest asks for 3 of SPECIES on the area-1 road from camp 0 to camp 1, the road
		// the skip is taken on.
		Hashtable hunt = new Hashtable { { "id", 1 }, { "state", (int)Equest.STATE.eSTATE_UNDER_PROGRESS }, { "phase", 0 }, { "progress", 0 },
			{ "data", new Hashtable { { "questNo", 1 }, { "type", 0 }, { "placeId", 0 }, { "aPhase", new ArrayList { new Hashtable { { "title", "t" }, { "message", "m" },
				{ "attain", new Hashtable { { "type", EquestAttainData.ATTAIN_TYPE_HUNT }, { "monsId", SPECIES }, { "num", 3 }, { "world", 0 }, { "area", 1 }, { "fromBase", 0 }, { "toBase", 1 } } } } } } } } };
		try
		{
			Tests.Map.AreaMapJobTests.giveAreas(_game, new ArrayList { hunt }, field, Tests.Map.AreaMapJobTests.area(1, _camp(1, 0)));
			AreaMap map = _openMap();
			((ButtonBase)CoreGameFixture.field(((ArrayList)CoreGameFixture.field(map, "_aIcon"))[1], "_button")).clickButton(new AsPoint(0, 0));
			Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_areaId == 1 && (int)CoreGameFixture.field(map, "_phase") == PHASE_MAP_EXEC), "not in area 1");
			_game.click("arrowMc");
			Assert.True(_game.runUntil(() => CoreGameFixture.findButton("paradeSkipButton") != null && CoreGameFixture.findButton("paradeSkipButton").isVisible()), "no skip button");
			_game.click("paradeSkipButton");
			// btn1 confirms using the skip item.
			_game.click("btn1");
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is BattleSkipJourney), string.Join(",", _game.m_aProcess));
			BattleSkipJourney battle = (BattleSkipJourney)ProcessMain.getInstance().m_currentProcess;
			// 戦わずに勝ち、旅の終わりを送って地図へ (スキップのアイテムは使った)
			Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(battle, "_phase") == BattleBase.STEP_RESULT), "no result");
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap), string.Join(",", _game.m_aProcess));
			// One of the two skip items (id 1004) was spent.
			Assert.Equal(1, ProfileSystem.m_profileUser.getItemNumBySpec(ItemSpec.getSpecFromId(1004)));
		}
		finally
		{
			_end();
		}
	}

	//! 地図のスクリプトのボス攻略開始 (拠点に着いたときのスクリプト、きっかけ 200 のコマンド 298) から
	[Fact]
	public void event_boss_battle_started_by_a_map_script_is_won()
	{
		// The script runs command 298 and then returns 0.
		Tests.Map.ScriptWriter w = new Tests.Map.ScriptWriter();
		w.Cmd(298, 0);
		w.Return().Int(0).End();
		// The script file goes under the resource root by the name its event id maps to, and is
		// written before _give's relogin registers that event id.
		string file = Path.Combine(ResourceManager.m_resourceRoot, EventScriptManager.createScriptFilenameByEventID(91201));
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, w.Bytes());
		// ログインの返事で登録されるスクリプト: どの拠点 (-1) に着いても
		_give(true, scripts: new ArrayList { new Hashtable { { "eventId", 91201 }, { "triggerId", 200 }, { "aParam", new ArrayList { -1 } } } });
		try
		{
			_game.open<AreaMap>("paradeBtn", "paradeStoryBtn");
			// Opening the map lands the carriage at a camp, which fires trigger 200 and starts the
			// event boss battle with no taps.
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is EventBossBattle), string.Join(",", _game.m_aProcess));
			BattleBase battle = (BattleBase)ProcessMain.getInstance().m_currentProcess;
			Assert.Equal(0, _fight(battle)[1]);
			Assert.Equal((int)BattleParam.RESULT_FLAG.WIN, ((BattleParam)CoreGameFixture.field(battle, "_battleParam")).m_resultFlag);
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is AreaMap), string.Join(",", _game.m_aProcess));
		}
		finally
		{
			_end();
		}
	}
}
