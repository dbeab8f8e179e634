// Stand-in for the game's server (not the real server): answers each protocol id with a reply built
// from what it was sent and what it keeps per user (a new user on first login, the stored profile
// after). It has no master data: lists it does not keep are answered empty.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		// Error codes of this stand-in.
		public const int ERROR_SESSION = 8001;		// unknown native session
		public const int ERROR_NOT_LOGIN = 8002;	// protocol before login
		public const int ERROR_NO_JOURNEY = 1101;	// journey end without a started journey
		// Purchase end result (in the reply's data): the receipt can't be validated here.
		public const int RESULT_RECEIPT_VALIDATION_ERROR = 6;
		// Control of this stand-in for tests (not a protocol of the game): the items and gold a user holds.
		public const int ITEMS_SET = 9620;

		public sealed partial class User
		{
			public uint InquiryId;
			public string Uuid;
			public bool Created;
			public string Name = "";
			public string MailAddress = "";
			public int Level = 1, Gold, Gem, VipRank, Move = 10, LimitMove = 10, ToBaseId, BaseId;
			public int Protocols;
			public JsonObject Journey;
			public JsonObject Purchase;
			public JsonArray Monsters = new JsonArray();
			public JsonArray Items = new JsonArray();
		}

		// The multiplayer server's address handed out by protocol 7800 (empty: no multiplayer).
		public string MultiPlayUrl = "";

		private readonly object _lock = new object();
		private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
		private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
		private uint _nextInquiryId = 100000001;
		private uint _nextSessionId = 1;

		// Protocol ids and list keys their tasks read, answered empty.
		private static readonly Dictionary<int, string[]> _emptyLists = new Dictionary<int, string[]>
		{
			{ 1000, new[] { "aWingNum" } },
			{ 2100, new[] { "aEventList", "aPreEventList" } },
			{ 2700, new[] { "aGuildRankInfo", "aPassenger", "aQuestInfo", "aWingMove" } },
			{ 3000, new[] { "aAddQuestInfo", "aDecrementItem", "aDelMons", "aPassenger", "aVerifyMons" } },
			{ 5202, new[] { "aBanner", "aExpeditionInfo" } },
			{ 7806, new[] { "aEmoteList" } },
		};

		public static int Now()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public User FindUser( string uuid )
		{
			lock( _lock )
			{
				User user;
				return _users.TryGetValue( uuid, out user ) ? user : null;
			}
		}

		public JsonObject CreateNativeSession( string uuid )
		{
			lock( _lock )
			{
				string id = Guid.NewGuid().ToString( "N" );
				_sessions[id] = uuid;
				if( !_users.ContainsKey( uuid ) ) _users[uuid] = new User { Uuid = uuid };
				JsonObject res = new JsonObject();
				res["sharedSecurityKey"] = Guid.NewGuid().ToString( "N" );
				res["nativeSessionId"] = id;
				return res;
			}
		}

		public JsonObject Handle( JsonObject packet )
		{
			lock( _lock )
			{
				int pid = (int)packet["protocolId"];
				JsonObject param = packet["param"] as JsonObject ?? new JsonObject();
				JsonObject data = new JsonObject();
				data["serverTime"] = Now();
				int error = 0;
				if( pid == 1005 )
				{
					Prelogin( data );
				}
				else
				{
					string uuid;
					string session = (string)packet["nativeSessionId"] ?? "";
					User user = _sessions.TryGetValue( session, out uuid ) ? _users[uuid] : null;
					if( user == null ) error = ERROR_SESSION;
					else if( pid != 1009 && pid != 1000 && !user.Created ) error = ERROR_NOT_LOGIN;
					else if( pid == 1000 && ( user = AccountLogin( session, param, user ) ) == null ) error = ACCOUNT_PASSWORD_INVALID;	// GameProtocol.Menus.cs
					else
					{
						user.Protocols++;
						error = Dispatch( pid, param, user, data );
					}
				}
				JsonObject reply = new JsonObject();
				reply["errorCode"] = error;
				reply["data"] = data;
				return reply;
			}
		}

		private void Prelogin( JsonObject data )
		{
			JsonObject status = new JsonObject();
			status["serverTime"] = Now();
			status["aSystemSwitch"] = new JsonArray();
			status["bNetRetryCancelToTitle"] = true;	// the error and retry dialogs offer the way back to the title
			data["systemStatus"] = status;
			data["waitingSec"] = 0;
			data["sessionId"] = _nextSessionId++;
			data["nativeToken"] = Guid.NewGuid().ToString( "N" );
			data["firstResourceVer"] = 0;
		}

		private int Dispatch( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case 1009:	// native session update
					data["newGame"] = !user.Created;
					return 0;
				case 1000:	// login: a new user on first login, the stored one after
					if( !user.Created )
					{
						user.Created = true;
						user.InquiryId = _nextInquiryId++;
					}
					FullProfile( user, data );
					data["resumeType"] = 0;
					data["aSystemSwitch"] = new JsonArray();
					data["aEventInfo"] = user.EventInfos.DeepClone();	// GameProtocol.Map.cs
					break;
				case 1001:	// user name
					user.Name = (string)param["name"] ?? "";
					break;
				case 1010:	// journey start
					user.Journey = new JsonObject { ["toBaseId"] = Int( param, "toBaseId" ), ["startIdx"] = Int( param, "startIdx" ) };
					data["aMonsterList"] = user.Monsters.DeepClone();
					data["bSkipParade"] = false;
					data["skipItemNum"] = Int( param, "bUseSkipItem" ) != 0 ? UseSkipItem( user ) : -1;	// -1: no skip item used (the client reads it as JSON null)
					Quest( user, data );
					break;
				case 1011:	// journey end
					if( user.Journey == null ) return ERROR_NO_JOURNEY;
					if( Int( param, "questResult" ) == 0 ) user.BaseId = (int)user.Journey["toBaseId"];	// won: at the new camp
					user.ToBaseId = user.BaseId;
					user.Journey = null;
					user.Gold += Int( param, "gold" );
					JourneyResult( data );
					break;
				case 1015:	// monster nick
					data["bResult"] = true;
					break;
				case 2921:	// purchase start: kept until the end step
					user.Purchase = (JsonObject)param.DeepClone();
					data["result"] = 0;
					data["bridgeTransId"] = Guid.NewGuid().ToString( "N" );
					break;
				case 2922:	// purchase end: there is no store here to validate a receipt against
					user.Purchase = null;
					data["result"] = RESULT_RECEIPT_VALIDATION_ERROR;
					data["gem"] = new JsonObject { ["total"] = user.Gem, ["pay"] = 0, ["free"] = user.Gem };
					data["money"] = user.Gem;
					data["vipRank"] = user.VipRank;
					break;
				case 1050:	// home
					data["mailBoxUnreadCount"] = 0;
					data["mailBoxReadUnreceiveCount"] = 0;
					data["informationUnreadCount"] = 0;
					data["bPlantCompletion"] = false;
					data["bMailRegist"] = user.MailAddress.Length > 0;
					break;
				case ITEMS_SET:	// tests: the items (the login reply's aItemList form) and the gold this user holds
					if( param.ContainsKey( "aItemList" ) ) user.Items = (JsonArray)param["aItemList"].DeepClone();
					if( param.ContainsKey( "gold" ) ) user.Gold = Int( param, "gold" );
					break;
				case 5901:	// monster couple in
					data["totalMonster"] = user.Monsters.Count;
					break;
				default:	// each part's protocols (GameProtocol.<Part>.cs): null when not theirs
					int? part = DispatchBattle( pid, param, user, data ) ?? DispatchMap( pid, param, user, data ) ?? DispatchMonsters( pid, param, user, data )
						?? DispatchMenus( pid, param, user, data ) ?? DispatchMulti( pid, param, user, data );
					if( part > 0 ) return part.Value;
					break;
			}
			// What every reply of this stand-in holds.
			if( !data.ContainsKey( "aMonsterList" ) ) data["aMonsterList"] = user.Monsters.DeepClone();
			if( !data.ContainsKey( "userData" ) ) data["userData"] = UserData( user );
			if( !data.ContainsKey( "gem" ) && ( pid == 1050 || pid == 1010 || pid == 2700 ) ) data["gem"] = user.Gem;
			data["gold"] = user.Gold;
			string[] lists;
			if( _emptyLists.TryGetValue( pid, out lists ) )
			{
				foreach( string key in lists ) if( !data.ContainsKey( key ) ) data[key] = new JsonArray();
			}
			// Values the client set are confirmed back under the same key.
			foreach( KeyValuePair<string, JsonNode> kv in param )
			{
				if( !data.ContainsKey( kv.Key ) && kv.Value is JsonValue ) data[kv.Key] = kv.Value.DeepClone();
			}
			return 0;
		}

		private static int Int( JsonObject o, string key )
		{
			JsonNode n = o[key];
			if( n == null ) return 0;
			if( n is JsonValue v )
			{
				int i;
				if( v.TryGetValue( out i ) ) return i;
				bool b;
				if( v.TryGetValue( out b ) ) return b ? 1 : 0;
				string s;
				if( v.TryGetValue( out s ) && int.TryParse( s, out i ) ) return i;
			}
			return 0;
		}

		// A carriage part: an item of the carriage category (2) of the client's item master (item/item_cart.xml)
		private static JsonObject Part( int id )
		{
			return new JsonObject { ["category"] = 2, ["id"] = id };
		}

		private static JsonObject UserData( User user )
		{
			JsonObject u = new JsonObject();
			u["name"] = user.Name;
			u["level"] = user.Level;
			u["gold"] = user.Gold;
			u["move"] = user.Move;
			u["limitMove"] = user.LimitMove;
			u["moveRecoverTime"] = Now() + Math.Max( 0, user.LimitMove - user.Move ) * 300;	// when the stamina is full (moveHealSec a point)
			u["moveHealSec"] = 300;
			u["entryMax"] = 0;
			u["monsterMax"] = 100;	// box sizes of this stand-in
			u["equipMax"] = 100;
			u["cost"] = 0;
			u["toBaseId"] = user.ToBaseId;
			u["worldId"] = 0;
			u["areaId"] = user.AreaId;
			u["baseId"] = user.BaseId;
			u["carriage"] = new JsonObject { ["proof"] = Part( 3 ), ["carriar"] = Part( 1 ), ["wheel"] = Part( 2 ) };	// a new user's carriage: parts 1 to 3
			return u;
		}

		private static void FullProfile( User user, JsonObject data )
		{
			data["inquiryId"] = user.InquiryId;
			data["mailAddress"] = user.MailAddress;
			data["userData"] = UserData( user );
			data["vipRank"] = user.VipRank;
			data["aItemList"] = user.Items.DeepClone();
			data["aEquipItem"] = user.Equips.DeepClone();	// GameProtocol.Monsters.cs
			data["aEquippedId"] = EquippedIds( user );
			data["aMonsterList"] = user.Monsters.DeepClone();
			data["totalMonster"] = user.Monsters.Count;
			data["miniMap"] = new JsonObject { ["aRoad"] = new JsonArray() };
			data["aGameSetting"] = new JsonArray();
			data["team"] = TeamEntry( user );	// GameProtocol.Menus.cs
		}

		private static void JourneyResult( JsonObject data )
		{
			data["exp"] = 0;
			data["rank"] = 0;
			data["bScout"] = false;
			data["cart"] = new JsonObject { ["aExpNext"] = new JsonArray( 0, 0 ), ["level"] = 1, ["cost"] = 0, ["entryMax"] = 0, ["move"] = 0 };
			foreach( string key in new[] { "aLevelUpMonster", "aGetItem", "aTreasure", "aTreasureEffect", "aGetEquip", "aDeadMonster" } )
			{
				data[key] = new JsonArray();
			}
		}
	}
}
