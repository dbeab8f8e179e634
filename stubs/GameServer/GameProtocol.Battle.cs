// Stand-in for the game's server: the protocols of the battle screens. It has no master data:
// the events on the list and the enemy areas and rules of a quest are what a test gave the user
// (BATTLE_SET).
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		public const int BATTLE_SET = 9900;

		public sealed partial class User
		{
			public JsonArray Events = new JsonArray();
			public JsonArray QuestAreas = new JsonArray();
			public JsonArray QuestRules = new JsonArray();
		}

		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchBattle( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case BATTLE_SET:	// tests (a control of this stand-in, not a protocol of the game): the events, the areas and rules of quests, and the monsters this user holds
					user.Events = (JsonArray)( param["aEventList"] ?? new JsonArray() ).DeepClone();
					user.QuestAreas = (JsonArray)( param["aArea"] ?? new JsonArray() ).DeepClone();
					user.QuestRules = (JsonArray)( param["aParadeRule"] ?? new JsonArray() ).DeepClone();
					user.Monsters = (JsonArray)( param["aMonsterList"] ?? new JsonArray() ).DeepClone();
					return 0;
				case 2601:	// boss check: the boss of a road of the user's area can be fought; else the roads again
					bool found = false;
					foreach( JsonNode r in user.Area?["aRoute"] as JsonArray ?? new JsonArray() )
					{
						found |= r["bossInfo"] != null && Int( (JsonObject)r["bossInfo"], "bossId" ) == Int( param, "bossId" );
					}
					data["status"] = found;
					data["aRoute"] = found ? new JsonArray() : user.Area?["aRoute"]?.DeepClone() ?? new JsonArray();
					return 0;
				case 2100:	// event list
					data["aEventList"] = user.Events.DeepClone();
					return 0;
				case 3500:	// event boss battle start (a map script's boss)
				case 7808:	// event list battle start: the quest from where the player stands
					user.Journey = new JsonObject { ["toBaseId"] = user.BaseId, ["startIdx"] = 0 };
					Quest( user, data );
					return 0;
				case 3501:	// event boss battle end
				case 7809:	// event list battle end
					if( user.Journey == null ) return ERROR_NO_JOURNEY;
					user.Journey = null;
					user.Gold += Int( param, "gold" );
					JourneyResult( data );
					// the carriage's rank: no exp table here, so it starts and ends at exp 0
					( (JsonObject)data["cart"] )["aExpNext"] = new JsonArray( 0, 0 );
					return 0;
			}
			return null;
		}

		// A parade skip item (the client's item 1004: category 0, id 1004) used: the count the user holds after, kept
		private static int UseSkipItem( User user )
		{
			foreach( JsonNode item in user.Items )
			{
				if( Int( (JsonObject)item, "category" ) != 0 || Int( (JsonObject)item, "id" ) != 1004 ) continue;
				item["num"] = System.Math.Max( Int( (JsonObject)item, "num" ) - 1, 0 );
				return (int)item["num"];
			}
			return 0;
		}

		// The quest of a started journey (user.Journey): no route background here; the carriage
		// moves at the default speed 1; no exp table, so no monster levels up.
		private static void Quest( User user, JsonObject data )
		{
			JsonObject level = new JsonObject { ["world"] = 0, ["area"] = 0, ["base"] = user.BaseId, ["toBase"] = (int)user.Journey["toBaseId"], ["level"] = user.Level };
			data["quest"] = new JsonObject { ["info_path"] = "", ["info_level"] = level, ["aArea"] = user.QuestAreas.DeepClone() };
			data["partyStatus"] = new JsonObject { ["moveSpeed"] = 1 };
			data["aParadeRule"] = user.QuestRules.DeepClone();
			data["aMonsterList"] = user.Monsters.DeepClone();
			JsonArray levelup = new JsonArray();
			foreach( JsonNode m in user.Monsters ) levelup.Add( new JsonObject { ["id"] = m["id"].DeepClone(), ["aLevelup"] = new JsonArray() } );
			data["aLevelup"] = levelup;
		}
	}
}
