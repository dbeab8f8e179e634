/*
 * Drives the game from home to the area map through the grand menu, after sending the user's areas
 * with game.send(9600) and writing each area's road XML into the resource folder. camp, area,
 * giveAreas, openMap and PHASE_EXEC are internal so that the sound and move tests can build maps
 * the same way. The treasure-box test registers a camp script through a login reply, and a finally
 * block returns to the title. The journey test adds a carriage monster and takes the road to camp
 * 1.
 */
using System.Collections;
using System.IO;
using Xunit;

namespace Tests.Map
{
	// The area map as the game reaches it: home, the grand menu's town button and its story entry.
	// The server stand-in has no area master, so the test gives it the areas the user holds
	// (protocol 9600 of the stand-in) and the road files that the game downloads (its resource folder).
	[Collection("engine")]
	public class AreaMapJobTests
	{
		/// <summary>
		/// Value of the map's private _phase once it is shown and takes taps; openMap here and
		/// AreaMapMoveTests wait for it through reflection.
		/// </summary>
		internal const int PHASE_EXEC = 9;
		private readonly CoreGameFixture _game;

		public AreaMapJobTests(CoreGameFixture game)
		{
			_game = game;
		}

		//! 拠点 id (種類 type: 1 街 2 通り道 4 扉 5 行き先) と、その道 (行き先の拠点, 道の id の組)
		internal static Hashtable camp(int id, int type, params int[] connect)
		{
			ArrayList aConnect = new ArrayList();
			// Reads connect as (camp, route) pairs and ignores an odd trailing value; camp(1, 1,
			// 0, 1) gives camp 1 a single link to camp 0 over route 1.
			for (int i = 0; i + 1 < connect.Length; i += 2) {
				aConnect.Add(new Hashtable { { "id", connect[i] }, { "routeId", connect[i + 1] }, { "condition", 1 } });
			}
			// Every camp and every link has condition 1, and all camps share the icon camp.swf.
			return new Hashtable { { "id", id }, { "name", "camp" + id }, { "condition", 1 }, { "type", type }, { "icon", "camp.swf" }, { "aConnect", aConnect } };
		}

		//! エリア id: 拠点 0 (新しいユーザーのいる所) と拠点 1 を道 1 がつなぐ
		internal static Hashtable area(int id, Hashtable camp1)
		{
			// Every area built here holds camp 0, which is linked to camp 1 over route 1, followed
			// by the given camp, and has only route 1 in its route list.
			return new Hashtable { { "id", id }, { "name", "area" + id }, { "filename", "w01_area.swf" }, { "campImage", "camp.swf" },
				{ "aCamp", new ArrayList { camp(0, 1, 1, 1), camp1 } }, { "aRoute", new ArrayList { new Hashtable { { "id", 1 }, { "name", "road1" } } } } };
		}

		//! ユーザーが持つエリア (最初のエリアにいる) と受けているクエストをサーバの代わりに渡し、道のファイルを置く
		internal static void giveAreas(CoreGameFixture game, ArrayList aQuestInfo, params Hashtable[] aArea)
		{
			// A null quest list is sent as an empty ArrayList, so the reply always carries
			// aQuestInfo.
			game.send(9600, new Hashtable { { "aArea", new ArrayList(aArea) }, { "aQuestInfo", aQuestInfo ?? new ArrayList() } });
			foreach (Hashtable area in aArea) {
				// The file name uses world 0 and a two-digit area id, so area 1 is written to
				// map/AreaMap/area_00_01.xml; its route 1 joins camps 0 and 1, matching area().
				string xml = Path.Combine(ResourceManager.m_resourceRoot, Printf.printf("map/AreaMap/area_%02d_%02d.xml", 0, (int)area["id"]));
				Directory.CreateDirectory(Path.GetDirectoryName(xml));
				File.WriteAllText(xml, "<area><info><route id=\"1\" name=\"road1\"><camp id=\"0\"/><camp id=\"1\"/></route></info></area>");
			}
		}

		//! ホームからグランドメニューで地図を開く
		internal static AreaMap openMap(CoreGameFixture game, ArrayList aQuestInfo, params Hashtable[] aArea)
		{
			// home() runs before the areas are sent, and the map is only opened afterwards.
			game.home();
			giveAreas(game, aQuestInfo, aArea);
			// Taps the grand menu's town button and then its story entry, in that order.
			AreaMap map = game.open<AreaMap>("paradeBtn", "paradeStoryBtn");
			// The failure message carries the phase the map stopped at.
			Assert.True(game.runUntil(() => (int)CoreGameFixture.field(map, "_phase") == PHASE_EXEC), "map not shown: phase " + CoreGameFixture.field(map, "_phase"));
			return map;
		}

		private AreaMap _openMap()
		{
			return openMap(_game, null, area(0, camp(1, 1, 0, 1)));
		}

		private static void _writeScript(uint eventId, ScriptWriter w)
		{
			string file = Path.Combine(ResourceManager.m_resourceRoot, EventScriptManager.createScriptFilenameByEventID(eventId));
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, w.Bytes());
		}

		[Fact]
		public void script_of_the_camp_sets_a_treasure_box_that_opens_when_tapped()
		{
			// 拠点に着いたときのスクリプト (きっかけ 200、どの拠点でも -1): 宝箱 1 を拠点 0 に置き、開けたら事件 91102
			ScriptWriter set = new ScriptWriter();
			// Each argument of command 340 is one integer expression closed by End, in the order
			// box, count, place, two zeros, event to run on opening.
			set.Cmd(340, 6).Int(1).End().Int(1).End().Int(new PlaceSpec(0, 0, 0).m_placeId).End().Int(0).End().Int(0).End().Int(91102).End();
			set.Return().Int(0).End();
			_writeScript(91101, set);
			// 宝箱 1 を開ける: 道具 5 が 2 つ
			ScriptWriter open = new ScriptWriter();
			// Command 341 takes three integer arguments: box 1, item 5, count 2.
			open.Cmd(341, 3).Int(1).End().Int(5).End().Int(2).End();
			open.Return().Int(0).End();
			_writeScript(91102, open);
			// ログインの返事で登録される (サーバに渡して、ログインし直す)
			_game.home();
			// Event 91101 is tied to trigger 200 with the single parameter -1.
			_game.send(9601, new Hashtable { { "aEventInfo", new ArrayList { new Hashtable { { "eventId", 91101 }, { "triggerId", 200 }, { "aParam", new ArrayList { -1 } } } } } });
			_game.relogin();
			try
			{
				AreaMap map = _openMap();
				_game.click("treasureBoxMc");
				// 箱が開き、見つけた道具の知らせを出して (タップを) 待つ
				Assert.True(_game.runUntil(() => EventScriptManager.getInstance().isSleep()), "box not opened");
				// The box set by the script is the first entry in the map's _aEtcIcon list.
				object box = ((ArrayList)CoreGameFixture.field(map, "_aEtcIcon"))[0];
				Assert.True((bool)CoreGameFixture.field(box, "_bOpened"));
				AreaCharWnd notice = (AreaCharWnd)CoreGameFixture.field(map, "_charWnd");
				Assert.False(notice.isClosed());
				// タップで知らせが閉じ、スクリプトが終わる
				Assert.True(_game.runUntil(() => {
					// The mouse button flips on every frame, so a press and a release alternate,
					// with at most 10 frames to close the notice.
					UnityEngine.Input.setMouseButton(0, !UnityEngine.Input.GetMouseButton(0));
					return notice.isClosed() && !EventScriptManager.getInstance().isExecute();
				}, 10), "notice not closed");
			}
			finally
			{
				// 登録したユーザーを次のテストに持ち込まない
				UnityEngine.Input.setMouseButton(0, false);
				// Going back to the title and waiting up to 10 frames for playBtn also happens
				// when an assertion above fails.
				ProcessMain.getInstance().gotoTitle();
				_game.runUntil(() => CoreGameFixture.findButton("playBtn") != null, 10);
			}
			_game.home();
		}

		[Fact]
		public void road_to_the_next_camp_starts_the_journey()
		{
			AreaMap map = _openMap();
			// 馬車に乗ったモンスターがいなければ旅に出ない (ボックスは 1 匹分)
			MonsterTestData.addSpecies(9401, "Slime", ConstDefine.MONS_RANK_D, 0);
			ProfileSystem.m_profileUser.addMonster(new Hashtable { { "id", 1 }, { "speciesId", 9401 }, { "level", 1 }, { "stateBit", MonsterTestData.STATE_CARRIAGE_PARTY },
				{ "nowHp", 10 }, { "HP", 10 }, { "aSkill", new ArrayList() }, { "aTrait", new ArrayList() }, { "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } });
			// m_monsterMax 1 makes the box hold exactly the one monster just added.
			ProfileSystem.m_profileUser.m_monsterMax = 1;
			// arrowMc is the road arrow, and YesBtn confirms the journey.
			_game.click("arrowMc");
			_game.click("YesBtn");
			// Passes only when the map has chosen the battle process as next and the profile's
			// target base is camp 1.
			Assert.True(_game.runUntil(() => map.m_nextProcessId == ProcessDefineList.BATTLE && ProfileSystem.m_profileUser.m_toBaseId == 1), "journey not started");
			_game.home();
		}
	}
}
