// Stand-in for the game's server: the protocols of the map screens.
// It has no area master: the area map (2600) and the wing move (2700) answer with the camps, roads,
// dungeons, moves and recovery points of the area where the user stands, of the areas the user
// holds, and the wing move with the quests the user has taken; all empty unless a test gave them
// with protocol AREA_SET (a control of this stand-in for tests, not a protocol of the game). The
// event scripts that the login registers are what a test gave with EVENT_INFO_SET.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		public const int AREA_SET = 9600;
		public const int EVENT_INFO_SET = 9601;

		public sealed partial class User
		{
			public JsonArray Areas = new JsonArray();
			public int AreaId;
			// the one of Areas where the user stands (null: none)
			public JsonObject Area
			{
				get
				{
					foreach( JsonNode a in Areas ) if( Int( (JsonObject)a, "id" ) == AreaId ) return (JsonObject)a;
					return null;
				}
			}
			public JsonArray Quests = new JsonArray();
			public JsonArray EventInfos = new JsonArray();	// sent with the login (eventId, triggerId, aParam)
		}

		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchMap( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case AREA_SET:	// tests: the areas (each with its id) and the quests this user holds; the user stands at base 0 of the first
					user.Areas = (JsonArray)( param["aArea"] ?? new JsonArray() ).DeepClone();
					user.AreaId = user.Areas.Count > 0 ? Int( (JsonObject)user.Areas[0], "id" ) : 0;
					user.BaseId = user.ToBaseId = 0;
					user.Quests = (JsonArray)( param["aQuestInfo"] ?? new JsonArray() ).DeepClone();
					return 0;
				case EVENT_INFO_SET:	// tests: the event scripts registered for this user (the login's aEventInfo)
					user.EventInfos = (JsonArray)( param["aEventInfo"] ?? new JsonArray() ).DeepClone();
					return 0;
				case 2600:	// area map
					user.AreaId = Int( param, "areaId" );
					AreaData( user, data );
					return 0;
				case 2700:	// wing move: to base toBp of the area (-1: where a script sends the party, kept)
					if( Int( param, "toBp" ) != -1 )
					{
						user.BaseId = user.ToBaseId = Int( param, "toBp" );
						user.AreaId = Int( param, "toArea" );
					}
					user.Gem -= System.Math.Max( Int( param, "useGem" ), 0 );
					AreaData( user, data );
					data["aQuestInfo"] = user.Quests.DeepClone();
					data["miniMap"] = new JsonObject { ["aRoad"] = new JsonArray() };
					data["itemNum"] = 0;
					return 0;
			}
			return null;
		}

		// The area where the user stands (an empty one if the user holds none by that id)
		private static void AreaData( User user, JsonObject data )
		{
			JsonObject area = user.Area ?? new JsonObject();
			foreach( string key in new[] { "aCamp", "aRoute", "aDungeon", "aMove", "aRecovery" } )
			{
				data[key] = area[key] != null ? area[key].DeepClone() : new JsonArray();
			}
			foreach( string key in new[] { "name", "filename", "campImage" } )
			{
				data[key] = area[key] != null ? area[key].DeepClone() : "";
			}
			data["areaType"] = Int( area, "areaType" );
			data["bgm"] = Int( area, "bgm" );	// the area's music, as given
			data["id"] = user.AreaId;
		}
	}
}
