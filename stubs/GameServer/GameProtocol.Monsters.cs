// Stand-in for the game's server: the protocols of the monsters screens (synthesis, skill synthesis,
// rank-up, equipment, status update, reference book, expedition) and of selling and using items. Answers from what
// the client sends and what the user holds; there is no master data (experience tables, offers,
// rates, prices), so those lists are empty and the numbers that come from them are 0 unless a test
// gave them. Controls of this stand-in for tests, not protocols of the game, each kept per user:
// MONSTERS_SET the monsters held, EXPEDITIONS_SET the expedition offers, SKILL_SYNTHESIZE_SET the
// skill synthesis rates (per skill, per supporter rank), EQUIPS_SET the equipment held,
// ITEM_PARAMS_SET each item's sell price and the stamina it gives.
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
		// Error code: an item or equipment the user does not hold (so many of).
		public const int ERROR_NO_ITEM = 2392;
		public const int MONSTERS_SET = 9610;
		public const int EXPEDITIONS_SET = 9611;
		public const int SKILL_SYNTHESIZE_SET = 9612;
		public const int EQUIPS_SET = 9613;
		public const int ITEM_PARAMS_SET = 9614;

		public sealed partial class User
		{
			public JsonArray Expeditions = new JsonArray();
			public JsonObject SkillSynthesize = new JsonObject { ["aSkillSynthesizeParam"] = new JsonArray(), ["aSupportParam"] = new JsonArray() };
			public JsonArray Equips = new JsonArray();
			public JsonArray ItemParams = new JsonArray();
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
				case SKILL_SYNTHESIZE_SET:	// tests: {aSkillSynthesizeParam: [{skillId, synthesizeValue}], aSupportParam: [{id (rank), addValue}]}
					user.SkillSynthesize = (JsonObject)param.DeepClone();
					return 0;
				case EQUIPS_SET:	// tests: the equipment held (the login reply's aEquipItem form)
					user.Equips = (JsonArray)param["aEquipItem"].DeepClone();
					return 0;
				case ITEM_PARAMS_SET:	// tests: [{category, id, sell, stamina}]
					user.ItemParams = (JsonArray)param["aItemParam"].DeepClone();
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
						data["aSkillSynthesizeParam"] = user.SkillSynthesize["aSkillSynthesizeParam"].DeepClone();
						data["aSupportParam"] = user.SkillSynthesize["aSupportParam"].DeepClone();
					}
					return 0;
				case 6500:	// skill synthesis: the instructor and the supporters go; by the kept rates the base learns the instructor's skill of the slot
				{
					JsonObject mons = FindMonster( user, Int( param, "baseId" ) );
					JsonObject teacher = FindMonster( user, Int( param, "addId" ) );
					JsonArray aSupporter = param["aSupporterId"] as JsonArray ?? new JsonArray();
					int slot = Int( param, "slot" );
					JsonObject skill = null;
					foreach( JsonNode k in ( teacher == null ) ? new JsonArray() : (JsonArray)teacher["aSkill"] )
					{
						if( Int( (JsonObject)k, "slot" ) == slot ) skill = (JsonObject)k;
					}
					if( mons == null || teacher == null || teacher == mons || skill == null || Int( skill, "id" ) < 0 ) return ERROR_NO_MONSTER;
					double per = Rate( (JsonArray)user.SkillSynthesize["aSkillSynthesizeParam"], "skillId", Int( skill, "id" ), "synthesizeValue" )
						* Math.Min( Math.Max( Int( teacher, "breedGeneration" ) - 1, 0 ) + 1, Int( param, "coupleMax" ) + 1 );
					foreach( JsonNode id in aSupporter )
					{
						JsonObject add = FindMonster( user, (int)id );
						if( add == null || add == mons || add == teacher ) return ERROR_NO_MONSTER;
						per += Rate( (JsonArray)user.SkillSynthesize["aSupportParam"], "id", Int( add, "rank" ), "addValue" );
					}
					user.Monsters.Remove( teacher );
					foreach( JsonNode id in aSupporter ) user.Monsters.Remove( FindMonster( user, (int)id ) );
					bool bResult = Random.Shared.NextDouble() * 100 < per;
					if( bResult )
					{
						foreach( JsonNode k in (JsonArray)mons["aSkill"] )
						{
							if( Int( (JsonObject)k, "slot" ) == slot ) ( (JsonObject)k )["id"] = Int( skill, "id" );
						}
					}
					data["bResult"] = bResult;
					data["monster"] = mons.DeepClone();
					return 0;
				}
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
					if( pid == 2902 )
					{
						// 0 takes the equipment off
						if( Int( param, "equipId" ) != 0 && FindEquip( user, Int( param, "equipId" ) ) == null ) return ERROR_NO_ITEM;
						mons["equipUniqueId"] = Int( param, "equipId" );
					}
					data["monster"] = mons.DeepClone();
					data["aItem"] = new JsonArray();
					return 0;
				}
				case 1051:	// status update: each monster's strategy and skill permits (by skill index) are kept
				{
					JsonArray aStatus = param["aMonster"] as JsonArray ?? new JsonArray();
					foreach( JsonNode st in aStatus )
					{
						if( FindMonster( user, Int( (JsonObject)st, "id" ) ) == null ) return ERROR_NO_MONSTER;
					}
					foreach( JsonNode st in aStatus )
					{
						JsonObject mons = FindMonster( user, Int( (JsonObject)st, "id" ) );
						mons["strategy"] = Int( (JsonObject)st, "strategy" );
						if( !( mons["aPermitSkill"] is JsonArray ) ) mons["aPermitSkill"] = new JsonArray();
						JsonArray aPermit = (JsonArray)mons["aPermitSkill"];
						JsonArray aIdx = (JsonArray)st["skillPermit"]["aSkillIdx"], aOn = (JsonArray)st["skillPermit"]["aPermit"];
						for( int i = 0; i < aIdx.Count; i++ )
						{
							while( aPermit.Count <= (int)aIdx[i] ) aPermit.Add( false );
							aPermit[(int)aIdx[i]] = (bool)aOn[i];
						}
					}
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
				case 2900:	// item sale (type 1): the count goes down, the gold up by the kept price
				case 1709:	// stamina item: the count goes down, the stamina up by the kept value of each
				{
					int category = ( pid == 2900 ) ? Int( param, "category" ) : 0;
					int id = Int( param, ( pid == 2900 ) ? "id" : "itemId" ), num = Int( param, ( pid == 2900 ) ? "num" : "itemNum" );
					JsonObject held = null;
					foreach( JsonNode i in user.Items )
					{
						if( Int( (JsonObject)i, "category" ) == category && Int( (JsonObject)i, "id" ) == id ) held = (JsonObject)i;
					}
					if( held == null || num <= 0 || Int( held, "num" ) < num || ( pid == 2900 && Int( param, "type" ) != 1 ) ) return ERROR_NO_ITEM;
					held["num"] = Int( held, "num" ) - num;
					JsonObject price = null;
					foreach( JsonNode p in user.ItemParams )
					{
						if( Int( (JsonObject)p, "category" ) == category && Int( (JsonObject)p, "id" ) == id ) price = (JsonObject)p;
					}
					int value = ( price == null ) ? 0 : Int( price, ( pid == 2900 ) ? "sell" : "stamina" ) * num;
					if( pid == 2900 )
					{
						user.Gold += value;
						data["aDealingItem"] = new JsonArray( new JsonObject { ["category"] = category, ["id"] = id, ["num"] = Int( held, "num" ) } );
					}
					else
					{
						user.Move += value;
						data["itemNum"] = Int( held, "num" );
						data["move"] = user.Move;
						data["recoverVal"] = value;
					}
					return 0;
				}
				default:
					return null;
			}
		}

		private static JsonObject FindEquip( User user, int uniqueId )
		{
			foreach( JsonNode e in user.Equips )
			{
				if( Int( (JsonObject)e, "uniqueId" ) == uniqueId ) return (JsonObject)e;
			}
			return null;
		}

		// The equipment worn, for the login reply.
		private static JsonArray EquippedIds( User user )
		{
			JsonArray aId = new JsonArray();
			foreach( JsonNode m in user.Monsters )
			{
				if( Int( (JsonObject)m, "equipUniqueId" ) > 0 ) aId.Add( Int( (JsonObject)m, "equipUniqueId" ) );
			}
			return aId;
		}

		// The value of the entry whose key is id in a list of rates (0 when there is none).
		private static double Rate( JsonArray aRate, string key, int id, string valueKey )
		{
			foreach( JsonNode r in aRate )
			{
				if( Int( (JsonObject)r, key ) == id ) return (double)r[valueKey];
			}
			return 0;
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
