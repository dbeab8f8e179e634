// Stand-in for the game's server: the protocols of the monsters screens (synthesis, skill synthesis,
// rank-up, equipment, reference book, expedition). Answers from what the client sends and the
// monsters the user holds; there is no master data (experience tables, offers, rates), so those
// lists are empty and the numbers that come from them are 0. The monsters a user holds are set by
// tests with protocol MONSTERS_SET, the expedition offers it makes with EXPEDITIONS_SET (controls of
// this stand-in for tests, not protocols of the game).
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		// Error code: a monster id the user does not hold.
		public const int ERROR_NO_MONSTER = 2390;
		// Error code: no such expedition offer, or not enough gold for it.
		public const int ERROR_NO_EXPEDITION = 2391;
		public const int MONSTERS_SET = 9610;
		public const int EXPEDITIONS_SET = 9611;

		public sealed partial class User
		{
			public JsonArray Expeditions = new JsonArray();
		}

		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchMonsters( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case MONSTERS_SET:	// tests: the monsters this user holds (the profile's table form)
					user.Monsters = (JsonArray)param["aMonster"].DeepClone();
					return 0;
				case EXPEDITIONS_SET:	// tests: the expedition offers made to this user
					user.Expeditions = (JsonArray)param["aExpeditionInfo"].DeepClone();
					return 0;
				case 2301:	// monster synthesis in: the monsters only when asked for
				case 6501:	// skill synthesis in
					if( !param.ContainsKey( "bAllMonster" ) ) data["aMonsterList"] = null;
					if( pid == 2301 )
					{
						// an experience table per curve (the rank) of the monsters held: no levels are known here
						JsonArray aExpTable = new JsonArray();
						System.Collections.Generic.HashSet<int> ranks = new System.Collections.Generic.HashSet<int>();
						foreach( JsonNode m in user.Monsters )
						{
							int rank = Int( (JsonObject)m, "rank" );
							if( ranks.Add( rank ) ) aExpTable.Add( new JsonObject { ["id"] = rank, ["aExp"] = new JsonArray( 0 ) } );
						}
						data["aExpTable"] = aExpTable;
					}
					else
					{
						data["aSkillSynthesizeParam"] = new JsonArray();
						data["aSupportParam"] = new JsonArray();
					}
					return 0;
				case 2300:	// monster synthesis: the materials go, the base stays
				{
					JsonObject mons = FindMonster( user, Int( param, "baseId" ) );
					JsonArray aAdd = param["aAddId"] as JsonArray ?? new JsonArray();
					if( mons == null || aAdd.Count == 0 ) return ERROR_NO_MONSTER;
					foreach( JsonNode id in aAdd )
					{
						JsonObject add = FindMonster( user, (int)id );
						if( add == null || add == mons ) return ERROR_NO_MONSTER;
					}
					foreach( JsonNode id in aAdd ) user.Monsters.Remove( FindMonster( user, (int)id ) );
					// the client's rates are confirmed back as they were sent (no campaign here)
					data["bEventRatioValid"] = true;
					data["bTeamRatioValid"] = true;
					data["bGreatSuccess"] = false;
					data["monster"] = mons.DeepClone();
					data["levelUpMonster"] = LevelUp( mons, 0 );
					return 0;
				}
				case 2310:	// rank-up: the monster as it is held
				case 2902:	// equipment set
				{
					JsonObject mons = FindMonster( user, Int( param, "monsId" ) );
					if( mons == null ) return ERROR_NO_MONSTER;
					if( pid == 2902 ) mons["equipId"] = Int( param, "equipId" );
					data["monster"] = mons.DeepClone();
					data["aItem"] = new JsonArray();
					return 0;
				}
				case 4100:	// reference book: one entry per species the user holds
				{
					JsonArray aMonster = new JsonArray();
					System.Collections.Generic.HashSet<int> seen = new System.Collections.Generic.HashSet<int>();
					foreach( JsonNode m in user.Monsters )
					{
						int species = Int( (JsonObject)m, "speciesId" );
						if( seen.Add( species ) ) aMonster.Add( new JsonObject { ["id"] = species, ["bScout"] = true, ["bNew"] = false } );
					}
					data["aMonster"] = aMonster;
					return 0;
				}
				case 5202:	// expedition top: the offers made to the user, no banners
					data["aExpeditionInfo"] = user.Expeditions.DeepClone();
					data["gem"] = new JsonObject { ["total"] = user.Gem, ["pay"] = 0, ["free"] = user.Gem };
					return 0;
				case 5206:	// expedition offers viewed
					return 0;
				case 5201:	// expedition: one scout (ten when repeated) out of the offer's monsters, for the offer's gold
				{
					JsonObject offer = null;
					foreach( JsonNode e in user.Expeditions )
					{
						if( Int( (JsonObject)e, "id" ) == Int( (JsonObject)param["expeditionInfo"], "id" ) ) offer = (JsonObject)e;
					}
					JsonArray aOffered = ( offer == null ) ? null : offer["aMonster"] as JsonArray;
					int num = ( Int( param, "bRepeat" ) != 0 ) ? 10 : 1;
					int price = ( offer == null ) ? 0 : Int( offer, "gold" ) * num;
					if( aOffered == null || aOffered.Count == 0 || user.Gold < price ) return ERROR_NO_EXPEDITION;
					user.Gold -= price;
					JsonArray aScout = new JsonArray();
					for( int i = 0; i < num; i++ )
					{
						JsonObject pick = (JsonObject)aOffered[Random.Shared.Next( aOffered.Count )];
						int id = 1;
						foreach( JsonNode m in user.Monsters ) id = Math.Max( id, Int( (JsonObject)m, "id" ) + 1 );
						JsonObject mons = new JsonObject { ["id"] = id, ["speciesId"] = Int( pick, "speciesId" ), ["rank"] = Int( pick, "rank" ), ["level"] = 1, ["levelMax"] = 99,
							["nowHp"] = 1, ["HP"] = 1, ["aSkill"] = new JsonArray(), ["aTrait"] = new JsonArray(), ["aParameterDetail"] = new JsonArray( new JsonObject { ["level"] = 1, ["HP"] = 1 } ) };
						user.Monsters.Add( mons );
						aScout.Add( new JsonObject { ["mons"] = mons.DeepClone(), ["futureStatus"] = new JsonObject() } );
					}
					data["aScout"] = aScout;
					data["bridgeResult"] = 0;
					data["expeditionResult"] = 0;
					data["gem"] = new JsonObject { ["total"] = user.Gem, ["pay"] = 0, ["free"] = user.Gem };
					return 0;
				}
				default:
					return null;
			}
		}

		private static JsonObject FindMonster( User user, int id )
		{
			foreach( JsonNode m in user.Monsters )
			{
				if( Int( (JsonObject)m, "id" ) == id ) return (JsonObject)m;
			}
			return null;
		}

		// What a monster gained (ProfileMonsterLevelup): one synthesis more, no experience table here.
		private static JsonObject LevelUp( JsonObject mons, int exp )
		{
			JsonObject up = new JsonObject { ["id"] = Int( mons, "id" ), ["exp"] = exp, ["aExpNext"] = new JsonArray(), ["synthe"] = 1 };
			foreach( string key in new[] { "level", "HP", "MP", "Atk", "Def", "Int", "Agl", "rank", "maxLevel" } ) up[key] = 0;
			return up;
		}
	}
}
