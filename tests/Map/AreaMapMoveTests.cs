/*
 * Moves the user between areas on the area map and checks what the game shows afterwards.
 * _intoDungeon builds area 0, whose camp 1 is a move destination to area 1, and area 1 as a
 * dungeon (areaType 1), then taps that camp and waits for the map to show the dungeon. Every test
 * calls _leave in a finally block, which sends area 0 again, puts the profile at world 0, area 0,
 * camp 0 and goes home, so the next test starts there. _resource writes or deletes a data file
 * that the game downloads and then runs the given reload action.
 */
using System.Collections;
using Xunit;

namespace Tests.Map
{
	// Moves of the area map that go through the wing move request (2700), and the quests that its
	// reply brings. .wip until the server stand-in lets DispatchMap answer 2700 (GameProtocol.cs has
	// its own case) and reports the user's area in userData (it sends areaId 0).
	[Collection("engine")]
	public class AreaMapMoveTests
	{
		private readonly CoreGameFixture _game;

		public AreaMapMoveTests(CoreGameFixture game)
		{
			_game = game;
		}

		//! エリア 0 の拠点 1 (種類 5: 行き先) をタップして、エリア 1 (ダンジョン) の拠点 0 へ行き、地図に戻るまで
		private AreaMap _intoDungeon(ArrayList aQuestInfo)
		{
			// Camp 1 has type 5 (destination) and is still linked to camp 0 over route 1.
			Hashtable field = AreaMapJobTests.area(0, AreaMapJobTests.camp(1, 5, 0, 1));
			// Move entry 1 sends the user to world 0, area 1, camp 0.
			field["aMove"] = new ArrayList { new Hashtable { { "id", 1 }, { "worldId", 0 }, { "areaId", 1 }, { "campId", 0 }, { "areaName", "area1" }, { "icon", "" }, { "title", "" } } };
			Hashtable dungeon = AreaMapJobTests.area(1, AreaMapJobTests.camp(1, 1, 0, 1));
			dungeon["areaType"] = 1;
			AreaMap map = AreaMapJobTests.openMap(_game, aQuestInfo, field, dungeon);
			((ButtonBase)CoreGameFixture.field(((ArrayList)CoreGameFixture.field(map, "_aIcon"))[1], "_button")).clickButton(new AsPoint(0, 0));
			// All three must hold together: the profile is in area 1, the map's loaded profile is
			// a dungeon, and the map has returned to PHASE_EXEC.
			Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_areaId == 1
				&& ((AreaProfile)CoreGameFixture.field(map, "_areaProfile")).m_areaType == 1
				&& (int)CoreGameFixture.field(map, "_phase") == AreaMapJobTests.PHASE_EXEC), "not in the dungeon: area " + ProfileSystem.m_profileUser.m_areaId);
			return map;
		}

		//! 次のテストは最初のエリアの拠点 0 から
		private void _leave()
		{
			AreaMapJobTests.giveAreas(_game, null, AreaMapJobTests.area(0, AreaMapJobTests.camp(1, 1, 0, 1)));
			// Resets the profile's location directly, because the areas sent just before do not
			// move the user.
			ProfileSystem.m_profileUser.moveArea(0, 0, 0);
			_game.home();
		}

		[Fact]
		public void goto_camp_takes_the_party_into_the_dungeon()
		{
			try
			{
				_intoDungeon(null);
			}
			finally
			{
				_leave();
			}
		}

		[Fact]
		public void quest_taken_shows_on_its_camp_and_opens_its_details()
		{
			// 受けている移動クエスト: ダンジョンの拠点 1 へ行く (翼の移動の返事で届く)
			Hashtable quest = new Hashtable { { "id", 1 }, { "state", (int)Equest.STATE.eSTATE_UNDER_PROGRESS }, { "phase", 0 }, { "progress", 0 },
				{ "data", new Hashtable { { "questNo", 1 }, { "type", 0 }, { "placeId", new PlaceSpec(0, 0, 0).m_placeId },
					{ "aPhase", new ArrayList { new Hashtable { { "title", "t1" }, { "message", "m1" },
						{ "attain", new Hashtable { { "type", EquestAttainData.ATTAIN_TYPE_MOVE }, { "placeId", new PlaceSpec(0, 1, 1).m_placeId } } } } } } } } };
			// The quest is passed to openMap, so it reaches the game with the area list.
			try
			{
				AreaMap map = _intoDungeon(new ArrayList { quest });
				_game.click("questIconMc");
				// Tapping the quest icon takes the map to phase 310, and closeBtn must bring it
				// back to PHASE_EXEC.
				Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(map, "_phase") == 310), "no quest details");
				_game.click("closeBtn");
				Assert.True(_game.runUntil(() => (int)CoreGameFixture.field(map, "_phase") == AreaMapJobTests.PHASE_EXEC), "map not back: phase " + CoreGameFixture.field(map, "_phase"));
			}
			finally
			{
				_leave();
			}
		}

		//! ゲームがダウンロードするデータのファイルを置き (text が null なら消し)、読み直させる
		private void _resource(string path, string text, System.Action reload)
		{
			string file = System.IO.Path.Combine(ResourceManager.m_resourceRoot, path);
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			// The directory is created even when the file is deleted, and reload runs in both
			// cases.
			if (text != null) System.IO.File.WriteAllText(file, text); else System.IO.File.Delete(file);
			reload();
		}

		[Fact]
		public void wing_flies_the_party_to_a_camp_of_the_list()
		{
			// 翼で行ける拠点の一覧 (ホームが先に読む) と、翼の確認の文 (費用は無いので -1)
			_resource(AreaCampList.FILE_NAME, "<list><camp place=\"" + new PlaceSpec(0, 0, 1).m_placeId + "\" name=\"camp1\"/></list>", () => {
				// The cached list is unloaded before it is preloaded again, so the file written
				// just above is read instead of the old one.
				ResourceManager.getInstance().forceUnload(AreaCampList.FILE_NAME);
				ResourceManager.getInstance().preloadArray(new ArrayList { AreaCampList.FILE_NAME });
			});
			// Message 2771 becomes just its first substituted value, so the confirmation has text
			// to show.
			_resource("message/message_jpn.xml", "<messages><message id=\"2771\" text=\"{0}\"/></messages>", () => MessageManager.getInstance().reinitialize());
			try
			{
				AreaMap map = AreaMapJobTests.openMap(_game, null, AreaMapJobTests.area(0, AreaMapJobTests.camp(1, 1, 0, 1)));
				// The ruler button opens the wing list, camp1Mc picks the listed camp and btn1
				// confirms.
				_game.click("rulerBtnSetMc");
				_game.click("camp1Mc");
				_game.click("btn1");
				// 拠点 1 に着いて、到着の知らせ (PHASE_ARRIVAL_MESSAGE) を出す
				Assert.True(_game.runUntil(() => ProfileSystem.m_profileUser.m_baseId == 1 && (int)CoreGameFixture.field(map, "_phase") == 25), "not flown: phase " + CoreGameFixture.field(map, "_phase"));
			}
			finally
			{
				// Removes the message file and reloads messages, so later tests do not keep the
				// one-line message table.
				_resource("message/message_jpn.xml", null, () => MessageManager.getInstance().reinitialize());
				_leave();
			}
		}
	}
}
