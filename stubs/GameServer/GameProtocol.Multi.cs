// Stand-in for the game's server: the protocols of the multi screens (78xx).
// It has no master data: the multiplayer quests on offer are read from GAME_MULTI_QUESTS (a JSON
// array of quests as the client reads them; none when unset). The rooms are the room server's
// (MultiPlayUrl): a room code is looked up there (GET rooms/ID, rooms?eventId=N). The emotes a user
// owns and its emote sets are given by tests with EMOTES_SET (a control, not a protocol of the game).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		private static readonly string _multiQuests = Environment.GetEnvironmentVariable( "GAME_MULTI_QUESTS" ) ?? "[]";
		private static readonly HttpClient _roomServer = new HttpClient();
		public const int EMOTES_SET = 9700;

		public sealed partial class User
		{
			// the emote sets: 0 in the lobby, 1 in the battle
			public JsonArray MultiEmotes = new JsonArray { new JsonObject { ["type"] = 0, ["aEmoteId"] = new JsonArray() }, new JsonObject { ["type"] = 1, ["aEmoteId"] = new JsonArray() } };
			// the emotes owned ({id, getDate}) and when their list was last opened
			public JsonArray MultiEmoteOwned = new JsonArray();
			public int MultiEmoteOpenDate;
			// the monster taken into multiplayer (-1: none chosen)
			public int MultiMonsterId = -1;
			public JsonArray BlackList = new JsonArray();
			public int MultiEventId;
		}

		// The parade a host started (7802), by the host's inquiry id: the guests ask for it (7817)
		private readonly Dictionary<string, JsonObject> _parades = new Dictionary<string, JsonObject>();

		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchMulti( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case 7806:	// quest list, with the emote sets the user holds
					data["aEventList"] = JsonNode.Parse( _multiQuests );
					data["aPreList"] = new JsonArray();
					data["aEmoteList"] = user.MultiEmotes.DeepClone();
					break;
				case 7800:	// multiplayer prelogin: the multiplayer server's address, a connection token and the monster chosen (-1: none, or no longer held)
					data["result"] = MultiPlayUrl.Length > 0 ? 0 : 1;
					data["url"] = MultiPlayUrl;
					data["token"] = Guid.NewGuid().ToString( "N" );
					data["cryptKey"] = (uint)Guid.NewGuid().GetHashCode();
					data["monsId"] = FindMonster( user, user.MultiMonsterId ) != null ? user.MultiMonsterId : -1;
					break;
				case 7816:	// the monster the user takes into multiplayer
					user.MultiMonsterId = Int( param, "monsterId" );
					break;
				case 7819:	// the emotes owned, and when the list was opened before
					data["aEmoteList"] = user.MultiEmoteOwned.DeepClone();
					data["lastOpenDate"] = user.MultiEmoteOpenDate;
					user.MultiEmoteOpenDate = Now();
					break;
				case 7820:	// emote sets changed: the sets sent, by type
				case EMOTES_SET:	// tests: the emotes this user owns (7819's form) and its sets (7820's form)
					if( param["aEmoteList"] is JsonArray owned ) user.MultiEmoteOwned = (JsonArray)owned.DeepClone();
					foreach( JsonNode set in param["aSetList"] as JsonArray ?? new JsonArray() )
					{
						for( int i = user.MultiEmotes.Count - 1; i >= 0; i-- ) if( (int)user.MultiEmotes[i]["type"] == (int)set["type"] ) user.MultiEmotes.RemoveAt( i );
						user.MultiEmotes.Add( set.DeepClone() );
					}
					break;
				case 7818:	// black list: the users added
					foreach( JsonNode id in param["aUserId"] as JsonArray ?? new JsonArray() ) user.BlackList.Add( id.DeepClone() );
					break;
				case 7810:	// room code: the room server's room
				case 7811:	// a random room of the quest (eventId -1: any)
				{
					JsonObject room = _findRoom( pid == 7810 ? "rooms/" + (string)param["code"] : "rooms?eventId=" + Int( param, "eventId" ) );
					data["serverState"] = 0;
					data["result"] = room != null ? 0 : 1;
					if( room != null )
					{
						data["roomId"] = room["roomId"].DeepClone();
						data["eventId"] = room["eventId"].DeepClone();
					}
					break;
				}
				case 7815:	// room create check: the quest of the room the user makes
					user.MultiEventId = Int( param, "eventId" );
					break;
				case 7802:	// parade start (host): the quest's areas and each player's monster, in the room's order
				{
					JsonArray mons = new JsonArray();
					JsonArray ids = param["aInquiryId"] as JsonArray ?? new JsonArray();
					JsonArray uniq = param["aUniqueId"] as JsonArray ?? new JsonArray();
					List<int> emotes = new List<int>();	// the battle sets of all the players
					for( int i = 0; i < ids.Count && i < uniq.Count; i++ )
					{
						User player = null;
						foreach( User u in _users.Values ) if( u.InquiryId.ToString() == ids[i].ToString() ) player = u;
						JsonObject m = player != null ? FindMonster( player, (int)uniq[i] ) : null;
						if( m == null ) { data["result"] = 1; return 0; }
						mons.Add( m.DeepClone() );
						foreach( JsonNode e in _emoteSet( player, 1 ).AsArray() ) if( !emotes.Contains( (int)e ) ) emotes.Add( (int)e );
					}
					JsonArray areas = (JsonArray)_pickedQuest( user )?["aArea"]?.DeepClone() ?? new JsonArray();
					JsonObject level = new JsonObject { ["world"] = 0, ["area"] = 0, ["base"] = user.BaseId, ["toBase"] = user.BaseId, ["level"] = user.Level };
					JsonObject parade = new JsonObject { ["quest"] = new JsonObject { ["info_path"] = "", ["info_level"] = level, ["aArea"] = areas },
						["partyStatus"] = new JsonObject { ["moveSpeed"] = 1 }, ["aMonsterList"] = mons,
						["aEmoteIdList"] = new JsonArray( emotes.ConvertAll( e => (JsonNode)e ).ToArray() ) };
					_parades[user.InquiryId.ToString()] = parade;
					foreach( var kv in parade ) data[kv.Key] = kv.Value.DeepClone();
					break;
				}
				case 7817:	// parade data (guest): the host's parade
				{
					JsonObject parade;
					if( !_parades.TryGetValue( (string)param["hostInquiryId"] ?? "", out parade ) ) { data["result"] = 1; break; }
					foreach( var kv in parade ) data[kv.Key] = kv.Value.DeepClone();
					break;
				}
				case 7814:	// parade start check (the host's): the host's client takes the quest's stamina when it answers, so the host spends it here
					if( _pickedQuest( user ) != null ) user.Move -= Int( _pickedQuest( user ), "stamina" );
					break;
				case 7813:	// room lock
				case 7823:	// room closed by the host
					break;
				case 7803:	// parade end (host)
				case 7804:	// the guest's result
					JourneyResult( data );
					// the multi rank: no rank thresholds without master data, so nothing gained and the rank capped
					data["lvUpMulti"] = new JsonObject { ["exp"] = 0, ["aExpNext"] = new JsonArray( 0, 0 ), ["level"] = 0, ["limitLv"] = 0 };
					break;
				default:
					return null;
			}
			if( !data.ContainsKey( "result" ) ) data["result"] = 0;
			return 0;
		}

		// The multiplayer quest the user picked for its room (7815), null when none is on offer
		private static JsonObject _pickedQuest( User user )
		{
			foreach( JsonNode q in JsonNode.Parse( _multiQuests ).AsArray() ) if( (int)q["eventId"] == user.MultiEventId ) return q.AsObject();
			return null;
		}

		private static JsonNode _emoteSet( User user, int type )
		{
			foreach( JsonNode set in user.MultiEmotes ) if( (int)set["type"] == type ) return set["aEmoteId"].DeepClone();
			return new JsonArray();
		}

		// The room server's answer, null when it has no such room (or no room server is set)
		private JsonObject _findRoom( string path )
		{
			if( MultiPlayUrl.Length == 0 ) return null;
			try
			{
				HttpResponseMessage res = _roomServer.GetAsync( MultiPlayUrl + path ).Result;
				return res.IsSuccessStatusCode ? JsonNode.Parse( res.Content.ReadAsStringAsync().Result ) as JsonObject : null;
			}
			catch( Exception ) { return null; }
		}
	}
}
