// Stand-in for the game's server: the protocols of the menus screens (account, shop age, player
// profile and titles, character icons, teams, mailbox, missions, news, gem packs, campaign
// information with the login bonus, VIP and daily missions). Answered from what the client sends and
// what the user holds; the lists that come from the real server's master data or its operators
// (titles, icons, mails and presents, missions, news, gem packs, the login bonus sheet, the VIP rank
// table) are what a test gave the user with the controls below (empty until given); age brackets
// and daily missions are empty.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		// Results of the account requests (the client's NetError).
		public const int ACCOUNT_MAIL_RULE = 1, ACCOUNT_MAIL_DUPLICATED = 2, ACCOUNT_PASSWORD_INVALID = 3;
		// Controls of this stand-in for tests (not protocols of the game): each gives the user a list
		// (or the bonus sheet) under the key its protocol answers it with.
		public const int TITLES_SET = 9800, ICONS_SET = 9801, MAILS_SET = 9802, MISSIONS_SET = 9803, NEWS_SET = 9804,
			GEM_PACKS_SET = 9805, LOGIN_BONUS_SET = 9806, VIP_RANKS_SET = 9807;
		// Control for tests: the user's stamina now (move; nothing here spends it)
		public const int STAMINA_SET = 9808;
		// Error of the profile request (3800) for a player this server does not know.
		public const int ERROR_NO_PLAYER = 3890;

		public sealed partial class User
		{
			public string Password = "";
			public string Introduction = "";
			public int TitleId = -1, CharacterIconId, Age, MailAdded;	// -1: no title
			public int LoginBonusDays, LoginBonusMonth;	// days of the month signed (bit day-1)
			public Dictionary<int, JsonObject> Given = new Dictionary<int, JsonObject>();	// by control
		}

		// What the user was given by a control, under the key (a copy; else none, or an empty list)
		private static JsonNode Given( User user, int control, string key, JsonNode none = null )
		{
			JsonObject given;
			return user.Given.TryGetValue( control, out given ) && given[key] != null ? given[key].DeepClone() : none ?? new JsonArray();
		}

		// The given mails whose id the client sent (mailIdx, or each of aMailIdx)
		private static List<JsonObject> Mails( User user, JsonObject param )
		{
			List<int> aId = new List<int>();
			if( param.ContainsKey( "mailIdx" ) ) aId.Add( Int( param, "mailIdx" ) );
			foreach( JsonNode id in param["aMailIdx"] as JsonArray ?? new JsonArray() ) aId.Add( (int)id );
			List<JsonObject> aMail = new List<JsonObject>();
			JsonObject given;
			if( !user.Given.TryGetValue( MAILS_SET, out given ) || !( given["aMails"] is JsonArray ) ) return aMail;
			foreach( JsonNode mail in (JsonArray)given["aMails"] ) if( aId.Contains( Int( (JsonObject)mail, "id" ) ) ) aMail.Add( (JsonObject)mail );
			return aMail;
		}

		// A mail's present, given with it (control 9802): num gold (presentCategory 1, the client's
		// ConstDefine.MAIL_CATEGORY_GOLD), num gems (7) or num of the item itemCategory/itemId (0)
		private static void Present( User user, JsonObject mail )
		{
			int category = Int( mail, "presentCategory" ), num = Int( mail, "num" );
			if( category == 1 ) user.Gold += num;
			if( category == 7 ) user.Gem += num;
			if( category != 0 || num == 0 ) return;
			JsonObject held = null;
			foreach( JsonNode i in user.Items )
			{
				if( Int( (JsonObject)i, "category" ) == Int( mail, "itemCategory" ) && Int( (JsonObject)i, "id" ) == Int( mail, "itemId" ) ) held = (JsonObject)i;
			}
			if( held == null ) user.Items.Add( held = new JsonObject { ["category"] = Int( mail, "itemCategory" ), ["id"] = Int( mail, "itemId" ), ["num"] = 0 } );
			held["num"] = Int( held, "num" ) + num;
		}

		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchMenus( int pid, JsonObject param, User user, JsonObject data )
		{
			switch( pid )
			{
				case TITLES_SET: case ICONS_SET: case MAILS_SET: case MISSIONS_SET: case NEWS_SET: case GEM_PACKS_SET: case LOGIN_BONUS_SET: case VIP_RANKS_SET:
					user.Given[pid] = (JsonObject)param.DeepClone();
					return 0;
				case STAMINA_SET:
					user.Move = Int( param, "move" );
					return 0;
				case 1090:	// account: 0 register, 1 new mail address, 2 new password (1 and 2 signed in with the password)
					data["result"] = Account( Int( param, "type" ), (string)param["mailAddress"] ?? "", (string)param["password"] ?? "", (string)param["signInPassword"] ?? "", user );
					data["mailAddress"] = user.MailAddress;
					data["mailAdded"] = user.MailAdded;
					return 0;
				case 1091:	// password reset: the mail would be sent by the real server
					return 0;
				case 2915:	// registered age
					data["age"] = user.Age;
					return 0;
				case 2916:	// age from the birth year and month (yyyy-mm)
					{
						string[] birth = ( (string)param["birthYearMonth"] ?? "" ).Split( '-' );
						int year, month;
						if( birth.Length != 2 || !int.TryParse( birth[0], out year ) || !int.TryParse( birth[1], out month ) ) return 1;
						DateTime now = DateTime.UtcNow;
						user.Age = now.Year - year - ( now.Month < month ? 1 : 0 );
						data["age"] = user.Age;
					}
					return 0;
				case 2917:	// purchase limits by age bracket: none here
					data["aAgeLimit"] = new JsonArray();
					return 0;
				case 3800:	// the profile of the player whose inquiry id was sent (userId), the user's own or another's
					user = UserByInquiryId( param, "userId" );
					if( user == null ) return ERROR_NO_PLAYER;
					data["name"] = user.Name;
					data["level"] = user.Level;
					data["honor"] = 0;
					data["charaIcon"] = user.CharacterIconId;
					data["titleId"] = user.TitleId;
					data["exp"] = 0;
					data["nextExp"] = 0;
					data["bBlock"] = false;
					data["introduction"] = user.Introduction;
					// (no inquiryId: NetTask._receiveCommon takes a reply with one for a login's full profile)
					data["mailAddress"] = user.MailAddress;
					data["mailAdded"] = user.MailAdded;
					data["gem"] = new JsonObject { ["total"] = user.Gem, ["pay"] = 0, ["free"] = user.Gem };
					return 0;
				case 3801:	// introduction
					user.Introduction = (string)param["introduction"] ?? "";
					data["result"] = 0;
					return 0;
				case 3810:	// character icons the user has
					data["aCharacterIcon"] = Given( user, ICONS_SET, "aCharacterIcon" );
					data["lastOpenDate"] = Now();
					return 0;
				case 3811:
					user.CharacterIconId = Int( param, "characterIconId" );
					data["characterIconId"] = user.CharacterIconId;
					return 0;
				case 3820:	// titles the user has
					data["aTitle"] = Given( user, TITLES_SET, "aTitle" );
					data["lastOpenDate"] = Now();
					data["nowTitleId"] = user.TitleId;
					return 0;
				case 3821:
					user.TitleId = Int( param, "titleId" );
					return 0;
				case 4001:	// mails and presents
					data["aMails"] = Given( user, MAILS_SET, "aMails" );
					return 0;
				case 4002:	// one mail opened (its present received)
				case 4004:	// the presents of these mails received: answered with the user's data
					foreach( JsonObject mail in Mails( user, param ) )
					{
						if( Int( mail, "bRead" ) == 0 ) Present( user, mail );
						mail["bRead"] = true;
					}
					FullProfile( user, data );
					return 0;
				case 4003:	// mails deleted
					foreach( JsonObject mail in Mails( user, param ) ) ( (JsonArray)user.Given[MAILS_SET]["aMails"] ).Remove( mail );
					return 0;
				case 1060:	// missions
					data["aMission"] = Given( user, MISSIONS_SET, "aMission" );
					return 0;
				case 1031:	// news
					data["aInformation"] = Given( user, NEWS_SET, "aInformation" );
					return 0;
				case 2918:	// gem packs on sale
					data["aDepositInfo"] = Given( user, GEM_PACKS_SET, "aDepositInfo" );
					return 0;
				case 100050:	// campaign information: the standing panels (login bonus, VIP, daily missions), no campaign running
					{
						JsonArray ui = new JsonArray();
						for( int type = 0; type < 3; type++ ) ui.Add( new JsonObject { ["type"] = type, ["campaignId"] = 0, ["dispName"] = "", ["notify"] = false } );
						data["uiList"] = ui;
					}
					return 0;
				case 100100:	// login bonus of this month
					data["loginBonusDisp"] = LoginBonus( user );
					return 0;
				case 100101:	// sign a day of the sheet: today's (the device's day: within a day of UTC) once; a missed day only with gems, of which no re-sign is left here
					{
						int day = Int( param, "loginDay" ), bit = 1 << ( day - 1 );
						LoginBonus( user );
						DateTime now = DateTime.UtcNow;
						bool today = day == now.Day || day == now.AddDays( -1 ).Day || day == now.AddDays( 1 ).Day;
						bool ok = today && Int( param, "bUseGem" ) == 0 && ( user.LoginBonusDays & bit ) == 0 && day <= ( (JsonArray)Given( user, LOGIN_BONUS_SET, "aNowList" ) ).Count;
						if( ok ) user.LoginBonusDays |= bit;
						data["result"] = ok ? 0 : 1;
						data["loginBonusDisp"] = LoginBonus( user );
					}
					return 0;
				case 100000:	// VIP rank: the given rank table (ranks 1.. in order, each from its totalPay of paid gems), the user's rank in it
					{
						JsonArray aRank = (JsonArray)Given( user, VIP_RANKS_SET, "infoList" );
						JsonObject now = null, next = null;
						foreach( JsonNode rank in aRank )
						{
							if( Int( (JsonObject)rank, "totalPay" ) <= 0 ) now = (JsonObject)rank;	// no gems are paid here (billing answers unpaid)
							else if( next == null ) next = (JsonObject)rank;
						}
						user.VipRank = now == null ? 0 : Int( now, "id" );
						data["vipRank"] = user.VipRank;
						data["vipTitle"] = (string)now?["title"] ?? "";
						data["currentPay"] = 0;
						data["nextRank"] = next == null ? -1 : Int( next, "id" );
						data["nextVipTitle"] = (string)next?["title"] ?? "";
						data["nextPay"] = next == null ? -1 : Int( next, "totalPay" );
						data["infoList"] = aRank;
					}
					return 0;
				case 6307: case 6308: case 6309: case 6310: case 6317: case 6318: case 6319: case TEAM_SET:
					return DispatchTeam( pid, param, user, data );	// the team region below
				case 100200:	// daily missions: none here
					data["dailyMissionList"] = new JsonArray();
					return 0;
			}
			return null;
		}

		private static JsonObject LoginBonus( User user )
		{
			if( user.LoginBonusMonth != DateTime.UtcNow.Month ) user.LoginBonusDays = 0;
			user.LoginBonusMonth = DateTime.UtcNow.Month;
			return new JsonObject { ["getDay"] = Now(), ["receiveDays"] = user.LoginBonusDays, ["gem"] = 0, ["limit"] = 0,
				["aNowList"] = Given( user, LOGIN_BONUS_SET, "aNowList" ), ["sheetName"] = Given( user, LOGIN_BONUS_SET, "sheetName", "" ),
				["aNextList"] = Given( user, LOGIN_BONUS_SET, "aNextList" ), ["nextSheetName"] = Given( user, LOGIN_BONUS_SET, "nextSheetName", "" ) };
		}

		private int Account( int type, string mail, string password, string signInPassword, User user )
		{
			if( type != 0 && signInPassword != user.Password ) return ACCOUNT_PASSWORD_INVALID;
			if( type != 2 )
			{
				if( mail.IndexOf( '@' ) <= 0 ) return ACCOUNT_MAIL_RULE;
				foreach( User other in _users.Values ) if( other != user && other.MailAddress == mail ) return ACCOUNT_MAIL_DUPLICATED;
				user.MailAddress = mail;
				user.MailAdded = Now();
			}
			if( type != 1 ) user.Password = password;
			return 0;
		}

		// Login with an account (1000 with the mail address and password typed at the title): the
		// device (its key, so its later sessions too) goes over to the account's user; a wrong pair
		// is refused (null: the login answers ACCOUNT_PASSWORD_INVALID) and the device keeps its own user.
		public User AccountLogin( string session, JsonObject param, User user )
		{
			string mail = (string)param["mailAddress"], password = (string)param["password"];
			if( mail == null ) return user;
			foreach( User other in _users.Values )
			{
				if( other.Created && other.MailAddress == mail && other.Password == password )
				{
					_users[_sessions[session]] = other;
					return other;
				}
			}
			return null;
		}

		#region Team
		// Teams: given by the control TEAM_SET (none is made here); each keeps its members (the first
		// is the leader), the players invited and its board. Results of the team requests (the
		// client's TeamReceiveErrorNotifier shows any other than 0):
		public const int TEAM_NOT_FOUND = 2, TEAM_NO_PLAYER = 3, TEAM_JOINED = 4, TEAM_NOT_MEMBER = 5, TEAM_INVITED = 7;
		// Control of this stand-in for tests (not a protocol of the game): a team (teamId, teamName,
		// aMember: the members' inquiry ids, the leader first); members leave the team they were in.
		public const int TEAM_SET = 9820;

		public sealed class Team
		{
			public string Id, Name;
			public int Created, NextIndex = 1;
			public List<User> Members = new List<User>();
			public List<uint> Invited = new List<uint>();
			public List<JsonObject> Board = new List<JsonObject>();
		}

		public sealed partial class User
		{
			public Team Team;
		}

		private readonly Dictionary<string, Team> _teams = new Dictionary<string, Team>();

		// The player whose inquiry id the request names under key, or null
		private User UserByInquiryId( JsonObject param, string key )
		{
			foreach( User u in _users.Values ) if( u.Created && u.InquiryId == (uint)Int( param, key ) ) return u;
			return null;
		}

		private int DispatchTeam( int pid, JsonObject param, User user, JsonObject data )
		{
			Team team = user.Team, found;
			_teams.TryGetValue( (string)param["teamId"] ?? "", out found );
			User other = UserByInquiryId( param, "inquiryId" );
			param.Remove( "inquiryId" );	// not confirmed back: the client takes a reply with an inquiryId for a login reply
			int result = 0;
			switch( pid )
			{
				case TEAM_SET:
					found = new Team { Id = (string)param["teamId"] ?? "", Name = (string)param["teamName"] ?? "", Created = Now() };
					foreach( JsonNode id in param["aMember"] as JsonArray ?? new JsonArray() )
					{
						foreach( User u in _users.Values ) if( u.Created && u.InquiryId.ToString() == id.ToString() ) JoinTeam( u, found );
					}
					_teams[found.Id] = found;
					return 0;
				case 6310:	// search by id (a team invite)
					data["aTeamInfo"] = found == null ? new JsonArray() : new JsonArray( TeamInfo( found ) );
					return 0;
				case 6308:	// join (every team here takes anyone)
					result = found == null ? TEAM_NOT_FOUND : team != null ? TEAM_JOINED : 0;
					if( result == 0 ) JoinTeam( user, found );
					break;
				case 6309:	// before an invite: the player asked for, who must be in no team yet
				case 6307:	// invite
					result = team == null ? TEAM_NOT_MEMBER : other == null ? TEAM_NO_PLAYER : other.Team != null ? TEAM_JOINED
						: pid == 6307 && team.Invited.Contains( other.InquiryId ) ? TEAM_INVITED : 0;
					if( other != null ) data["playerProfile"] = new JsonObject { ["name"] = other.Name, ["inquiryId"] = other.InquiryId,
						["charaIcon"] = other.CharacterIconId, ["titleId"] = other.TitleId, ["level"] = other.Level, ["gold"] = other.Gold };
					if( result == 0 && pid == 6307 ) team.Invited.Add( other.InquiryId );
					break;
				case 6317:	// board: the messages after the index (requestType 0) or before it; all without an index
					{
						JsonObject index = param["index"] as JsonObject;
						JsonArray list = new JsonArray();
						if( team == null ) result = TEAM_NOT_MEMBER;
						else foreach( JsonObject m in team.Board )
						{
							int low = Int( (JsonObject)m["index"], "low" );
							if( index == null || ( Int( param, "requestType" ) == 0 ? low > Int( index, "low" ) : low < Int( index, "low" ) ) ) list.Add( m.DeepClone() );
						}
						data["aMessage"] = list;
					}
					break;
				case 6318:	// board: a message (type: the client's kind of message)
					if( team == null ) { result = TEAM_NOT_MEMBER; break; }
					team.Board.Add( new JsonObject { ["index"] = new JsonObject { ["low"] = team.NextIndex++, ["high"] = 0 }, ["inquiryId"] = user.InquiryId,
						["userName"] = user.Name, ["iconId"] = user.CharacterIconId, ["sendTime"] = Now(), ["role"] = Role( user ),
						["message"] = (string)param["message"] ?? "", ["systemType"] = Int( param, "type" ), ["multiRoomId"] = "" } );
					break;
				case 6319:	// board: delete a message: one's own, or one of a lower role
					{
						JsonObject index = param["index"] as JsonObject;
						JsonObject m = team == null || index == null ? null : team.Board.Find( b => Int( (JsonObject)b["index"], "low" ) == Int( index, "low" ) );
						result = m == null ? TEAM_NOT_FOUND : (uint)m["inquiryId"] == user.InquiryId || Role( user ) > Int( m, "role" ) ? 0 : TEAM_NOT_MEMBER;
						if( result == 0 ) team.Board.Remove( m );
					}
					break;
			}
			data["result"] = result;
			return 0;
		}

		private static void JoinTeam( User user, Team team )
		{
			if( user.Team != null ) user.Team.Members.Remove( user );
			user.Team = team;
			team.Members.Add( user );
			team.Invited.Remove( user.InquiryId );
		}

		// The board role (the client's TEAM_LEADER_AUTH_TYPE_*): the leader 2, a member 0.
		private static int Role( User user )
		{
			return user.Team.Members[0] == user ? 2 : 0;
		}

		private static JsonObject TeamInfo( Team team )
		{
			User leader = team.Members.Count > 0 ? team.Members[0] : new User();
			return new JsonObject { ["teamId"] = team.Id, ["teamName"] = team.Name, ["createdTime"] = team.Created, ["numMember"] = team.Members.Count,
				["leader"] = new JsonObject { ["name"] = leader.Name, ["characterIconId"] = leader.CharacterIconId, ["titleId"] = leader.TitleId } };
		}

		// The user's team in the login reply (read by the client's ProfileTeamInfo.setProfile): an empty id when in none.
		private static JsonObject TeamEntry( User user )
		{
			Team team = user.Team;
			return new JsonObject { ["teamId"] = team?.Id ?? "", ["teamName"] = team?.Name ?? "", ["leaderInquiryId"] = team == null ? 0 : team.Members[0].InquiryId };
		}
		#endregion
	}
}
