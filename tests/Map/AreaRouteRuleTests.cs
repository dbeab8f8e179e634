/*
 * Builds an AreaProfile with camps 3, 5 and 6, where route 7 joins camps 3 and 5 and route 8 joins
 * camps 5 and 6. It checks that getRouteProfileFormToBaseId finds the shared route in either
 * direction, and that it returns null for camps with no direct road and for a camp paired with
 * itself.
 */
using System.Collections;
using Xunit;

namespace Tests.Map
{
	[Collection("engine")]
	public class AreaRouteRuleTests
	{
		/// <summary>
		/// Same (camp, route) pairing as AreaMapJobTests.camp, but every camp has type 2.
		/// </summary>
		private static Hashtable Camp(int id, params int[] connect)
		{
			ArrayList aConnect = new ArrayList();
			for (int i = 0; i + 1 < connect.Length; i += 2) {
				aConnect.Add(new Hashtable { { "id", connect[i] }, { "routeId", connect[i + 1] }, { "condition", 1 } });
			}
			return new Hashtable { { "id", id }, { "name", "camp" + id }, { "condition", 1 }, { "type", 2 }, { "aConnect", aConnect }, { "icon", "camp.swf" } };
		}

		[Fact]
		public void RoadJoinsItsTwoCampsInEitherDirection()
		{
			AreaProfile area = new AreaProfile();
			area.setProfile(new Hashtable {
				{ "id", 1 }, { "name", "area" }, { "filename", "w01_area.swf" }, { "campImage", "camp.swf" },
				{ "aCamp", new ArrayList { Camp(3, 5, 7), Camp(5, 3, 7, 6, 8), Camp(6, 5, 8) } },
				{ "aRoute", new ArrayList { new Hashtable { { "id", 7 } }, new Hashtable { { "id", 8 }, { "bossInfo", null } } } },
				{ "aDungeon", new ArrayList() }, { "aMove", new ArrayList() }, { "aRecovery", new ArrayList() },
			});
			// setProfile は道の XML の読み込みを頼む: 他のテストのフレームに残さない
			ResourceManager.getInstance().forceUnload(Printf.printf("map/AreaMap/area_%02d_%02d.xml", ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId));
			Assert.Equal(7, area.getRouteProfileFormToBaseId(3, 5).m_id);
			Assert.Equal(7, area.getRouteProfileFormToBaseId(5, 3).m_id);
			Assert.Equal(8, area.getRouteProfileFormToBaseId(6, 5).m_id);
			Assert.Null(area.getRouteProfileFormToBaseId(3, 6));
			Assert.Null(area.getRouteProfileFormToBaseId(3, 3));
		}
	}
}
