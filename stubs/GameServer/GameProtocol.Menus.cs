// Stand-in for the game's server: the protocols of the menus screens (account, shop age, player
// profile and titles, character icons, team search, mailbox, missions, news, gem packs, campaign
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
				case 3800:	// the player's own profile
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
				case 4004:	// the presents of these mails received
					foreach( JsonObject mail in Mails( user, param ) ) mail["bRead"] = true;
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
				case 6310:	// team search by id (a team invite): no team is made here, so none is found
					data["aTeamInfo"] = new JsonArray();
					return 0;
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
		// keeps the device's own user.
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
			return user;
		}
	}
}
