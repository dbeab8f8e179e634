/// <summary>
/// Collects the program's shared constants in one static class, grouped under header comments:
/// server result codes, request protocol codes, log levels, binary serialization type tags, battle
/// and monster rules, items, quests, teams, mail and multiplayer settings. Every member is a const,
/// so its value is compiled into each caller, and a change only reaches other assemblies once they
/// are rebuilt. Most groups are zero-based enumerations paired with a NUM_ or _MAX count that sizes
/// arrays, and a few are bit flags meant to be OR'd together. Several families reuse the same
/// numbers with different meanings, so a value only means something next to the group it came from.
/// </summary>
public static class ConstDefine
{
	//URL
	public const int INVALID_VAL = -1;							//未使用変数
	/// <summary>
	/// The web address constants here are complete absolute strings rather than fragments to be
	/// joined. Because they are const, an edited address only takes effect in callers after those
	/// callers are rebuilt.
	/// </summary>
	public const string ERROR_SUPPORT_URL = "http://support.example/inquiry";
	public const string OTHER_HELP = "http://www.google.com/";
	public const string OTHER_CONTACT = "http://www.google.com/";
	public const string URL_AGREEMENT = "http://www.google.com/";
	/// <summary>
	/// Android package identifier for the portal app. The market URI two lines down repeats it as
	/// its id query value, and the scheme on the next line is this identifier followed by a colon
	/// and two slashes, so renaming the package means editing all three values together.
	/// </summary>
	public const string URL_PORTAL_ANDROID_PACKAGE   = "com.example.portal";
	/// <summary>
	/// Custom scheme string, built from the package name above plus a colon and two slashes, rather
	/// than an HTTP address.
	/// </summary>
	public const string URL_PORTAL_ANDROID = "com.example.portal://";
	public const string URL_PORTAL_ANDROID_MARKET    = "market://details?id=com.example.portal";
	/// <summary>
	/// Holds exactly the same custom scheme string as URL_PORTAL_ANDROID, so both platforms refer
	/// to the portal app by one scheme.
	/// </summary>
	public const string URL_PORTAL_IOS = "com.example.portal://";
	/// <summary>
	/// Uses the itmss scheme rather than the https scheme of the store link for the game further
	/// down, so the two iOS store constants are not interchangeable strings.
	/// </summary>
	public const string URL_PORTAL_IOS_ITUNES = "itmss://itunes.apple.com/jp/app/portal/id000000000?mt=8";
	public const string URL_DQDMP_OFFICIAL = "http://official.example/";
	/// <summary>
	/// Both store addresses for the game carry a region or language segment, in the query on
	/// Android and in the path on iOS, so each opens one particular storefront locale.
	/// </summary>
	public const string URL_DQDMP_PLAY_STORE = "https://play.google.com/store/apps/details?id=com.example.game&hl=zh_TW";
	public const string URL_DQDMP_APP_STORE = "https://itunes.apple.com/tw/app/id0000000000";

	//レスポンス
	//システムレスポンス
	public const int RES_FAILURE_SECURITY = 1002;				//リクエスト（プロトコル）の不正
	/// <summary>
	/// System failures take 1002 to 1004, and communication failures 1100 to 1103 below. Neither
	/// band overlaps the 7000 warning band or the 8000 failure band, so the thousands digit alone
	/// tells which layer reported a problem.
	/// </summary>
	public const int RES_FAILURE_IO = 1003;						//ファイルIOエラー
	public const int RES_FAILURE_TIMEOUT = 1004;				//タイムアウトエラー
	//通信レスポンス
	public const int RES_FAILURE_DATA_TYPE = 1100;				//データ型不正
	/// <summary>
	/// The four communication failures are contiguous from 1100 to 1103, so a single range test
	/// catches the whole group.
	/// </summary>
	public const int RES_FAILURE_CRC = 1101;					//ヘッダーCRC不正
	public const int RES_FAILURE_PROTOCOL_ID = 1102;			//プロトコルID不正
	public const int RES_FAILURE_DECODE = 1103;					//デコードエラー
	/// <summary>
	/// Zero is the only success value for the response as a whole. The feature result families
	/// further down also use zero for success, but they are separate numbering spaces, and a
	/// feature result of 1 does not correspond to any code in this block.
	/// </summary>
	public const int RES_SUCCESS = 0;
	/// <summary>
	/// 5000 sits by itself between the communication failures and the 7000 warning band. It is
	/// neither success nor one of the failure codes, so it needs its own branch wherever responses
	/// are classified.
	/// </summary>
	public const int RES_GUEST_USER = 5000;
	/// <summary>
	/// The warning band holds maintenance at 7000 and a banned word at 7001. 7000 is also the value
	/// of P_GEM_STAMINA_RECOVER, so a response code must never be compared against a protocol code.
	/// </summary>
	public const int RES_WARNING_MAINT = 7000;					//メンテナンス中
	public const int RES_WARNING_NGWORD = 7001;					//NGワード
	/// <summary>
	/// Values 8000 to 8007 are contiguous, so a range test from RES_FAILURE_DB to
	/// RES_FAILURE_BANNED_USER covers the whole band. 8000 is also P_CLIENT_ERROR_REPORT in the
	/// protocol codes, another number shared across the two families.
	/// </summary>
	public const int RES_FAILURE_DB = 8000;						//データベース接続不正
	public const int RES_FAILURE_DB_CON = 8001;					//データベース接続不正
	public const int RES_FAILURE_ML = 8002;						//マスターデータ取得不正
	public const int RES_FAILURE_SESSION = 8003;				//セッション不正
	public const int RES_FAILURE_VERSION = 8004;				//クライアントバージョン不正
	public const int RES_FAILURE_PARAM = 8005;					//リクエストパラメータ不正
	public const int RES_FAILURE_CONTINUOUS_ACCESS = 8006;		//非連続アクセス
	public const int RES_FAILURE_BANNED_USER = 8007;			//連続アクセスによる凍結
	//その他システムエラー
	public const int RES_FAILURE_OTHER = 9000;					//その他のエラー
	//NetLogin
	public const int RES_FAILURE_SIGN_IN = 10000;				//NetLoginへのログイン失敗

	//ギルド登録結果
	public const int RES_GUILD_OK = 0;						//登録成功
	/// <summary>
	/// Guild registration results use 0 and 1 for plain success and generic error, then jump to 100
	/// and up for specific reasons. The same 100 range reappears in the DQWitter, introduction and
	/// team board families with different meanings.
	/// </summary>
	public const int RES_GUILD_ERROR = 1;					//エラー
	/// <summary>
	/// Values 100 to 102 are the specific refusal reasons and sit apart from the generic 0 and 1.
	/// </summary>
	public const int RES_GUILD_ALREADY_JOINED = 100;		//既に登録済み
	public const int RES_GUILD_OVER_CAPACITY = 101;			//ギルド定員オーバー
	public const int RES_GUILD_NOT_QUALIFY = 102;			//登録機能が必要

	//DQWitter記事投稿結果
	public const int RES_DQTW_OK = 0;						//登録成功
	/// <summary>
	/// Uses the same 0, 1, 100, 101 layout as the guild results, so a handler shaped for one family
	/// fits the other, although the meanings of 100 and 101 differ.
	/// </summary>
	public const int RES_DQTW_ERROR = 1;					//エラー
	/// <summary>
	/// 101 in this family and RES_INTRODUCTION_NG both report a banned word, while the
	/// whole-response warning for the same condition is RES_WARNING_NGWORD at 7001.
	/// </summary>
	public const int RES_DQTW_LIMITTER = 100;				//投稿間隔が短い
	public const int RES_DQTW_NG_WORD = 101;				//NGワード

	//プロフィール紹介文投稿結果
	public const int RES_INTRODUCTION_OK = 0;				//登録成功
	/// <summary>
	/// Profile introduction results skip 100 and go straight from 1 to 101, matching the
	/// banned-word value of the DQWitter family.
	/// </summary>
	public const int RES_INTRODUCTION_ERROR = 1;			//エラー
	public const int RES_INTRODUCTION_NG = 101;				//NGワード

	//名前表示上限設定結果
	public const int RES_PLAYER_NAMESET_OK = 0;				//登録成功
	/// <summary>
	/// Player name and monster name results use the same two values, 0 for success and 1 for
	/// failure, so a test against zero reads the same way for both.
	/// </summary>
	public const int RES_PLAYER_NAMESET_NG = 1;				//エラー

	public const int RES_MONS_NAMESET_OK = 0;				//登録成功
	public const int RES_MONS_NAMESET_NG = 1;				//エラー

	//招待コード結果
	public const int RES_SERIAL_CODE_OK = 0;				//OK
	/// <summary>
	/// Invite code results run from 0 to 5 without gaps. Zero is the only success value, and each
	/// other value is a distinct reason for refusing the code.
	/// </summary>
	public const int RES_SERIAL_CODE_NG = 1;				//機能停止中
	public const int RES_SERIAL_CODE_EXPIRE = 2;			//有効期限切れ
	public const int RES_SERIAL_EARLY_TIME_ENTRY = 3;		//入力間隔が短い
	public const int RES_SERIAL_INPUT_LIMIT = 4;			//入力回数超過
	public const int RES_SERIAL_OVER_CERTAIN_PERIOD = 5;	//登録から一定期間経過

	//ブリッジエラー
	public const int RES_BRIDGE_OK = 0;						// OK
	/// <summary>
	/// Bridge results run from 0 to 8 without gaps. Zero is the only OK value, and values 6 to 8
	/// all concern purchase data: product code, receipt and gem price.
	/// </summary>
	public const int RES_BRIDGE_NG = 1;						// 汎用
	public const int RES_BRIDGE_AGE_OVER = 2;				// 年齢確認済み
	public const int RES_BRIDGE_INSUFFICIENT = 3;			// 年齢未確認
	public const int RES_BRIDGE_STOP = 4;					// 機能停止
	public const int RES_BRIDGE_LIMIT_OVER = 5;				// 利用上限超過
	public const int RES_BRIDGE_INVALID_PRODUCT_ID = 6;		// 不正な商品コード
	public const int RES_BRIDGE_INVALID_RECEIPT_DATA = 7;	// 不正なレシートデータ
	public const int RES_BRIDGE_GEM_PRICE_DIFFER = 8;		// ジェム価格が異なる

	//協力探索エラー結果
	public const int RES_EXPEDITION_OK = 0;						//OK
	/// <summary>
	/// Expedition results run from 0 to 3, with zero the only success value.
	/// </summary>
	public const int RES_EXPEDITION_INVALID_PRICE = 1;			//不正な金額
	public const int RES_EXPEDITION_INVALID_DATA = 2;			//不正なデータ
	public const int RES_EXPEDITION_CLOSE = 3;					//機能停止

	//チームエラー
	public const int RES_TEAM_SUCCESS = 0;						//リクエスト成功
	/// <summary>
	/// Team results run from 0 to 31 without gaps, and zero means success. One numbering serves
	/// every team request, so a handler has to know which request produced a code before it can
	/// pick a message.
	/// </summary>
	public const int RES_TEAM_NG = 1;							//その他エラー
	public const int RES_TEAM_NO_EXIST = 2;						//指定されたチームが存在しない
	public const int RES_TEAM_DISSOLUTION = 3;					//この操作の前にこうどうしゃによって解散された
	public const int RES_TEAM_CHANGE_ACCEPT = 4;				//加入方法が変更された
	public const int RES_TEAM_FULL_MEMBER = 5;					//加入しようとして解散された
	public const int RES_TEAM_WRONG_PASSWORD = 6;				//指定されたパスワードが異なる
	public const int RES_TEAM_EARLY_TIME_CREATE = 7;			//チームを一度も作っていないのにチーム作成
	/// <summary>
	/// Values 8 to 11, together with 23 further down, each report a banned word in one specific
	/// field: name, password, introduction, board, and comment for 23. This lets a form with
	/// several text fields point at the field that caused the rejection.
	/// </summary>
	public const int RES_TEAM_NG_WORD_NAME = 8;					//チーム名にNGワードが含まれている
	public const int RES_TEAM_NG_WORD_PASSWORD = 9;				//チームパスにNGワードが含まれている
	public const int RES_TEAM_NG_WORD_INTRO = 10;				//チーム紹介文にNGワードが含まれている
	public const int RES_TEAM_NG_WORD_BOARD = 11;				//チーム掲示板にNGワードが含まれている
	public const int RES_TEAM_EARLY_TIME_JOIN = 12;				//チームを短時間に脱退してる
	public const int RES_TEAM_EARLY_TIME_NAME_CHANGED = 13;		//チーム名を短時間に変更している
	/// <summary>
	/// Values 14 to 16 describe a state that another action already produced, such as the member
	/// being gone or already in another team, rather than a failure of the request itself.
	/// </summary>
	public const int RES_TEAM_SELF_REMOVED = 14;				//退団処理が完了している
	public const int RES_TEAM_TARGET_REMOVED = 15;				//退団させようとしたメンバーが既に非メンバー
	public const int RES_TEAM_TARGET_JOINED = 16;				//保留招待をしたメンバーが既に別チームに加入中
	public const int RES_TEAM_INVALID_ROLE = 17;				//権限が不足しており処理できない
	public const int RES_TEAM_NO_USER = 18;						//相手のプレイヤーが存在しない
	public const int RES_TEAM_REFUSE_INVITATION = 19;			//相手が招待をお断りをしている
	public const int RES_TEAM_MAIL_SENT = 20;					//既に招待メールを送っている
	public const int RES_TEAM_NOT_ANNOUNCE_MVP = 21;			//MVP発表が完了してない
	public const int RES_TEAM_SAME_TEAM_JOINED = 22;			//2重登録
	public const int RES_TEAM_NG_WORD_COMMENT = 23;				//チーム一言にNGワードが含まれている
	public const int RES_TEAM_FULL_SUB_LEADER = 24;				//副リーダー枠が満員
	public const int RES_TEAM_OTHER_INVALID_ROLE = 25;			//対象のユーザーに対して行使しようとしている権限がない
	/// <summary>
	/// Values 26 to 31 are the refusals tied to an event period. They form a contiguous block that
	/// one range test can catch as a group.
	/// </summary>
	public const int RES_TEAM_NG_DISSOLUTION_BY_EVENT = 26;		//イベント開催期間中のため解散不可能
	public const int RES_TEAM_NG_KICKED_BY_EVENT = 27;			//イベント開催期間中のため脱退不可能
	public const int RES_TEAM_NG_DROPED_BY_EVENT = 28;			//期間中に参加していない団員は脱退不可能
	public const int RES_TEAM_NG_JOIN_BY_EVENT = 29;			//期間中はチームに新規加入出来ない
	public const int RES_TEAM_NG_INVITE_BY_EVENT = 30;			//期間中はチームに招待署名できない
	public const int RES_TEAM_NG_TEAM_CREATE_BY_EVENT = 31;		//イベント開催中のため新規作成不可能

	//チーム掲示板登録結果
	public const int RES_TEAM_BBS_MSG_EMPTY = 100;				//メッセージが空
	/// <summary>
	/// Board posting results start at 100, above the 0 to 31 team range, so they never collide with
	/// a general team result.
	/// </summary>
	public const int RES_TEAM_BBS_MSG_MAX_OVER = 101;			//メッセージ文字数オーバー
	public const int RES_TEAM_BBS_EARLY_TIME_POST = 102;		//短時間投稿してるので投稿不可能

	//アカウント登録結果
	public const int RES_ACCOUNT_OK = 0;						//OK
	/// <summary>
	/// Account registration results 0 to 3 are separate from the ACCOUNT_SIGN_UP family near the
	/// end of the class, which selects the kind of account change rather than reporting its
	/// outcome.
	/// </summary>
	public const int RES_ACCOUNT_DUPLICATE = 1;					//登録済み
	public const int RES_ACCOUNT_FORMAT_ERROR = 2;				//フォーマットエラー
	public const int RES_ACCOUNT_SIGN_IN_FAILURE = 3;			//サインインエラー

	//パスワード閲覧結果
	public const int RES_PASSWORD_OK = 0;						//OK
	/// <summary>
	/// Only two outcomes: 0 for success and 1 for an unregistered mail address.
	/// </summary>
	public const int RES_PASSWORD_UNREGIST_MAIL = 1;			//未登録メールアドレス

	//ログインボーナス受取結果
	public const int RES_LOGINBONUS_OK = 0;						//OK
	/// <summary>
	/// Value 1 reports that the receive step was skipped because the access date had changed; it is
	/// not an error code.
	/// </summary>
	public const int RES_LOGINBONUS_DATE_CHANGED = 1;			//アクセス日が変更されていたので受取処理をスキップ

	//ログレベル
	public const int LOG_LEVEL_ERROR = 0;
	/// <summary>
	/// Severity rises with the number, from error at 0 to debug at 3, so keeping every entry at or
	/// below a threshold keeps the more serious ones.
	/// </summary>
	public const int LOG_LEVEL_WARNING = 1;
	public const int LOG_LEVEL_INFORMATION = 2;
	public const int LOG_LEVEL_DEBUG = 3;
	/// <summary>
	/// Each client level is the matching server level plus 10 (error 0 becomes 10, debug 3 becomes
	/// 13). Subtracting 10 recovers the severity, and any value of 10 or more marks a client-side
	/// entry.
	/// </summary>
	public const int LOG_LEVEL_ERROR_CLIENT = 10;
	public const int LOG_LEVEL_WARNING_CLIENT = 11;
	public const int LOG_LEVEL_INFORMATION_CLIENT = 12;
	public const int LOG_LEVEL_DEBUG_CLIENT = 13;

	//プロトコルコード
	public const int P_LOGIN = 1000;
	/// <summary>
	/// Request codes start at 1000 and are grouped by feature in blocks of hundreds. Each code must
	/// be unique within the P_ family, but the numbers do overlap the result codes above.
	/// </summary>
	public const int P_SET_USER_NAME = 1001;
	public const int P_ITEM_VERIFY = 1002;
	public const int P_BRIDGE_USER_INFO = 1004;
	/// <summary>
	/// P_PRELOGIN is 1005 while P_LOGIN is 1000. The numeric order of these codes says nothing
	/// about the order in which requests are sent.
	/// </summary>
	public const int P_PRELOGIN = 1005;
	public const int P_HEARTBEAT = 1006;
	public const int P_SEND_TUTORIAL_OFF = 1007;
	public const int P_PRISON = 1008;
	public const int P_SESSION_UPDATE = 1009;
	public const int P_JOURNEY_START = 1010;
	public const int P_JOURNEY_END = 1011;
	public const int P_RARE_SCOUT_ST = 1012;
	public const int P_RARE_SCOUT_END = 1013;
	public const int P_NORMAL_SCOUT_END = 1014;
	public const int P_SET_MONSTER_NICK = 1015;
	public const int P_JOURNEY_USE_ITEM = 1016;
	public const int P_UPDATE_STAMINA = 1017;
	public const int P_RESUME_BATTLE_CLEAR = 1018;
	public const int P_CHECK_DATE = 1019;
	public const int P_FORMATION_ST = 1020;
	public const int P_FORMATION_END = 1021;
	public const int P_FARM_UPDATE = 1022;
	public const int P_FARM_IN = 1023;
	public const int P_BRIDGE_INFOMATION = 1031;
	public const int P_BRIDGE_INFOMATION_DETAIL = 1032;

	/// <summary>
	/// Home, mission and account requests take 1050 to 1091, still inside the 1000 block that the
	/// login and session requests use.
	/// </summary>
	public const int P_HOME = 1050;
	public const int P_HOME_STATUS_UPDATE = 1051;
	public const int P_MISSION_GET_LIST = 1060;
	public const int P_MISSION_CLEAR = 1061;
	public const int P_SET_ACCOUNT = 1090;
	public const int P_RESET_PASSWORD = 1091;
	public const int P_AREA_MAP = 1100;
	/// <summary>
	/// Item-use requests are spaced by hundreds (1200, 1300, 1600, 1700), with variants placed in
	/// the units digit, such as P_FORGET_SKILL at 1601 and P_USE_STAMINA_RECOVER_ITEM at 1709.
	/// </summary>
	public const int P_USE_CARROT 	  = 1200;
	public const int P_USE_HERB       = 1300;
	public const int P_USE_FRAGMENT   = 1600;
	public const int P_FORGET_SKILL   = 1601;
	public const int P_USE_SEED 	  = 1700;
	public const int P_USE_ITEM       = 1701;
	public const int P_USE_STAMINA_RECOVER_ITEM = 1709;
	public const int P_INN      = 1800;
	public const int P_INN_IN   = 1801;

	/// <summary>
	/// From 2000 to 2922 each feature takes its own hundred, and related steps usually step by 10
	/// or by 1 inside it, for example the gardening requests at 2500, 2510, 2520, 2530 and 2540.
	/// </summary>
	public const int P_DRAQUETTER = 2000;
	public const int P_EVENT_GET_LIST   = 2100;
	public const int P_EVENT_PARADE_START   = 2101;
	public const int P_EVENT_PARADE_END   = 2102;
	public const int P_EVENT_PARADE_CHECK   = 2103;
	public const int P_BAZAAR_ITEM_SELL     = 2104;
	public const int P_TRIALTOWER_ST       = 2200;
	public const int P_TRIALTOWER_UPDATE   = 2201;
	public const int P_TRIALTOWER_QUEST        = 2202;
	public const int P_SYNTHESIZE      	= 2300;
	public const int P_SYNTHESIZE_IN	= 2301;
	public const int P_MONSTER_RANK_UP	= 2310;
	public const int P_EVENT_END       	= 2400;
	public const int P_GARDENING       	= 2500;
	public const int P_GARDENING_ADD_RACK  	  	= 2510;
	public const int P_GARDENING_SEED  	  	= 2520;
	public const int P_GARDENING_WATER	  	= 2530;
	public const int P_GARDENING_HARVEST  	  	= 2540;
	public const int P_CARRIAGE_CUSTOM	= 2600;
	public const int P_SET_CARRIAGE_CUSTOM	= 2610;
	public const int P_CARRIAGE_MENU_IN	= 2620;
	public const int P_WING_MOVE		= 2700;
	public const int P_CHURCH_PRAY				= 2800;
	public const int P_CHURCH_REVIVAL			= 2801;
	public const int P_ITEM_DEALING				= 2900;
	public const int P_EQUIP_DEALING			= 2901;
	public const int P_EQUIP_SET_AFTER_DEALING	= 2902;
	public const int P_GET_MONEY			= 2910;
	/// <summary>
	/// Deposit requests come in start/end pairs with consecutive values per platform: iOS at 2911
	/// and 2912, Android at 2913 and 2914, and the generic pair at 2921 and 2922.
	/// </summary>
	public const int P_DEPOSIT_IOS_START	= 2911;
	public const int P_DEPOSIT_IOS_END		= 2912;
	public const int P_DEPOSIT_ANDROID_START= 2913;
	public const int P_DEPOSIT_ANDROID_END	= 2914;
	public const int P_GET_AGE				= 2915;
	public const int P_SET_BIRTH_YEAR_MONTH	= 2916;
	public const int P_GET_AGE_LIMIT		= 2917;
	public const int P_DEPOSIT_LIST			= 2918;
	public const int P_PREMIUM_ITEM_BUY		= 2920;
	public const int P_DEPOSIT_START	= 2921;
	public const int P_DEPOSIT_END		= 2922;
	public const int P_PAIRING_EVENT	= 3000;
	public const int P_EQUEST_ORDER_ENTRY   = 3200;
	public const int P_EQUEST_ORDER_CANCEL  = 3210;
	public const int P_EQUEST_UPDATE        = 3220;
	public const int P_EQUEST_CLEAR_CHECK   = 3230;
	public const int P_EQUEST_GETLIST       = 3240;
	public const int P_DAILYQUEST_UPDATE    = 3260;
	public const int P_DAILYQUEST_NEW_SHEET = 3270;
	/// <summary>
	/// Declared after the daily quest codes but valued 3250, which falls between P_EQUEST_GETLIST
	/// and P_DAILYQUEST_UPDATE. The order of declaration has no effect on the numbers.
	/// </summary>
	public const int P_EQUEST_CLEAR         = 3250;
	public const int P_EQUIP_SYNTHESIZE			= 3300;
	public const int P_EQUIP_SYNTHESIZE_RESET	= 3301;
	public const int P_EQUIP_SYNTHESIZE_RESUME	= 3302;
	public const int P_SCOUT_ST				= 3400;
	public const int P_SCOUT_END			= 3410;

	//ギルド
	public const int P_GUILD_LIST		= 3500;
	/// <summary>
	/// Guild requests step by 10 per action inside the 3500 block and use the units digit for close
	/// variants: ranking at 3520 and 3521, join and leave at 3540 and 3541.
	/// </summary>
	public const int P_GUILD_INFO		= 3510;
	public const int P_GUILD_RANKING	= 3520;
	public const int P_GUILD_VS_RANKING	= 3521;
	public const int P_GUILD_SHARE		= 3530;
	public const int P_GUILD_JOIN		= 3540;
	public const int P_GUILD_LEAVE		= 3541;
	public const int P_GUILD_LOG		= 3550;

	/// <summary>
	/// P_SKILL_FORGET at 3700 and P_FORGET_SKILL at 1601 are two separate codes with different
	/// values, despite their similar names.
	/// </summary>
	public const int P_USE_FOOD		  	= 3600;
	public const int P_SKILL_FORGET 	= 3700;
	public const int P_SKILL_LEARN_RESUME	= 3710;	
	public const int P_PLAYER_PROFILE		= 3800;
	public const int P_PROFILE_INTRODUCTION	= 3801;
	public const int P_CHARACTER_ICON_LIST	= 3810;
	public const int P_SET_CHARACTER_ICON	= 3811;
	public const int P_TITLE_LIST			= 3820;
	public const int P_SET_TITLE			= 3821;
	public const int P_ACHIEVEMENT_LIST		= 3822;
	public const int P_ACHIEVEMENT_VIEW		= 3823;
	public const int P_BLOCK_LIST			= 3830;
	public const int P_BLOCK_SET			= 3831;
	public const int P_BLOCK_CANCEL			= 3832;

	//メール
	public const int P_MAIL_REGIST		= 4000;
	/// <summary>
	/// Mail requests are numbered consecutively from 4000 to 4006.
	/// </summary>
	public const int P_MAIL				= 4001;
	public const int P_MAIL_OPEN		= 4002;
	public const int P_MAIL_DELETE		= 4003;
	public const int P_MAIL_RECEIVE		= 4004;
	public const int P_MAIL_GET_MONSTER	= 4005;
	public const int P_MAIL_ARRANGEMENT	= 4006;

	//図鑑
	public const int P_REFERENCE_BOOK_GET		= 4100;
	
	//交換所
	public const int P_LOTTERY_EXCHANGE			= 4200;
	/// <summary>
	/// The lottery exchange has an entry request at 4200 and a start request at 4201.
	/// </summary>
	public const int P_LOTTERY_START			= 4201;

	//PostBox
	public const int P_POST_MONSTER_LIST		= 4300;
	/// <summary>
	/// Post box requests are numbered consecutively from 4300 to 4303.
	/// </summary>
	public const int P_POST_MONSTER_SEND		= 4301;
	public const int P_POST_MONSTER_RECIEVE		= 4302;
	public const int P_POST_MONSTER_STATUS		= 4303;

	//レイドボス
	public const int P_RAIDBOSS_BATTLE_CHECK	= 5100;
	/// <summary>
	/// Raid boss requests run without gaps from 5100 to 5110.
	/// </summary>
	public const int P_RAIDBOSS_BATTLE_START	= 5101;
	public const int P_RAIDBOSS_BATTLE_END		= 5102;
	public const int P_RAIDBOSS_FORMATION_ST	= 5103;
	public const int P_RAIDBOSS_FORMATION_END	= 5104;
	public const int P_RAIDBOSS_RANKING			= 5105;
	public const int P_RAIDBOSS_SUB_BATTLE_START= 5106;
	public const int P_RAIDBOSS_SUB_BATTLE_END	= 5107;
	public const int P_RAIDBOSS_TELOP			= 5108;
	public const int P_RAIDBOSS_GUIDE_UPDATE	= 5109;
	public const int P_RAIDBOSS_REWARD_SEND		= 5110;

	//協力探索
	public const int P_EXPEDITION_START			= 5201;
	/// <summary>
	/// Expedition requests start at 5201 rather than 5200 and run consecutively up to 5206.
	/// </summary>
	public const int P_EXPEDITION_TOP_INFO		= 5202;
	public const int P_EXPEDITION_SCOUT			= 5203;
	public const int P_EXPEDITION_DUNGEON_INFO	= 5204;
	public const int P_EXPEDITION_SHORTEN_TIME	= 5205;
	public const int P_EXPEDITION_VIEWED_NEW	= 5206;

	//STORY_BOSS
	public const int P_BOSS_BATTLE_CHECK		= 5300;

	//キャラバンバトル
	public const int P_CARAVAN_BATTLE_START		= 5411;
	/// <summary>
	/// The caravan battle start and end requests sit at 5411 and 5412, inside the 5400 block.
	/// </summary>
	public const int P_CARAVAN_BATTLE_END		= 5412;

	//イベントボス
	public const int P_EVENT_BOSS_BATTLE_START	= 5500;
	/// <summary>
	/// Event boss start and end take 5500 and 5501.
	/// </summary>
	public const int P_EVENT_BOSS_BATTLE_END	= 5501;
	
	//タカラノツボ
	public const int P_BANK_IN					= 5700;
	/// <summary>
	/// The P_BANK requests use 5700 and 5710, a step of 10 between entering and processing.
	/// </summary>
	public const int P_BANK_PROCESS				= 5710;

	//カップル
	public const int P_COUPLE_START			= 5900;
	/// <summary>
	/// Couple requests run consecutively from 5900 to 5905. Monster locking at 5903 sits inside
	/// this block.
	/// </summary>
	public const int P_COUPLE_IN			= 5901;
	public const int P_COUPLE_TRAIT			= 5902;
	public const int P_MONSTER_LOCK			= 5903;
	public const int P_COUPLE_CHECK_DATA	= 5904;
	public const int P_BREAKUP				= 5905;

	//コード
	public const int P_CODE_GETLIST			= 6000;
	/// <summary>
	/// Code requests take 6000 to 6002, and team requests start at 6300 and run without gaps up to
	/// 6332.
	/// </summary>
	public const int P_CODE_REQUEST			= 6001;
	public const int P_CODE_PRESENT_REQUEST	= 6002;

	//戦闘オプション
	public const int P_BATTLE_OPTION		= 6100;

	//他プレイヤー報告
	public const int P_REPORT_PLAYER		= 6200;

	//チームAPI
	//チーム設立
	public const int P_TEAM_CREATE		= 6300;
	//チーム解散 パラメータ要
	public const int P_TEAM_DISPERSE	= 6301;
	//チーム加入 パラメータ要
	public const int P_TEAM_IN			= 6302;
	//チーム名変更 パラメータ要
	public const int P_CHANGE_TEAM_NAME		= 6303;
	//チーム紹介文変更 パラメータ要
	public const int P_CHANGE_TEAM_INTRODUCTION		= 6304;
	//チーム標語変更 パラメータ要
	public const int P_CHANGE_TEAM_SLOGAN		= 6305;
	//チーム加入方法変更 パラメータ要
	public const int P_CHANGE_TEAM_ACCEPT		= 6306;
	//チーム加入招待 パラメータ要
	public const int P_TEAM_INVITATION	= 6307;
	//チーム招待に応じる パラメータ要
	public const int P_TEAM_JOIN		= 6308;
	//未加入者招待 パラメータ要
	public const int P_TEAM_PRE_INVITATION	= 6309;
	//チームID検索
	public const int P_TEAM_SEARCH		= 6310;
	//チーム脱退 パラメータ要
	public const int P_TEAM_LEAVE		= 6311;
	//チームから追放 パラメータ要
	public const int P_TEAM_KICK		= 6312;
	//チーム権限（副リーダー）設定 パラメータ要
	public const int P_TEAM_AUTHORITY_SETTING	= 6313;
	//チーム権限委譲 パラメータ要
	public const int P_TEAM_AUTHORITY_TRANSFER	= 6314;
	//チーム権限返還 パラメータ要
	public const int P_TEAM_AUTHORITY_RETURN	= 6315;
	//チーム権限（副リーダー）解除 パラメータ要
	public const int P_TEAM_AUTHORITY_REMOVE	= 6316;
	//チーム掲示板 パラメータ要
	public const int P_TEAM_BBS_LOOK	= 6317;
	//チーム掲示板書き込み パラメータ要
	public const int P_TEAM_BBS_SEND	= 6318;
	//チーム掲示板削除 パラメータ要
	public const int P_TEAM_BBS_DELETE	= 6319;
	//他のチームのトップ情報取得
	public const int P_TEAM_OTHER_HOME_IN		= 6320;
	//チーム加入招待 パラメータ要
	public const int P_TEAM_CONFIG_SETTING	= 6321;
	//チーム交換所一欄所
	public const int P_TEAM_GET_ITEM_LIST	= 6322;
	//チーム交換所入札 パラメータ要
	public const int P_TEAM_BID_MONEY_ITEM	= 6323;
	//お知らせじっこう
	public const int P_TEAM_NOTICE_END	= 6324;
	//MVP一覧取得
	public const int P_TEAM_GET_MVP_LIST	= 6325;
	//新着確認
	public const int P_TEAM_NEW_ICON_END	= 6326;
	//チームクエスト一覧取得
	public const int P_TEAM_GET_QUEST_LIST	= 6327;
	//チーム新着商品購入
	public const int P_TEAM_NEW_SHOP_ITEM_END	= 6328;
	//チーム新着保管購入
	public const int P_TEAM_NEW_BOUGHT_ITEM_END	= 6329;
	// チーム一言変更 パラメータ要
	public const int P_TEAM_CHANGE_COMMENT	= 6330;
	// タカラノツボ開封
	public const int P_TEAM_OPEN_TREASURE	= 6331;
	// 交換所入札 パラメータ要
	public const int P_TEAM_LOTTERY_IN	= 6332;

	//デバイス登録
	public const int P_DEVICE_REGISTRATION		= 6400;

	//スキル合成
	public const int P_SKILL_SYNTHESIZE			= 6500;
	/// <summary>
	/// Skill synthesis uses 6500 for the action and 6501 for entering the screen, the same
	/// action-then-entry pattern as P_SYNTHESIZE at 2300 and 2301.
	/// </summary>
	public const int P_SKILL_SYNTHESIZE_IN			= 6501;

	//ジェム
	public const int P_GEM_STAMINA_RECOVER = 7000;
	/// <summary>
	/// Gem spending takes 7000 to 7002, and the price query sits apart at 7100.
	/// </summary>
	public const int P_GEM_EXTEND = 7001;
	public const int P_GEM_BUY_ITEM = 7002;
	public const int P_GET_GEM_PRICE = 7100;

	//招待コード
	public const int P_INVITE_CODE_IN = 7200;
	/// <summary>
	/// The invite code screen entry is 7200 and the code input is 7201.
	/// </summary>
	public const int P_INVITE_CODE_INPUT = 7201;

	//MULTI
	public const int P_MULTI_GET_TOKEN = 7800;
	/// <summary>
	/// Multiplayer requests occupy 7800 to 7825. Parade and result handling sit in the 7800s, and
	/// lobby, emote and shop actions start at 7810.
	/// </summary>
	public const int P_MULTI_SELECT_MONS = 7801;
	public const int P_MULTI_PARADE_START = 7802;
	public const int P_MULTI_PARADE_END = 7803;
	public const int P_MULTI_GET_RESULT = 7804;
	public const int P_MULTI_DELETE_TMP_RESULT = 7805;
	public const int P_MULTI_LOBBY_QUEST_LIST = 7806;

	/// <summary>
	/// The lobby and shop codes from 7810 upward are consecutive except that P_MULTI_LEAVE_HOST
	/// takes 7823.
	/// </summary>
	public const int P_MULTI_LOBBY_CHECK_ID = 7810;
	public const int P_MULTI_LOBBY_GET_ROOM = 7811;
	public const int P_MULTI_LOBBY_GET_MONSTER = 7812;
	public const int P_MULTI_LOBBY_SET_LOCK = 7813;
	public const int P_MULTI_SCHEDULE_CHECK = 7814;
	public const int P_MULTI_CREATE_CHECK = 7815;
	public const int P_MULTI_LOBBY_SET_USEMONSTER = 7816;
	public const int P_MULTI_GET_PARADE_DATA = 7817;
	public const int P_MULTI_ADD_BRACK_LIST = 7818;
	public const int P_MULTI_GET_EMOTE_LIST = 7819;
	public const int P_MULTI_CHANGE_EMOTE = 7820;
	public const int P_MULTI_SHOP_GET_LIST = 7821;
	public const int P_MULTI_LEAVE_HOST = 7823;
	public const int P_MULTI_SHOP_DEALING_BUY = 7824;
	public const int P_MULTI_SHOP_DEALING_SELL = 7825;

	//エラー
	public const int P_CLIENT_ERROR_REPORT = 8000;

	//デバッグ
	public const int P_DEBUG_INIT     = 9900;
	/// <summary>
	/// Debug and initialization requests sit at the top of the four-digit range, at 9900 to 9940 in
	/// steps of 10.
	/// </summary>
	public const int P_DIGEST_INIT    = 9910;
	public const int P_INITIALIZE_DATA= 9920;
	public const int P_DEBUG_UPDATE_SERVER= 9930;
	public const int P_DEBUG_GET_EVENT_DATA= 9940;

	//ここから新プロトコルコード帯
	//VIPランク
	public const int P_VIP_RANK_LIST = 100000;
	/// <summary>
	/// Codes from 100000 upward form a separate band, grouped by hundreds per feature and far above
	/// every four-digit code, so they cannot clash with the P_ values below 10000.
	/// </summary>
	public const int P_VIP_RANK_REWARD_RECEIVE  = 100001;
	public const int P_VIP_RANK_PACKAGE_BUY  = 100002;

	//イベントUI
	public const int P_EVENT_UI  = 100050;

	//ログインボーナス
	public const int P_LOGINBONUS_DISP = 100100;
	/// <summary>
	/// Login bonus display and receive are 100100 and 100101, the same pairing as the VIP rank list
	/// and reward above.
	/// </summary>
	public const int P_LOGINBONUS_RECEIVE  = 100101;

	//デイリーミッション受注リスト
	public const int P_DAILY_MISSION_LIST = 100200;

	//SSキャンペーン（交換所50連以降）
	public const int P_50SEQ_SS_CONFIRM = 100300;

	//ジェムキャンペーン
	public const int P_USE_GEM_CAMPAIGN = 100400;
	/// <summary>
	/// The gem campaign entry is 100400 and its receive request is 100401.
	/// </summary>
	public const int P_USE_GEM_CAMPAIGN_RECEIVE  = 100401;

	//----------------
	// バイナリシリアライズ用
	//----------------
	public const int BINSER_TYPE_NULL = 0x00;		// NULL
	/// <summary>
	/// Type tags for binary serialization. Each fits in a single byte: 0x00 to 0x06 are contiguous
	/// and cover null, object, int, double, bool, string and array.
	/// </summary>
	public const int BINSER_TYPE_OBJECT = 0x01;		// オブジェクト
	public const int BINSER_TYPE_INT = 0x02;		// int
	public const int BINSER_TYPE_DOUBLE = 0x03;		// double
	public const int BINSER_TYPE_BOOLEAN = 0x04;	// bool
	public const int BINSER_TYPE_STRING = 0x05;		// string
	public const int BINSER_TYPE_ARRAY = 0x06;		// 配列
	/// <summary>
	/// 0xFF sits at the top of the byte range, apart from the contiguous data tags, so it cannot be
	/// confused with any of them.
	/// </summary>
	public const int BINSER_TYPE_DUMMY = 0XFF;		// 余り用

	//Battle
	public const int BATTLE_BACKGROUND_FAR  = 317;
	/// <summary>
	/// The multiplayer near value is 70 larger than the single-player one (582 against 512).
	/// </summary>
	public const int BATTLE_BACKGROUND_NEAR = 512;
	public const int BATTLE_BACKGROUND_NEAR_MULTI = 582;
	public const int FORMATION_POS_LEFT = 110;
	/// <summary>
	/// Read as origin and size, the X, Y, W and H values give a rectangle ending at 203 + 512 = 715
	/// across and 71 + 271 = 342 down.
	/// </summary>
	public const int FORMATION_RECT_X	= 203;
	public const int FORMATION_RECT_Y	= 71;
	public const int FORMATION_RECT_W	= 512;
	public const int FORMATION_RECT_H	= 271;
	public const int FORMATION_RECT_TOP_OFS_X = 96;
	/// <summary>
	/// A start of 200 advanced by a step of 250 gives successive positions 200, 450 and 700.
	/// </summary>
	public const int ENCOUNT_START_X = 200;
	public const int ENCOUNT_STEP = 250;

	//ブラックリスト
	public const int BLOCK_USER_LIMIT = 20;

	// ニュース
	public const int NEWS_DISP_LINE_MAX = 3;	// ニュース表示最大行

	//文字入力
	public const int MAX_LENGTH_MAIL_ADDRESS = 256;		//メールアドレスの長さ
	/// <summary>
	/// Length limits for account input: 256 for the mail address and 20 for the password.
	/// </summary>
	public const int MAX_LENGTH_PASSWORD = 20;			//パスワードの長さ

	//en GLOBAL
	public const int STATUS_HP = 0;
	/// <summary>
	/// Status indices 0 to 19. The first nine follow the order HP, MP, ATK, DEF, AGL, INT, LUK,
	/// CRI, DDG. The equipment augment and passive skill stat orders further down have no LUK and
	/// put CRI at 6, so these indices cannot be reused there.
	/// </summary>
	public const int STATUS_MP = 1;
	public const int STATUS_ATK = 2;
	public const int STATUS_DEF = 3;
	public const int STATUS_AGL = 4;
	public const int STATUS_INT = 5;
	public const int STATUS_LUK = 6;
	public const int STATUS_CRI = 7;
	public const int STATUS_DDG = 8;
	public const int STATUS_LV  = 9;
	public const int STATUS_EXP = 10;
	public const int STATUS_TRAIT = 11;
	public const int STATUS_NEXT_LVEXP = 12;
	public const int STATUS_LV_MAX = 13;
	public const int STATUS_NAME = 14;
	public const int STATUS_SPECIES = 15;
	public const int STATUS_RANK = 16;
	public const int STATUS_COST = 17;
	public const int STATUS_TACTICAL_FORM = 18;
	public const int STATUS_SCALE = 19;

	//システムスイッチ敵
	public const int SYSTEM_SWITCH_MONS_SYNTH_OFF = 0;
	/// <summary>
	/// Switch indices run from 0 to 14, and NUM_SYSTEM_SWITCH on the last line of the group is one
	/// more than the highest index, which makes it the size of a per-switch array.
	/// </summary>
	public const int SYSTEM_SWITCH_ITEM_SYNTH_OFF = 1;
	public const int SYSTEM_SWITCH_STAMINA_OFF = 2;
	public const int SYSTEM_SWITCH_HAND_CURSOR_ON = 3;
	public const int SYSTEM_SWITCH_DRAQUETTER_OFF = 4;
	public const int SYSTEM_SWITCH_TUTRIAL = 5;
	public const int SYSTEM_SWITCH_BAR_HINT = 6;
	public const int SYSTEM_SWITCH_ROUTE_BOSS_ON = 7;
	public const int SYSTEM_SWITCH_DAILY_QUEST = 8;
	public const int SYSTEM_SWITCH_MONS_COUPLE_OFF = 9;
	public const int SYSTEM_SWITCH_TUTRIAL_SCOUT = 10;
	public const int SYSTEM_SWITCH_TUTRIAL_PARTY = 11;
	public const int SYSTEM_SWITCH_GEM_DISP_ZERO = 12;
	public const int SYSTEM_SWITCH_DISABLE_LOGIN_BONUS = 13;
	public const int SYSTEM_SWITCH_SKILL_SYNTHE_OFF = 14;
	/// <summary>
	/// Adding a switch means giving it the value 15 and raising this count to 16. Otherwise an
	/// array sized by this constant has no slot for the new index.
	/// </summary>
	public const int NUM_SYSTEM_SWITCH = 15;

	//ゲーム設定
	public const int GAME_SETTING_INVITE_ENABLE = 0;
	public const int GAME_SETTING_PRESENT_CODE_ENABLE = 1;
	public const int GAME_SETTING_LICENSE_ENABLE = 2;
	public const int GAME_SETTING_CREDIT_ENABLE = 3;
	public const int GAME_SETTING_HELP = 4;	//ヘルプ
	/// <summary>
	/// Counts the game setting indices 0 to 4, so it sizes a per-setting array.
	/// </summary>
	public const int NUM_GAME_SETTING = 5;

	//パーティーの種族
	public const int MONS_TRIBE_SLIME = 0;
	/// <summary>
	/// Tribes are numbered 0 to 7, and MONS_TRIBE_NUM counts them. The passive skill tribe
	/// constants further down use a different order (NATURE is 2 here and 5 there, MATERIAL is 4
	/// here and 3 there), so adding one to a tribe does not give its passive skill tribe.
	/// </summary>
	public const int MONS_TRIBE_DRAGON = 1;
	public const int MONS_TRIBE_NATURE = 2;
	public const int MONS_TRIBE_BEAST = 3;
	public const int MONS_TRIBE_MATERIAL = 4;
	public const int MONS_TRIBE_DEMON = 5;
	public const int MONS_TRIBE_ZOMBIE = 6;
	public const int MONS_TRIBE_OTHER = 7;
	public const int MONS_TRIBE_NUM = 8;
	//モンスターのランク
	public const int MONS_RANK_F = 0;
	/// <summary>
	/// Ranks rise from F = 0 to SSS = 8, so comparing with less-than and greater-than follows the
	/// letter order. Equipment ranks use the same numbers from F through SS.
	/// </summary>
	public const int MONS_RANK_E = 1;
	public const int MONS_RANK_D = 2;
	public const int MONS_RANK_C = 3;
	public const int MONS_RANK_B = 4;
	public const int MONS_RANK_A = 5;
	public const int MONS_RANK_S = 6;
	public const int MONS_RANK_SS = 7;
	public const int MONS_RANK_SSS = 8;
	public const int MONS_RANK_MAX = 7;	//限界ランク
	//スキルの枠数
	public const int NUM_SKILL_RANK_F = 1;
	/// <summary>
	/// Skill slot counts follow rank / 2 + 1 with integer division, capped at 4. Rank C is 3, so 3
	/// / 2 + 1 = 2. Rank SSS is 8, which gives 5, and the cap brings that down to 4.
	/// </summary>
	public const int NUM_SKILL_RANK_E = 1;
	public const int NUM_SKILL_RANK_D = 2;
	public const int NUM_SKILL_RANK_C = 2;
	public const int NUM_SKILL_RANK_B = 3;
	public const int NUM_SKILL_RANK_A = 3;
	public const int NUM_SKILL_RANK_S = 4;
	public const int NUM_SKILL_RANK_SS = 4;
	public const int NUM_SKILL_RANK_SSS = 4;
	public const int NUM_SKILL_RANK_MAX = 4;
	//特性の枠数
	public const int NUM_TRAIT_RANK_F = 1;
	/// <summary>
	/// Trait slot counts are identical to the skill slot counts for every rank, so the same rank /
	/// 2 + 1 rule, capped at 4, reproduces them.
	/// </summary>
	public const int NUM_TRAIT_RANK_E = 1;
	public const int NUM_TRAIT_RANK_D = 2;
	public const int NUM_TRAIT_RANK_C = 2;
	public const int NUM_TRAIT_RANK_B = 3;
	public const int NUM_TRAIT_RANK_A = 3;
	public const int NUM_TRAIT_RANK_S = 4;
	public const int NUM_TRAIT_RANK_SS = 4;
	public const int NUM_TRAIT_RANK_SSS = 4;
	public const int NUM_TRAIT_RANK_MAX = 4;
	//スキルスロット
	public const int SKILL_SLOT_A = 1;	// UI上のみ
	/// <summary>
	/// Skill slots are numbered from 1 while ranks and most other indices start at 0, so an array
	/// indexed by slot needs an offset of one. The top slot D is 4, which equals SKILL_SLOT_MAX and
	/// NUM_SKILL_RANK_MAX.
	/// </summary>
	public const int SKILL_SLOT_B = 2;	// UI上のみ
	public const int SKILL_SLOT_C = 3;	// UI上のみ
	public const int SKILL_SLOT_D = 4;	// UI上のみ
	public const int SKILL_SLOT_MAX = 4;
	//モンスターのサイズ
	public const int MONS_SIZE_S = 0;
	/// <summary>
	/// Three sizes, numbered from 0 to 2.
	/// </summary>
	public const int MONS_SIZE_M = 1;
	public const int MONS_SIZE_G = 2;
	//ステータス上限
	public const int MONS_STATUS_MAX = 9999;
	/// <summary>
	/// Both the status limit and the cap limit are 9999, four digits. Every per-stat bonus limit
	/// below it is 99.
	/// </summary>
	public const int MONS_STATUS_CAP_MAX = 9999;
	public const int MONS_STATUS_BONUS_HP_MAX = 99;
	public const int MONS_STATUS_BONUS_MP_MAX = 99;
	public const int MONS_STATUS_BONUS_ATK_MAX = 99;
	public const int MONS_STATUS_BONUS_DEF_MAX = 99;
	public const int MONS_STATUS_BONUS_AGI_MAX = 99;
	public const int MONS_STATUS_BONUS_INT_MAX = 99;
	public const int MONS_STATUS_BONUS_LUK_MAX = 99;
	/// <summary>
	/// The DDG and CTR bonus limits are floats of 9.99, unlike the whole-number limits of 99 on the
	/// lines above.
	/// </summary>
	public const float MONS_STATUS_BONUS_DDG_MAX = 9.99f;
	public const float MONS_STATUS_BONUS_CTR_MAX = 9.99f;
	//ダメージ計算ステージ小数点段落ち
	public const int MONS_CALC_DAMAGE_INT_STAGE = 999;
	/// <summary>
	/// Both this limit and MONS_CALC_DAMAGE_INT_STAGE are 999, three digits.
	/// </summary>
	public const int MONS_STATUS_BIG_INT_MAX = 999;
	//種ステータス
	public const int MONS_SEED_STATUS_MAX = 99;
	//基礎ステータス倍率
	public const float MONS_RATIO_STATUS_MIN = 0.1f;
	/// <summary>
	/// Base status multipliers may range from 0.1 to 30.0, a span of 300 to 1 between the lowest
	/// and highest multiplier.
	/// </summary>
	public const float MONS_RATIO_STATUS_MAX = 30.0f;
	//ダメージ上限
	public const int DAMAGE_MAX = 999999;
	/// <summary>
	/// Damage and both poison damage limits are 999999, six digits, well inside the range of int.
	/// </summary>
	public const int POISON_DAMAGE_MAX = 999999;
	public const int DEADLY_POISON_DAMAGE_MAX = 999999;

	//モンスターレベル上限
	public const int MONS_LEVEL_MAX = 99;
	/// <summary>
	/// Player and enemy monsters share the same level ceiling of 99.
	/// </summary>
	public const int MONS_ENEMY_LEVEL_MAX = 99;
	// マスターデータで定義 グループ
	public const int MONS_LEVEL_MAX_F = 15;
	/// <summary>
	/// Level caps by rank never decrease from one rank to the next (15, 15, 15, 30, 50, 75, 90, 90,
	/// 90), so raising a monster's rank never lowers its cap. All of them stay below
	/// MONS_LEVEL_MAX.
	/// </summary>
	public const int MONS_LEVEL_MAX_E = 15;
	public const int MONS_LEVEL_MAX_D = 15;
	public const int MONS_LEVEL_MAX_C = 30;
	public const int MONS_LEVEL_MAX_B = 50;
	public const int MONS_LEVEL_MAX_A = 75;
	public const int MONS_LEVEL_MAX_S = 90;
	public const int MONS_LEVEL_MAX_SS = 90;
	public const int MONS_LEVEL_MAX_SSS = 90;
	// マスターデータで定義 共通
	public const int SKILL_SYNTHE_MONS_LEVEL_MAX = 99;

	//モンスター引き継ぎなどの小数点以下の数値（\100でどちらも対応する）
	public const int MONS_PARAM_DECIMAL = 100;
	/// <summary>
	/// With the hundredths scale MONS_PARAM_DECIMAL = 100, a scale of 1.5 is carried as 150 and a
	/// scale of 0.5 as 50. These two floats are the bounds for that range.
	/// </summary>
	public const float MONS_SCALE_MAX = 1.5f;
	public const float MONS_SCALE_MIN = 0.5f;
	//モンスターニックネーム上限
	public const int MAX_LENGTH_MONSTER_NICKNAME = 8;
	// 該当レベル達するとお見合い開始
	public const int MONS_BREED_AVAILABLE_LV = 1;
	//モンスターのレベル、チャンスをマスター定義に置いていいカップリング定数
	public const int MONS_STATUS_INT_CAP_MAX = 999999999;
	/// <summary>
	/// MONS_STATUS_INT_CAP_MAX, at 999999999, is below int.MaxValue (2147483647), so it fits in an
	/// int. The count limit of 30 is far smaller.
	/// </summary>
	public const int MONS_STATUS_NUM_CAP_MAX = 30;	//少なくても指定数まで変異する限界値を保証する

	//お見合いにおけるコスト比下限係数
	public const float MONS_COST_MIN_RATIO = 0.9f;
	//遺伝抱負特性の遺伝数(全体の遺伝確率の兼ね合いもう１スロ遺伝に対応できないため１固定)
	public const int MONS_LATENT_TRAIT_NUM = 1;
	
	//モンスター行動間隔(参照modecontrol)
	public const int MONS_ACTION_INTERVAL_MIN = 45;	//単位はフレーム
	/// <summary>
	/// The action interval spans from 45 to 145 frames, a window 100 frames wide.
	/// </summary>
	public const int MONS_ACTION_INTERVAL_MAX = 145;	//単位はフレーム

	//GOLD制限
	public const int GOLD_MAX = 99999999;				//所持ゴールド最大
	/// <summary>
	/// The bank limit of 999999000 is a multiple of 1000 and sits below int.MaxValue. It is roughly
	/// ten times GOLD_MAX on the line above.
	/// </summary>
	public const int BANK_GOLD_MAX = 999999000;			//スツボ所持ゴールド最大
	public const int GEM_MAX = 99999999;				//所持ジェム最大

	/// <summary>
	/// MONEY_MAX, GOLD_MAX and GEM_MAX all hold the same eight-digit limit, 99999999.
	/// </summary>
	public const int MONEY_MAX = 99999999;				//お金の最大値

	/// <summary>
	/// The caravan level ceiling of 999 is ten times the monster and multiplayer level ceilings of
	/// 99.
	/// </summary>
	public const int CARAVAN_LEVEL_MAX = 999;			//馬車レベル上限

	//歩ガチャぴんを払う限界値
	public const int BANK_PAY_MAX		= 99999000;

	/// <summary>
	/// Player names and monster nicknames have the same limit of 8.
	/// </summary>
	public const int MAX_LENGTH_PLAYER_NAME			= 8;	//プレイヤー名の長さ

	/// <summary>
	/// Buffer size for the farm data.
	/// </summary>
	public const int FARM_BUFFER_MAX = 10;

	//モンスター種別
	public const int MONS_KIND_GROUND  = 0;	///< 陸地
	/// <summary>
	/// Monster kinds are numbered from 0 to 3.
	/// </summary>
	public const int MONS_KIND_FAR     = 1;	///< 遠距離
	public const int MONS_KIND_SKY     = 2;	///< 空中
	public const int MONS_KIND_LARGE   = 3;	///< 大型

	//モンスター追加効果
	public const int MONS_ATK_ADD_EFF_NONE        = 0;	///< なし
	/// <summary>
	/// Zero means no added effect, and each other value names one effect. These numbers differ from
	/// SKILL_CONDITION_* and RESIST_TYPE_*, where poison is 0 and 20, so one family cannot be used
	/// to index another.
	/// </summary>
	public const int MONS_ATK_ADD_EFF_POISON      = 1;	///< 毒
	public const int MONS_ATK_ADD_EFF_POISON_EX   = 2;	///< 猛毒
	public const int MONS_ATK_ADD_EFF_SLEEP       = 3;	///< 眠り
	public const int MONS_ATK_ADD_EFF_MAHOTON     = 4;	///< マホトン
	public const int MONS_ATK_ADD_EFF_CONFUSION   = 5;	///< 混乱
	public const int MONS_ATK_ADD_EFF_PARALYSIS   = 6;	///< 麻痺
	public const int MONS_ATK_ADD_EFF_IMPOSSIBLE  = 7;	///< 行動不能(使用しているモンスターはいないが仕様上意味を持つのでそのままにしておく)
	public const int MONS_ATK_ADD_EFF_MANUSA      = 8;	///< 魅了
	public const int MONS_ATK_ADD_EFF_DECREASE    = 9;	///< ステータス低下

	//モンスターの作戦
	public const int MONS_STRATEGY_BATCHIRI_GANBARE = 0;///< バッチリがんばれ
	/// <summary>
	/// Strategies run from 0 to 5, and NUM_STRATEGY, at 6, counts them for arrays sized per
	/// strategy.
	/// </summary>
	public const int MONS_STRATEGY_GANGAN_IKOUZE    = 1;///< がんがんいこうぜ
	public const int MONS_STRATEGY_INOCHI_DAIJINI   = 2;///< いのち大事に
	public const int MONS_STRATEGY_SUPPORT_TANOMUZE = 3;///< サポ重視で
	public const int MONS_STRATEGY_SENRYOKU_UBAE    = 4;///< 戦力温存で
	public const int MONS_STRATEGY_MP_TSUKAUNA      = 5;///< MPつかうな
	public const int NUM_STRATEGY = 6;///< 作戦総数

	//モンスター隊列タイプ
	public const int MONS_ENCOUNT_FORMATION_RANDOM		= 0;
	/// <summary>
	/// Formation patterns run from 0 to 15. RANDOM is 0 and MANUAL is the last value, 15.
	/// </summary>
	public const int MONS_ENCOUNT_FORMATION_HORIZONTAL	= 1;
	public const int MONS_ENCOUNT_FORMATION_VERTICAL		= 2;
	public const int MONS_ENCOUNT_FORMATION_TILT_LU		= 3;
	public const int MONS_ENCOUNT_FORMATION_TILT_LD		= 4;
	public const int MONS_ENCOUNT_FORMATION_BOX			= 5;
	public const int MONS_ENCOUNT_FORMATION_SLIME			= 6;
	public const int MONS_ENCOUNT_FORMATION_CIRCLE		= 7;
	public const int MONS_ENCOUNT_FORMATION_CROSS			= 8;
	public const int MONS_ENCOUNT_FORMATION_ARROW			= 9;
	public const int MONS_ENCOUNT_FORMATION_DIAMOND		= 10;
	public const int MONS_ENCOUNT_FORMATION_HEART			= 11;
	public const int MONS_ENCOUNT_FORMATION_SQUARE		= 12;
	public const int MONS_ENCOUNT_FORMATION_VORTEX		= 13;
	public const int MONS_ENCOUNT_FORMATION_WAVE			= 14;
	public const int MONS_ENCOUNT_FORMATION_MANUAL		= 15;

	//モンスターの討伐タイプ
	public const int MONS_KILL_TYPE_NORMAL				= 0;
	/// <summary>
	/// Zero is the normal kill. Each higher value is a special case with its own handling.
	/// </summary>
	public const int MONS_KILL_TYPE_NO_EXP_GOLD			= 1;	///< 経験値とゴールドがもらえないタイプ
	public const int MONS_KILL_TYPE_DEFENCE_CARRIAGE	= 2;	///< 撃退戦用
	public const int MONS_KILL_TYPE_BASIRURA			= 3;	///< バシルーラ用

	//性別
	public const int SEX_BOTH = -1;
	/// <summary>
	/// SEX_BOTH is -1, below both real values, so it can never be taken for male (0) or female (1).
	/// </summary>
	public const int SEX_MALE = 0;
	public const int SEX_FEMALE = 1;

	//耐性種別
	public const int RESIST_TYPE_MERA       =  0;
	/// <summary>
	/// Resist types run from 0 to 27, and NUM_RESIST_TYPE counts them. The element order here
	/// (MERA, IO, BAGI, HYADO) differs from the damage cut order below, where HYADO is 1 and IO is
	/// 2.
	/// </summary>
	public const int RESIST_TYPE_IO         =  1;
	public const int RESIST_TYPE_BAGI       =  2;
	public const int RESIST_TYPE_HYADO      =  3;
	public const int RESIST_TYPE_DEIN       =  4;
	public const int RESIST_TYPE_DORUMA     =  5;
	public const int RESIST_TYPE_GIRA       =  6;
	public const int RESIST_TYPE_BETAN      =  7;
	public const int RESIST_TYPE_BREATH_FIRE=  8;
	public const int RESIST_TYPE_BREATH_ICE =  9;
	public const int RESIST_TYPE_SEAL_TAIGI = 10;
	public const int RESIST_TYPE_SEAL_ZANGEKI = 11;
	public const int RESIST_TYPE_SEAL_BREATH = 12;
	public const int RESIST_TYPE_SEAL_DANCE = 13;
	public const int RESIST_TYPE_RUKANI     = 14;
	public const int RESIST_TYPE_BOMIE      = 15;
	public const int RESIST_TYPE_FOOL       = 16;
	public const int RESIST_TYPE_HACK       = 17;
	public const int RESIST_TYPE_ZAKI       = 18;

	/// <summary>
	/// MANUSA starts the second part of the resist list, 19 to 27. These values match
	/// PARADE_RULE_TYPE_RESIST_* one for one.
	/// </summary>
	public const int RESIST_TYPE_MANUSA     = 19;
	public const int RESIST_TYPE_POISON     = 20;
	public const int RESIST_TYPE_MAHOTORA   = 21;
	public const int RESIST_TYPE_MAHOTON    = 22;
	public const int RESIST_TYPE_CONFUSION  = 23;
	public const int RESIST_TYPE_MIND       = 24;
	public const int RESIST_TYPE_PARALYSIS  = 25;
	public const int RESIST_TYPE_SLEEP      = 26;
	public const int RESIST_TYPE_DOWN       = 27;
	/// <summary>
	/// This count of 28 sizes any per-resist array, and adding a resist type means raising it.
	/// </summary>
	public const int NUM_RESIST_TYPE        = 28;
	//ダメージカット種別
	public const int DAMAGE_CUT_TYPE_MERA   = 0;
	/// <summary>
	/// Damage cut types run from 0 to 12. EQUIP_AUGMENT_DAMAGE_CUT_* is always this value plus 8
	/// (MERA 0 becomes 8, POISON 12 becomes 20), and EQUIP_SPECIAL_DAMAGE_CUT_* is this value plus
	/// 1.
	/// </summary>
	public const int DAMAGE_CUT_TYPE_HYADO  = 1;
	public const int DAMAGE_CUT_TYPE_IO     = 2;
	public const int DAMAGE_CUT_TYPE_BAGI   = 3;
	public const int DAMAGE_CUT_TYPE_DEIN   = 4;
	public const int DAMAGE_CUT_TYPE_GIRA   = 5;
	public const int DAMAGE_CUT_TYPE_DORUMA = 6;
	public const int DAMAGE_CUT_TYPE_MAGIC = 7;
	public const int DAMAGE_CUT_TYPE_BREATH = 8;
	public const int DAMAGE_CUT_TYPE_ZANGEKI = 9;
	public const int DAMAGE_CUT_TYPE_TAIGI = 10;
	public const int DAMAGE_CUT_TYPE_DANCE = 11;
	public const int DAMAGE_CUT_TYPE_POISON = 12;
	/// <summary>
	/// Counts the damage cut indices 0 to 12, so it sizes a per-type array.
	/// </summary>
	public const int NUM_DAMAGE_CUT_TYPE    = 13; // ダメージカット数
	//カバー率種別
	public const int GUARD_PROB_TYPE_ZAKI       = 0;
	/// <summary>
	/// Guard probability types run from 0 to 20 and leave out the element resists. Seal taigi is 4
	/// here but 10 in RESIST_TYPE_*, so a resist index cannot be reused as a guard index.
	/// </summary>
	public const int GUARD_PROB_TYPE_AILMENT    = 1;
	public const int GUARD_PROB_TYPE_DEBUFF     = 2;
	public const int GUARD_PROB_TYPE_SEAL       = 3;
	public const int GUARD_PROB_TYPE_SEAL_TAIGI = 4;
	public const int GUARD_PROB_TYPE_SEAL_ZANGEKI = 5;
	public const int GUARD_PROB_TYPE_SEAL_BREATH = 6;
	public const int GUARD_PROB_TYPE_SEAL_DANCE = 7;
	public const int GUARD_PROB_TYPE_RUKANI     = 8;
	public const int GUARD_PROB_TYPE_BOMIE      = 9;
	public const int GUARD_PROB_TYPE_FOOL       = 10;
	public const int GUARD_PROB_TYPE_HACK       = 11;
	public const int GUARD_PROB_TYPE_MANUSA     = 12;
	public const int GUARD_PROB_TYPE_POISON     = 13;
	public const int GUARD_PROB_TYPE_MAHOTORA   = 14;
	public const int GUARD_PROB_TYPE_MAHOTON    = 15;
	public const int GUARD_PROB_TYPE_CONFUSION  = 16;
	public const int GUARD_PROB_TYPE_MIND       = 17;
	public const int GUARD_PROB_TYPE_PARALYSIS  = 18;
	public const int GUARD_PROB_TYPE_SLEEP      = 19;
	public const int GUARD_PROB_TYPE_DOWN       = 20;
	/// <summary>
	/// EQUIP_AUGMENT_GUARD_PROB_* is always this family plus 21 (ZAKI 0 becomes 21, DOWN 20 becomes
	/// 41), and EQUIP_SPECIAL_GUARD_PROB_* is this family plus 14.
	/// </summary>
	public const int NUM_GUARD_PROB_TYPE        = 21;
	/// <summary>
	/// Resist levels rise from weak to normal to invalid, so a larger value means more resistance.
	/// </summary>
	public const int RESIST_WEAK    = 0; // 弱い
	public const int RESIST_NORM    = 1; // なみ
	public const int RESIST_INVALID = 2; // 無効
	public const int NUM_RESIST_LEVEL = 3; // 耐性数

	/// <summary>
	/// Condition types are numbered from 0 to 2.
	/// </summary>
	public const int CONDITION_TYPE_GOOD = 0;
	public const int CONDITION_TYPE_BAD = 1;
	public const int CONDITION_TYPE_OTHER = 2;
	//スカウト肉種別
	public const int SCOUT_MEAT_EFFECT_FIX   = 0; // 固定値
	/// <summary>
	/// Decides whether a meat's effect value is added as a fixed amount or applied as a multiplier.
	/// </summary>
	public const int SCOUT_MEAT_EFFECT_MULTI = 1; // 倍率
	//スカウトアニメーション
	public const int SCOUT_ANIME_NONE   = 0; // なし
	public const int SCOUT_ANIME_FAIL   = 1; // 失敗
	/// <summary>
	/// Ordered from no animation up to the strongest success. Failure (1) sits below normal success
	/// (2).
	/// </summary>
	public const int SCOUT_ANIME_NORMAL = 2; // 通常成功
	public const int SCOUT_ANIME_SUPER  = 3; // 超当たりだー
	//スキルスロット最大数
	public const int SCOUT_SKILL_SLOT_MIN = 7;
	/// <summary>
	/// Scout skill slot counts range from 7 to 15.
	/// </summary>
	public const int SCOUT_SKILL_SLOT_MAX = 15;

	//アクションポイント実行条件フラグ
	public const int AP_CONDITION_NOLOOK      = 0x00; // 条件フラグ
	/// <summary>
	/// These are bit flags. NOLOOK at 0x00 has no bits set, and LOOK, USED, IN and OBJECT each take
	/// their own bit.
	/// </summary>
	public const int AP_CONDITION_LOOK        = 0x01; // 調べたらアクションするアクションポイント
	public const int AP_CONDITION_USED        = 0x02; // 調べたらアクションしないアクションポイント
	public const int AP_CONDITION_IN          = 0x04; // マップから入ってきたときに発動するアクションポイント
	public const int AP_CONDITION_OBJECT      = 0x08; // オブジェクトを調べたとき
	/// <summary>
	/// Combines LOOK and USED: 0x01 | 0x02 = 0x03. A test with this mask matches a point that has
	/// either of the two bits.
	/// </summary>
	public const int AP_CONDITION_ON          = AP_CONDITION_LOOK | AP_CONDITION_USED; // 起動条件
	// 行き先バウンドタイプ
	public const int BASE_TYPE_TOWN     = 1; // 街　V－１～
	/// <summary>
	/// Base types are numbered from 1, so 0 is not one of them.
	/// </summary>
	public const int BASE_TYPE_CAMP     = 2;
	public const int BASE_TYPE_INFIELD  = 3;
	public const int BASE_TYPE_DOOR     = 4;
	public const int BASE_TYPE_GOTO     = 5;

	//地域タイプ
	public const int DUNGEON_TYPE_TRIAL = 1;
	/// <summary>
	/// Dungeon types are also numbered from 1 to 4, so 0 is not a dungeon type.
	/// </summary>
	public const int DUNGEON_TYPE_NORMAL = 2;
	public const int DUNGEON_TYPE_DAILY = 3;	///< デイリーダンジョン
	public const int DUNGEON_TYPE_COUPLE = 4;	///< カップルダンジョン

	//図鑑ロック
	public const int COLLECTION_NO = 0;
	/// <summary>
	/// Three collection states, where UNKNOWN (1) sits between NO (0) and YES (2).
	/// </summary>
	public const int COLLECTION_UNKNOWN = 1;
	public const int COLLECTION_YES = 2;

	//スカウト最低値
	public const int SCOUT_FRIEND_AVG	= 50;			// 必要な値

	//肉種別
	public const int MEAT_TYPE_NORM	= 0;
	/// <summary>
	/// Meat types: 0 for normal and 1 for special.
	/// </summary>
	public const int MEAT_TYPE_SP	= 1;

	//合成
	//材料数最大値
	public const int MAX_SYNTHE_MATERIAL		= 10;
	//合成に必要なゴールド
	public const int SYNTHE_GOLD				= 100;
	//大成功確率初期値
	public const int SYNTHE_GREAT_SUCCESS_PROB_DEFAULT = 20;
	//大成功倍率初期値
	public const int SYNTHE_GREAT_SUCCESS_RATIO_DEFAULT = 150 ;
	//合成評価ランク(勝ちはじめからたべなきゃ変化しません)
	public const int RESULT_RANK_D				= 0;
	/// <summary>
	/// Result ranks rise from D = 0 to SSS = 6. This differs from the monster ranks, where F is 0
	/// and D is 2, so a result rank and a monster rank cannot be compared directly.
	/// </summary>
	public const int RESULT_RANK_C				= 1;
	public const int RESULT_RANK_B				= 2;
	public const int RESULT_RANK_A				= 3;
	public const int RESULT_RANK_S				= 4;
	public const int RESULT_RANK_SS				= 5;
	public const int RESULT_RANK_SSS			= 6;

	/// <summary>
	/// -1 sits below every real result rank and marks the absence of one.
	/// </summary>
	public const int RESULT_RANK_NONE			= -1;

	//スキル関連
	//団数
	public const int MAX_LEARN_SKILL_GROUP		= 2;
	//スキル数
	public const int MAX_LEARN_SKILL_SPECIFIC		= 3;

	//スキル枠からの参照
	public const int SKILL_ROOTS_DEFAULT= 0;		// 通常
	/// <summary>
	/// Numbered sources for skill slots, from 0 (default) to 3 (equipment).
	/// </summary>
	public const int SKILL_ROOTS_TABLE	= 1;		// 個別
	public const int SKILL_ROOTS_ADDITIONAL = 2;	// 追加
	public const int SKILL_ROOTS_EQUIP = 3;			// 装備

	//スキルヒット時エフェクト
	public const int SKILL_HIT_EFFECT_NORMAL = 0;		// 通常エフェクト再生
	/// <summary>
	/// Zero plays the normal effect and 1 shows only the miss display.
	/// </summary>
	public const int SKILL_HIT_EFFECT_MISS_DISP = 1;	// ミス表示のみ

	// スキルヒット時の分類
	public const int SKILL_HITTYPE_HIT		= 0;	// 当たった
	/// <summary>
	/// Hit classifications run from 0 to 4, with NONE last at 4.
	/// </summary>
	public const int SKILL_HITTYPE_MISS		= 1;	// 外れた
	public const int SKILL_HITTYPE_REFLECT	= 2;	// 反射された
	public const int SKILL_HITTYPE_ABSORB	= 3;	// 吸収された
	public const int SKILL_HITTYPE_NONE		= 4;	// 判定なし

	//反射の種類
	public const int SKILL_REFLECT_TYPE_ALL				= 0;	// 全ての効果を反射(ダメージ/回復を含む)
	/// <summary>
	/// Zero reflects everything, including damage and healing, while 1 reflects only the added
	/// effect.
	/// </summary>
	public const int SKILL_REFLECT_TYPE_ADDITIONAL		= 1;	// 追加効果のみ反射

	// スキルの階層
	public const int SKILL_HIERARCHY_MAGIC		= 1;	// 魔法
	/// <summary>
	/// Hierarchies are numbered from 1 to 7, so NUM_SKILL_HIERARCY is 8 and slot 0 of an array
	/// indexed by hierarchy stays unused. PARADE_RULE_TYPE_SKILL_HIERARCHY_* is this value plus 99.
	/// </summary>
	public const int SKILL_HIERARCHY_ZANGEKI	= 2;	// 斬撃
	public const int SKILL_HIERARCHY_BREATH		= 3;	// ブレス
	public const int SKILL_HIERARCHY_DANCE		= 4;	// 踊る
	public const int SKILL_HIERARCHY_TAIGI		= 5;	// 体技
	public const int SKILL_HIERARCHY_SPECIAL	= 6;	// 特殊
	public const int SKILL_HIERARCHY_TRAIT		= 7;	// 特性
	public const int NUM_SKILL_HIERARCY			= 8;

	// スキルの効果カテゴリ
	public const int SKILL_CATEGORY_ATTACK		= 0;	// 攻撃系
	/// <summary>
	/// Effect categories run from 0 to 5, and NUM_SKILL_CATEGORY counts them.
	/// </summary>
	public const int SKILL_CATEGORY_WEAKENING	= 1;	// 弱体化系
	public const int SKILL_CATEGORY_HEALING		= 2;	// 回復系
	public const int SKILL_CATEGORY_REVIVAL		= 3;	// 復活系
	public const int SKILL_CATEGORY_CURE		= 4;	// 治療系
	public const int SKILL_CATEGORY_POWERUP		= 5;	// 強化系
	public const int NUM_SKILL_CATEGORY			= 6;	// スキルの効果カテゴリの最大数

	// スキルの効果範囲
	public const int SKILL_BOUND_RECOVERY_ONE		= 0;	// 味方一体回復
	/// <summary>
	/// Skill bounds run from 0 to 16 without gaps, and NUM_SKILL_BOUND, at 17, counts them.
	/// </summary>
	public const int SKILL_BOUND_RECOVERY_ALL		= 1;	// 味方全体回復
	public const int SKILL_BOUND_ATTACK_ONE			= 2;	// 敵単体攻撃
	public const int SKILL_BOUND_ATTACK_ALL			= 3;	// 敵全体攻撃
	public const int SKILL_BOUND_ATTACK_RADIATION	= 4;	// 敵放射状攻撃
	public const int SKILL_BOUND_ATTACK_CIRCLE		= 5;	// 敵全体攻撃(爆発的な攻撃？)
	public const int SKILL_BOUND_ATTACK_HEAR_CIRCLE	= 6;	// 敵全体攻撃(自分を中心に主に外側に)
	public const int SKILL_BOUND_ME					= 7;	// 自分自身限定
	public const int SKILL_BOUND_ATTACK_RANDOM_ONE	= 8;	// 敵ランダム単体攻撃
	public const int SKILL_BOUND_DEAD_ONE			= 9;	// 死亡モンスター単体対象
	public const int SKILL_BOUND_DOA_ALL			= 10;	// 誰でも全体対象
	public const int SKILL_BOUND_ALL				= 11;	// 全体対象
	public const int SKILL_BOUND_NONE				= 12;	// 効果なし
	public const int SKILL_BOUND_ATTACK_RANDOM_ALL	= 13;	// 敵体ランダム全体対象
	public const int SKILL_BOUND_RECOVERY_RANDOM_ALL= 14;	// 味方体ランダム全体対象
	public const int SKILL_BOUND_ATTACK_SLASH		= 15;	// 敵斜め並び攻撃
	public const int SKILL_BOUND_ATTACK_LINE		= 16;	// 敵横並び攻撃
	public const int NUM_SKILL_BOUND				= 17;	// スキルの効果範囲の最大数

	// スキルの着弾タイミング
	public const int SKILL_HIT_TIMING_NORMAL	= 0;	// 通常攻撃通りの待ち時間が入る
	/// <summary>
	/// Two hit timings: 0 keeps the normal wait and 1 drops it.
	/// </summary>
	public const int SKILL_HIT_TIMING_NO_WAIT	= 1;	// 通常攻撃通りの待ち時間なくなる
	public const int NUM_SKILL_HIT_TIMING		= 2;	// スキルの着弾タイミングの数

	// スキル詠唱タイプ
	public const int SKILL_CHANT_TYPE_NONE		= 0;	// 設定なし
	/// <summary>
	/// Chant types run from 0 to 2, and NUM_SKILL_CHANT_TYPE counts them.
	/// </summary>
	public const int SKILL_CHANT_TYPE_MAGIC		= 1;	// 呪文詠唱
	public const int SKILL_CHANT_TYPE_TECHNIC	= 2;	// 技発声
	public const int NUM_SKILL_CHANT_TYPE		= 3;	// スキル詠唱タイプ数

	// 状態異常邸
	public const int SKILL_CONDITION_POISON				= 0;	// 毒
	/// <summary>
	/// Conditions run from 0 to 28 without gaps, and NUM_SKILL_CONDITION, at 29, sizes a
	/// per-condition array. Poison is 0 here, 1 in MONS_ATK_ADD_EFF_* and 20 in RESIST_TYPE_*.
	/// </summary>
	public const int SKILL_CONDITION_DEADLY_POISON		= 1;	// 猛毒
	public const int SKILL_CONDITION_CONFUSION			= 2;	// 混乱
	public const int SKILL_CONDITION_SLEEP				= 3;	// 眠り
	public const int SKILL_CONDITION_PARALYZE			= 4;	// 麻痺
	public const int SKILL_CONDITION_MANUSA				= 5;	// 魅了
	public const int SKILL_CONDITION_BAIKIRUTO			= 6;	// ステータス低下
	public const int SKILL_CONDITION_DOWN				= 7;	// 戦闘不能
	public const int SKILL_CONDITION_SUKURUTO			= 8;	// スクルト
	public const int SKILL_CONDITION_RUKANI				= 9;	// ルカニ
	public const int SKILL_CONDITION_PIORIMU			= 10;	// ぴオリム
	public const int SKILL_CONDITION_BOMIE				= 11;	// 目くらまし
	public const int SKILL_CONDITION_INTERA				= 12;	// イオラ
	public const int SKILL_CONDITION_FOOL				= 13;	// ゼン
	public const int SKILL_CONDITION_HACK				= 14;	// ヒニンガ
	public const int SKILL_CONDITION_FUBAHA				= 15;	// フバーハ
	public const int SKILL_CONDITION_MAHOTON			= 16;	// マホトン
	public const int SKILL_CONDITION_SEAL_ZANGEKI		= 17;	// 斬撃封じ
	public const int SKILL_CONDITION_SEAL_BREATH		= 18;	// ブレス封じ
	public const int SKILL_CONDITION_SEAL_DANCE			= 19;	// 踊る封じ
	public const int SKILL_CONDITION_SEAL_TAIGI			= 20;	// 体技封じ
	public const int SKILL_CONDITION_MIND				= 21;	// 心
	public const int SKILL_CONDITION_MAGIC_BARRIER		= 22;	// マジックバリア
	public const int SKILL_CONDITION_ATTACKKANTA		= 23;	// アタック管理下
	public const int SKILL_CONDITION_MAHOKANTA			= 24;	// マホ管理下
	public const int SKILL_CONDITION_RIHOIMI			= 25;	// リホイミ
	public const int SKILL_CONDITION_ZAKI				= 26;	// ザキ
	public const int SKILL_CONDITION_GYAKUFU			= 27;	// 逆風
	public const int SKILL_CONDITION_AMOR_RAIN			= 28;	// 恵みの雨
	public const int NUM_SKILL_CONDITION				= 29;

	// スキルダメージ種別
	public const int SKILL_DAMAGE_TYPE_FIX				= 0; // 固定
	/// <summary>
	/// Damage types run from 0 to 4, and NUM_SKILL_DAMAGE_TYPE counts them.
	/// </summary>
	public const int SKILL_DAMAGE_TYPE_PHYSICAL			= 1; // 物理計算
	public const int SKILL_DAMAGE_TYPE_INT				= 2; // 賢さ計算
	public const int SKILL_DAMAGE_TYPE_HP_RATIO			= 3; // HP割合計算
	public const int SKILL_DAMAGE_TYPE_MP_RATIO			= 4; // MP割合計算
	public const int NUM_SKILL_DAMAGE_TYPE				= 5; // スキルダメージ種別数

	// MP消費タイプ
	public const int SKILL_MP_TYPE_ONE					= 0; // 単体
	/// <summary>
	/// Two MP consumption types, for one target or for the party.
	/// </summary>
	public const int SKILL_MP_TYPE_PARTY				= 1; // 全体
	public const int NUM_SKILL_MP_TYPE					= 2; // MP消費タイプの数

	/// <summary>
	/// Bullet kinds for skills, numbered from 0 to 2.
	/// </summary>
	public const int SKILL_BULLET_NONE					= 0; // 飛弾なし
	public const int SKILL_BULLET_CURVE					= 1; // 飛弾カーブ
	public const int SKILL_BULLET_ABSORB				= 2; // 相手から吸い取る

	/// <summary>
	/// Remote bullets use their own two-value numbering, starting at 0 like SKILL_BULLET_*, so a
	/// value from one family cannot be used in the other.
	/// </summary>
	public const int REMOTE_BULLET_CURVE				= 0; // 遠隔飛弾カーブ
	public const int REMOTE_BULLET_STRAIGHT				= 1; // 遠隔飛弾直進

	/// <summary>
	/// Effect placement for a skill action, either the normal position or at the target's feet.
	/// </summary>
	public const int SKILL_EFFECT_ACTION_NORMAL			= 0; // 通常
	public const int SKILL_EFFECT_ACTION_TARGET_BOTTOM	= 1; // 対象の足元
	/// <summary>
	/// SKILL_REFLECT_ACTION and SKILL_REFLECT_HIT form a pair of their own, 0 and 1, separate from
	/// SKILL_REFLECT_TYPE_* above.
	/// </summary>
	public const int SKILL_REFLECT_ACTION				= 0;
	public const int SKILL_REFLECT_HIT					= 1;

	/// <summary>
	/// Hit check methods run from 0 to 3. TABLE (2) picks one of the success tables listed just
	/// below.
	/// </summary>
	public const int SKILL_HITCHECK_SURELY				= 0; // 必ず当たる
	public const int SKILL_HITCHECK_PHYSICAL			= 1; // 物理計算
	public const int SKILL_HITCHECK_TABLE				= 2; // 成功率テーブル
	public const int SKILL_HITCHECK_FIX					= 3; // 固定値
	/// <summary>
	/// Success tables run from 0 to 5. B1 and B2 come after C even though both relate to B.
	/// </summary>
	public const int SKILL_SUCCESS_TBL_SURELY  			= 0;
	public const int SKILL_SUCCESS_TBL_A       			= 1;
	public const int SKILL_SUCCESS_TBL_B       			= 2;
	public const int SKILL_SUCCESS_TBL_C       			= 3;
	public const int SKILL_SUCCESS_TBL_B1      			= 4; //B相当、かつ、調整値-5%
	public const int SKILL_SUCCESS_TBL_B2      			= 5; //B相当、かつ、調整値-10%

	// 特性種別
	public const int TRAIT_TYPE_KOKOROE       			= 0x00; // 心得
	/// <summary>
	/// Trait types are written in hex and run from 0x00 to 0x21 (33) without gaps.
	/// </summary>
	public const int TRAIT_TYPE_KILLER        			= 0x01; // キラー
	public const int TRAIT_TYPE_KOTSU         			= 0x02; // 骨
	public const int TRAIT_TYPE_TSUKAITE      			= 0x03; // 使い手
	public const int TRAIT_TYPE_RENZOKU       			= 0x04; // 連続
	public const int TRAIT_TYPE_KOUGEKI       			= 0x05; // こうげき
	public const int TRAIT_TYPE_AFTER_ACTION  			= 0x06; // 行動後特性
	public const int TRAIT_TYPE_SUCKER_PUNCH  			= 0x07; // 奇襲
	public const int TRAIT_TYPE_BEFORE_ACTION 			= 0x08; // 行動前特性
	public const int TRAIT_TYPE_CRITICAL_DAMAGE			= 0x09; // 会心
	public const int TRAIT_TYPE_USE_SKILL    			= 0x0A; // スキル効果
	public const int TRAIT_TYPE_REGIST_SKILL  			= 0x0B; // 耐性
	public const int TRAIT_TYPE_GUARD_DAMAGE  			= 0x0C; // ガード
	public const int TRAIT_TYPE_GUARD_PROB    			= 0x0D; // カバー率
	public const int TRAIT_TYPE_GUARD_SKILL   			= 0x0E; // カバー
	public const int TRAIT_TYPE_RESIST_SET_TARGET		= 0x0F; // 耐性セット（対象指定）
	public const int TRAIT_TYPE_DAMAGE_CUT    			= 0x10; // ダメージ遺伝カット
	/// <summary>
	/// The additive status traits 0x11 to 0x18 follow the stat order of EQUIP_AUGMENT_* 0 to 7, so
	/// an additive trait equals 0x11 plus that augment index.
	/// </summary>
	public const int TRAIT_TYPE_STATUS_UP_HP_ADD		= 0x11;
	public const int TRAIT_TYPE_STATUS_UP_MP_ADD		= 0x12;
	public const int TRAIT_TYPE_STATUS_UP_ATK_ADD		= 0x13;
	public const int TRAIT_TYPE_STATUS_UP_DEF_ADD		= 0x14;
	public const int TRAIT_TYPE_STATUS_UP_AGL_ADD		= 0x15;
	public const int TRAIT_TYPE_STATUS_UP_INT_ADD		= 0x16;
	public const int TRAIT_TYPE_STATUS_UP_CRI_ADD		= 0x17;
	public const int TRAIT_TYPE_STATUS_UP_DDG_ADD		= 0x18;
	/// <summary>
	/// Each multiplicative trait is its additive counterpart plus 8: HP_ADD 0x11 becomes HP_MUL
	/// 0x19, and DDG_ADD 0x18 becomes DDG_MUL 0x20.
	/// </summary>
	public const int TRAIT_TYPE_STATUS_UP_HP_MUL		= 0x19;
	public const int TRAIT_TYPE_STATUS_UP_MP_MUL		= 0x1A;
	public const int TRAIT_TYPE_STATUS_UP_ATK_MUL		= 0x1B;
	public const int TRAIT_TYPE_STATUS_UP_DEF_MUL		= 0x1C;
	public const int TRAIT_TYPE_STATUS_UP_AGL_MUL		= 0x1D;
	public const int TRAIT_TYPE_STATUS_UP_INT_MUL		= 0x1E;
	public const int TRAIT_TYPE_STATUS_UP_CRI_MUL		= 0x1F;
	public const int TRAIT_TYPE_STATUS_UP_DDG_MUL		= 0x20;
	/// <summary>
	/// 0x21 is the highest trait type, directly after DDG_MUL at 0x20.
	/// </summary>
	public const int TRAIT_TYPE_HIERARCHY_SKILL			= 0x21; // 特定階層スキルの効果量変化

	// 特性の効果タイミング
	public const int TRAIT_EFFECT_TIMING_NONE = 0;	// いつでも有効
	/// <summary>
	/// Zero marks a trait that is always active. START and HIT are the two timed cases.
	/// </summary>
	public const int TRAIT_EFFECT_TIMING_START = 1;
	public const int TRAIT_EFFECT_TIMING_HIT = 2;

	//戦闘ダメージ種別
	public const int BATTLE_DAMAGE_TYPE_NORMAL	= 0;
	/// <summary>
	/// Damage sources are numbered from 0 to 3.
	/// </summary>
	public const int BATTLE_DAMAGE_TYPE_SKILL	= 1;
	public const int BATTLE_DAMAGE_TYPE_CONDITION = 2;
	public const int BATTLE_DAMAGE_TYPE_TRAIT = 3;

	//戦闘での逐一ダメージ管理
	public const int DAMAGE_HIT_TYPE_NORMAL = 0;
	/// <summary>
	/// A plain hit is 0 and a critical hit is 1.
	/// </summary>
	public const int DAMAGE_HIT_TYPE_CRITICAL = 1;

	//---------------------------------------------------
	// アイテム(ここにもアイテム定義はおいとく必要があるみたい)
	//---------------------------------------------------
	//アイテム所持上限数(通常)
	public const int ITEM_MAX = 99;
	//ランクアップ素材所持上限数(特殊)
	public const int ITEM_RANKUP_MAX = 999;
	//メール一枚に封入するアイテムの上限数
	public const int MAIL_ITEM_MAX = 50;
	//期限つき大事なものの上限
	public const int IMPORTANT_ITEM_EXPIRE_DATE_MAX = 999;
	//アイテム使用時効果範囲
	public const int ITEM_CONSUME_CATEGORY_ATTACK			= 0;	// 攻撃
	/// <summary>
	/// Item consumption categories run from 0 to 8.
	/// </summary>
	public const int ITEM_CONSUME_CATEGORY_WEAKENING		= 1;	//弱体化
	public const int ITEM_CONSUME_CATEGORY_HEAL_HP			= 2;	// HP回復
	public const int ITEM_CONSUME_CATEGORY_HEAL_MP			= 3;	// MP回復
	public const int ITEM_CONSUME_CATEGORY_TENSION_UP		= 4;	// 張り回復
	public const int ITEM_CONSUME_CATEGORY_REVIVAL			= 5;	// 戦闘不能からの復活
	public const int ITEM_CONSUME_CATEGORY_CURE				= 6;	// 状態異常治療(眠り、混乱、まひ)
	public const int ITEM_CONSUME_CATEGORY_POWERUP			= 7;	// てきスタイル
	public const int ITEM_CONSUME_CATEGORY_STAMINA_UP		= 8;	// ボーナス

	/// <summary>
	/// NUM_ITEM_CONSUME_CATEGORY, at 9, counts the categories 0 to 8 for per-category arrays.
	/// </summary>
	public const int NUM_ITEM_CONSUME_CATEGORY 				= 9;	// ## は戦闘からの流用で考えられる

	/// <summary>
	/// Item bounds run from 0 to 10, and NUM_ITEM_BOUND, at 11, counts them. These are a separate
	/// numbering from SKILL_BOUND_*.
	/// </summary>
	public const int ITEM_BOUND_PLAYER_ONE					= 0;	//単体対象
	public const int ITEM_BOUND_PLAYER_ALL					= 1;	//全体対象
	public const int ITEM_BOUND_PLAYER_CIRCLE				= 2;	//放射状
	public const int ITEM_BOUND_ENEMY_ONE					= 3;	//単体攻撃
	public const int ITEM_BOUND_ENEMY_ALL					= 4;	//全体攻撃
	public const int ITEM_BOUND_ENEMY_CIRCLE				= 5;	//爆発状
	public const int ITEM_BOUND_PLAYER_DEAD_ONE				= 6;	//単体対象(戦闘不能限定)
	public const int ITEM_BOUND_PLAYER_DEAD_ALL				= 7;	//全体対象(戦闘不能限定)
	public const int ITEM_BOUND_PLAYER_DEAD_CIRCLE			= 8;	//放射状(戦闘不能限定)
	public const int ITEM_BOUND_PLAYER_DOA_ALL				= 9;	//誰でも全体対象
	public const int ITEM_BOUND_PLAYER_DOA_CIRCLE			= 10;	//誰でも放射上
	public const int NUM_ITEM_BOUND							= 11;	//アイテムのバウンド数	

	/// <summary>
	/// Item categories run from 0 to 15 without gaps, and NUM_ITEM_CATEGORY, at 16, counts them.
	/// </summary>
	public const int ITEM_CATEGORY_CONSUME					= 0;	// 消費系
	public const int ITEM_CATEGORY_CHARACTER				= 1;	// 人物系
	public const int ITEM_CATEGORY_CARRIAGE					= 2;	// 馬車系
	public const int ITEM_CATEGORY_SEED						= 3;	// 拡張系
	public const int ITEM_CATEGORY_FOOD						= 4;	// 食材系
	public const int ITEM_CATEGORY_MEAT						= 5;	// 肉系
	public const int ITEM_CATEGORY_LURE						= 6;	// 釣り餌系
	public const int ITEM_CATEGORY_MATERIAL					= 7;	// 素材系
	public const int ITEM_CATEGORY_GARDENING				= 8;	// 栽培用系
	public const int ITEM_CATEGORY_VIRTUAL					= 9;	// 仮想系
	public const int ITEM_CATEGORY_RAIDBOSS					= 10;	// レイドボス系
	public const int ITEM_CATEGORY_IMPORTANT				= 11;	// たいせつなもの系
	public const int ITEM_CATEGORY_EQUIP					= 12;	// 装備品
	public const int ITEM_CATEGORY_RANKUP					= 13;	// ランクアップ系
	public const int ITEM_CATEGORY_KEY						= 14;	// 鍵
	public const int ITEM_CATEGORY_TICKET					= 15;	// チケット
	public const int NUM_ITEM_CATEGORY						= 16;	// アイテムカテゴリ数	

	/// <summary>
	/// Seed effects 0 to 5 match STATUS_HP to STATUS_INT exactly (HP 0 through INT 5), so a seed
	/// effect value is also a status index.
	/// </summary>
	public const int ITEM_EFFECT_SEED_HP					= 0;	// HP
	public const int ITEM_EFFECT_SEED_MP					= 1;	// MP
	public const int ITEM_EFFECT_SEED_ATK					= 2;	// ATK
	public const int ITEM_EFFECT_SEED_DEF					= 3;	// DEF
	public const int ITEM_EFFECT_SEED_AGL					= 4;	// AGL
	public const int ITEM_EFFECT_SEED_INT					= 5;	// INT
	public const int NUM_ITEM_EFFECT_SEED					= 6;	// 種100％盛り

	// 料理強化タイプ
	public const int FOOD_STATUS_TYPE_ADD					= 0;	//絶対値強化
	/// <summary>
	/// Food boosts either add a fixed amount (0) or apply a percentage (1).
	/// </summary>
	public const int FOOD_STATUS_TYPE_MUL					= 1;	//パーセント強化

	// ---------------------------------
	//種の効果値範囲
	// ---------------------------------
	public const int SEED_HP_UP_MIN= 4;		//最小値
	/// <summary>
	/// Each stat's seed range has MIN no greater than MAX. AGL has the narrowest range, 1 to 2, and
	/// HP the highest, 4 to 6.
	/// </summary>
	public const int SEED_HP_UP_MAX= 6;		//最大値
	public const int SEED_MP_UP_MIN= 3;		//最小値
	public const int SEED_MP_UP_MAX= 5;		//最大値
	public const int SEED_ATK_UP_MIN= 1;	//最小値
	public const int SEED_ATK_UP_MAX= 3;	//最大値
	public const int SEED_DEF_UP_MIN= 1;	//最小値
	public const int SEED_DEF_UP_MAX= 3;	//最大値
	public const int SEED_AGL_UP_MIN= 1;	//最小値
	public const int SEED_AGL_UP_MAX= 2;	//最大値
	public const int SEED_INT_UP_MIN= 1;	//最小値
	public const int SEED_INT_UP_MAX= 3;	//最大値

	// ---------------------------------
	//馬車リスト表示カテゴリー
	// ---------------------------------
	public const int CARRIAGE_CARRIAR= 0;
	/// <summary>
	/// Carriage list categories are numbered from 0 to 4.
	/// </summary>
	public const int CARRIAGE_WHEEL=1;
	public const int CARRIAGE_PROOF=2;
	public const int CARRIAGE_HORSE=3;
	public const int CARRIAGE_EXTRA=4;

	// ---------------------------------
	// クエスト関係
	// ---------------------------------

	//バトル終了ステート
	public const int QUEST_START   = -1;		//状態待ち
	/// <summary>
	/// QUEST_START is -1, below every end state, so it marks the time before any result exists.
	/// </summary>
	public const int QUEST_SUCCESS = 0;			//クエスト成功
	public const int QUEST_FAILED  = 1;			//クエスト失敗
	public const int QUEST_RETIRE  = 2;			//クエストリタイア
	public const int QUEST_ESCAPE  = 3;			//クエスト強制脱出(スペシャル扱い 戦闘終了直結ではない)
	/// <summary>
	/// The encounter modes run from 0 to 2 and are independent of the end states above.
	/// </summary>
	public const int QUEST_ENCOUNT_MODE_NORMAL = 0;			// 通常の滞在戦闘
	public const int QUEST_ENCOUNT_MODE_TREASURE = 1;		// 宝箱戦闘
	public const int QUEST_ENCOUNT_MODE_MONSTER	= 2;		// 遭遇戦闘
	/// <summary>
	/// Value of 8 for the monster mode.
	/// </summary>
	public const int QUEST_MONSTER_MODE_NUM		= 8;		// 一人現れる確率

	//HP回復量(10秒回復式)
	public const int HP_RECOVERY_TIME = 100000;	// 回復猶予時間(10で割るとターン数が出る)読み方計算MAX	で変動する
	/// <summary>
	/// HP and MP recovery share the value 100000. By the rule in their comments, dividing by 10
	/// gives 10000 turns.
	/// </summary>
	public const int MP_RECOVERY_TIME = 100000;	// 回復猶予時間(10で割るとターン数が出る)読み方計算MAX	で変動する

	// 復活種別
	public const int REVIVAL_TYPE_CHURCH	= 0;	//教会
	/// <summary>
	/// Revival types are numbered from 0 to 2, and REVIVAL_PRICE gives a base price of 10.
	/// </summary>
	public const int REVIVAL_TYPE_ZAORARU	= 1;	//ザオラル
	public const int REVIVAL_TYPE_ZAORIKU	= 2;	//ザオリク
	// 復活ベースの値段
	public const int REVIVAL_PRICE = 10;

	// アイテム売買
	public const int ITEM_DEALING_BUY = 0;	// 買う
	/// <summary>
	/// Buying is 0 and selling is 1.
	/// </summary>
	public const int ITEM_DEALING_SELL = 1;	// 売る

	// 依頼状(EQUEST) 
	public const int EQUEST_TYPE_MAIN = 0;			// メインの依頼
	/// <summary>
	/// EQUEST types: 0 for main and 1 for sub.
	/// </summary>
	public const int EQUEST_TYPE_SUB = 1;			// サブの依頼
	
	/// <summary>
	/// EQUEST categories: 0 for automatic acceptance and 1 for acceptance by command.
	/// </summary>
	public const int EQUEST_CATEGORY_AUTO = 0;		// 自動受注
	public const int EQUEST_CATEGORY_ORDER = 1;		// コマンド受注

	/// <summary>
	/// The trigger values 1000 and 1001 sit far above the 0-based state and type values, so they
	/// cannot be mistaken for either.
	/// </summary>
	public const int EQUEST_TRIGGER_AREAMAP_IN	   = 1000;		//サブ依頼トリガー(マップが開き始めたら)
	public const int EQUEST_TRIGGER_AREAMAP_CAMP_IN = 1001;		//サブ依頼トリガー(前線基地の場所をタッチしたら)

	/// <summary>
	/// States advance in ascending order from pre-accept (0) to cleared (3), so a test for greater
	/// than or equal to ATTAIN covers both attained and cleared.
	/// </summary>
	public const int EQUEST_STATE_PRE_ACCEPT = 0;	// 発行前
	public const int EQUEST_STATE_ACCEPT = 1;		// 受注中
	public const int EQUEST_STATE_ATTAIN = 2;		// 達成
	public const int EQUEST_STATE_CLEAR = 3;		// 依頼終了

	/// <summary>
	/// NONE is -1, below the three real attain types 0 to 2.
	/// </summary>
	public const int EQUEST_ATTAIN_TYPE_NONE = -1;		// 無し
	public const int EQUEST_ATTAIN_TYPE_HUNT = 0;		// 討伐
	public const int EQUEST_ATTAIN_TYPE_MOVE = 1;		// 移動
	public const int EQUEST_ATTAIN_TYPE_DELIVERY = 2;	// 納品

	// クエスト登場条件種類
	public const int EQUEST_APPEAR_TERMS_NONE		= 0;	// 通常
	/// <summary>
	/// Appear terms: 0 for normal and 1 for a cleared quest.
	/// </summary>
	public const int EQUEST_APPEAR_TERMS_CLEAR_QUEST = 1;	// クエストクリア

	// クエスト受注条件種類
	public const int EQUEST_ACCEPT_TERMS_NONE		= 0;	// 通常
	/// <summary>
	/// Accept terms are numbered from 0 to 4.
	/// </summary>
	public const int EQUEST_ACCEPT_TERMS_LEVEL		= 1;	// レベル指定
	public const int EQUEST_ACCEPT_TERMS_MONSTER	= 2;	// モンスター所持
	public const int EQUEST_ACCEPT_TERMS_DAY		= 3;	// 曜日のみ
	public const int EQUEST_ACCEPT_TERMS_HONOR		= 4;	//　名誉
	
	// 報酬種類区分
	public const int EQUEST_REWARD_TYPE_ITEM		= 0;	//アイテム
	/// <summary>
	/// Reward types here put MONSTER at 2 and TITLE at 4, while REWARD_CATEGORY_* puts TITLE at 2
	/// and MONSTER at 4, so these values cannot be passed between the two families.
	/// </summary>
	public const int EQUEST_REWARD_TYPE_GOLD		= 1;	//ゴールド
	public const int EQUEST_REWARD_TYPE_MONSTER		= 2;	//モンスター
	public const int EQUEST_REWARD_TYPE_PROFILE_ICON	= 3;	//プロフィールアイコン
	public const int EQUEST_REWARD_TYPE_TITLE		= 4;	//称号
	public const int EQUEST_REWARD_TYPE_GEM			= 5;	//ジェム
	public const int EQUEST_REWARD_TYPE_EQUIP		= 6;	//装備

	// デイリークエスト関係
	public const int DAILYQUEST_SHEET_MAX = 6;		// 毎日最大数
	/// <summary>
	/// With 6 sheets a day and 5 quests per sheet, one day holds at most 6 × 5 = 30 quests.
	/// </summary>
	public const int DAILYQUEST_ROW_MAX = 5;		// 受注するシート内の最大クエスト数

	// イベント状態
	public const int EVENT_STATE_END = 0;
	/// <summary>
	/// Event state: 0 for ended and 1 for active.
	/// </summary>
	public const int EVENT_STATE_ACTIVE = 1;

	// イベントレルム種別
	public const int EVENT_TYPE_BOTH	= 0;	///< 両方適応
	/// <summary>
	/// BOTH is 0, and the two realm-specific event types are 1 and 2.
	/// </summary>
	public const int EVENT_TYPE_CLIENT	= 1;	///< クライアント
	public const int EVENT_TYPE_SERVER = 2;		///< サーバー

	// イベント復活タイプ
	public const int EVENT_REVIVAL_NONE			= 0;	///< 復活する期間無し
	/// <summary>
	/// Revival types run from 0 to 10. Each weekday type has its own value from 2 to 8, between
	/// EVERY_DAY and EVERY_WEEK.
	/// </summary>
	public const int EVENT_REVIVAL_EVERY_DAY	= 1;	///< 毎日復活タイプ
	public const int EVENT_REVIVAL_MONDAY		= 2;	///< 第２月曜日復活タイプ
	public const int EVENT_REVIVAL_TUESDAY		= 3;	///< 第３火曜日復活タイプ
	public const int EVENT_REVIVAL_WEDNESDAY	= 4;	///< 第5水曜日復活タイプ
	public const int EVENT_REVIVAL_THURSDAY		= 5;	///< 第一木曜日復活タイプ
	public const int EVENT_REVIVAL_FRIDAY		= 6;	///< 第２金曜日復活タイプ
	public const int EVENT_REVIVAL_SATURDAY		= 7;	///< 第3土曜日復活タイプ
	public const int EVENT_REVIVAL_SUNDAY		= 8;	///< 第二日曜日復活タイプ
	public const int EVENT_REVIVAL_EVERY_WEEK	= 9;	///< 毎週復活(何曜からでもOK)
	public const int EVENT_REVIVAL_EVERY_MONTH	= 10;	///< 毎月復活
	/// <summary>
	/// Time of day in hours, minutes and seconds: midnight.
	/// </summary>
	public const string EVENT_REVIVAL_HOUR		= "00:00:00";	///< 復活する時間

	// オプションイベントタイプ
	public const int EVENT_KIND_SEED			= 0;	///< 特殊種
	/// <summary>
	/// Option event kinds are numbered from 0 to 5.
	/// </summary>
	public const int EVENT_KIND_EXP				= 1;	///< 経験値
	public const int EVENT_KIND_GOLD			= 2;	///< ゴールド
	public const int EVENT_KIND_MONSTER			= 3;	///< モンスター
	public const int EVENT_KIND_ITEM			= 4;	///< アイテム
	public const int EVENT_KIND_EXP_MONSTER_ONLY= 5;	///< モンスター経験値

	// お知らせ位置参照用
	public const int SET_USER_DATA_INITIALIZE			= 0;
	/// <summary>
	/// User data positions are numbered from 0 to 2.
	/// </summary>
	public const int SET_USER_DATA_TUTORIAL2			= 1;
	public const int SET_USER_DATA_TUTORIAL3			= 2;
	/// <summary>
	/// The message set constants of each facility start again at 0, so a value only means something
	/// together with its facility prefix.
	/// </summary>
	public const int ITEM_SHOP_MSG_SET_NORMAL			= 0;	// 通常	
	public const int ITEM_SHOP_MSG_SET_LUCKY			= 1;	// 適当な文章を適当に書きたいときに利用
	public const int ITEM_SHOP_MSG_SET_TEST				= 2;	// TEST
	public const int CHURCH_MSG_SET_NORMAL				= 0;	// 通常	
	public const int CHURCH_MSG_SET_LUCKY				= 1;	// 適当な文章を適当に書きたいときに利用
	public const int CHURCH_MSG_SET_GHOST				= 2;	// おばけヴァージョン
	public const int CHURCH_MSG_SET_TEST				= 2;	// UI表示テスト(前線基地に表示)
	/// <summary>
	/// BAR_MSG_SET_NORMAL and BAR_MSG_SET_BARTENDER are both 0, so either name selects the same
	/// message set.
	/// </summary>
	public const int BAR_MSG_SET_NORMAL					= 0; 	// 常態
	public const int BAR_MSG_SET_BARTENDER				= 0; 	// マスター 00230にMAP移行により変更
	public const int BAR_MSG_SET_BUNNY					= 1; 	// バニー 00230にMAP移行により変更
	public const int INN_MSG_SET_NORMAL					= 0;	// 通常	
	public const int INN_MSG_SET_LUCKY					= 1;	// 適当な文章を適当に書きたいときに利用
	public const int PREMIUM_SHOP_MSG_SET_NORMAL		= 0;	// 通常			
	public const int PREMIUM_SHOP_MSG_SET_SCOUT			= 1;	// スカウト
	public const int PREMIUM_SHOP_MSG_SET_TEST			= 2;	// TEST
	public const int PORT_MSG_SET_NORMAL				= 0;	// PB通常

	// PostBOX
	public const int NUM_SCOUT_CANDIDACY				= 2;


	//WeekState
	public const int ID_SUNDAY		= 0;
	/// <summary>
	/// Sunday through Saturday are 0 to 6, the same numbering as System.DayOfWeek, so casting a
	/// DayOfWeek to int yields these values.
	/// </summary>
	public const int ID_MONDAY		= 1;
	public const int ID_TUESDAY		= 2;
	public const int ID_WEDNESDAY	= 3;
	public const int ID_THURSDAY	= 4;
	public const int ID_FRIDAY		= 5;
	public const int ID_SATURDAY	= 6;


	///ギルドランキングのタイプ
	public const int GUILD_RANKING_CATEGORY_OVERALL			= 0;	// 総合
	/// <summary>
	/// Guild ranking categories run from 0 to 7.
	/// </summary>
	public const int GUILD_RANKING_CATEGORY_DEFEAT			= 1;	// 討伐
	public const int GUILD_RANKING_CATEGORY_GETGOLD			= 2;	// 合成
	public const int GUILD_RANKING_CATEGORY_GIVE_DAMAGE		= 3;	// 与ダメージ
	public const int GUILD_RANKING_CATEGORY_RECEIVE_DAMAGE	= 4;	// 被ダメージ
	public const int GUILD_RANKING_CATEGORY_SCOUTPOINT		= 5;	// スカウトポイント
	public const int GUILD_RANKING_CATEGORY_EXP				= 6;	// 巡回経験値
	public const int GUILD_RANKING_CATEGORY_EVENT			= 7;	// イベントボス

	//ランキング通知
	public const int RANKING_NOTIFICATION_TYPE_NORMAL = 1;	// 通常
	/// <summary>
	/// The ranking notification constants start at 1, unlike most families here, so 0 is not a
	/// valid type.
	/// </summary>
	public const int RANKING_NOTIFICATION_TYPE_EVENT = 2;	// イベント

	/// <summary>
	/// Rank types run from 1 to 3.
	/// </summary>
	public const int RANKING_NOTIFICATION_RANK_TYPE_PERSONAL		= 1;	// 個人ランキング
	public const int RANKING_NOTIFICATION_RANK_TYPE_GUILD			= 2;	// ギルドランキング
	public const int RANKING_NOTIFICATION_RANK_TYPE_GUILD_VS		= 3;	// ギルドvsランキング

	/// <summary>
	/// Ranking reward types run from 1 to 6. They are numbered differently from REWARD_CATEGORY_*,
	/// where items are 0 and gold is 1.
	/// </summary>
	public const int RANKING_NOTIFICATION_REWARD_TYPE_ITEM			= 1;	// アイテム
	public const int RANKING_NOTIFICATION_REWARD_TYPE_TITLE			= 2;	// 称号
	public const int RANKING_NOTIFICATION_REWARD_TYPE_GUILD_BONUS	= 3;	// ギルドバフ
	public const int RANKING_NOTIFICATION_REWARD_TYPE_ICON			= 4;	// アイコン
	public const int RANKING_NOTIFICATION_REWARD_TYPE_MONSTER		= 5;	// モンスター
	public const int RANKING_NOTIFICATION_REWARD_TYPE_GOLD			= 6;	// ゴールド

	// 背景データ固定値
	public const int BG_TIME_TYPE_NOON	   = 0;	// 昼
	/// <summary>
	/// Background times are numbered from 0 to 2.
	/// </summary>
	public const int BG_TIME_TYPE_EVENING	   = 1;	// 夕
	public const int BG_TIME_TYPE_NIGHT = 2;	// 夜

	// スカウト確率
	public const int SCOUT_CHANCE_TYPE_NONE = 0;	// 0%
	/// <summary>
	/// The LOW, MID and HIGH types pair with the float percentages declared below. NONE and 100PER
	/// have no float constant.
	/// </summary>
	public const int SCOUT_CHANCE_TYPE_LOW = 1;		// 10%
	public const int SCOUT_CHANCE_TYPE_MID = 2;		// 20%
	public const int SCOUT_CHANCE_TYPE_HIGH = 3;	// 30％
	public const int SCOUT_CHANCE_TYPE_100PER = 4;	// 100%
	// 確率値
	public const float SCOUT_CHANCE_LOW = 10.0f;
	/// <summary>
	/// The chances are stored as whole percentages in float form (10, 20, 30), not as fractions of
	/// 1.
	/// </summary>
	public const float SCOUT_CHANCE_MID = 20.0f;
	public const float SCOUT_CHANCE_HIGH = 30.0f;

	// 食事参加食材からの種別
	public const int FOOD_TYPE_FOOD = 0;
	/// <summary>
	/// Food type: 0 for food and 1 for material.
	/// </summary>
	public const int FOOD_TYPE_MATERIAL = 1;

	// 食材増加量
	public const int FOOD_ADD_ATTACHED = 10;

	// カーソル
	public const int CURSOR_ICON_SWORD = 0;
	/// <summary>
	/// Cursor icon: 0 for sword and 1 for hand.
	/// </summary>
	public const int CURSOR_ICON_HAND = 1;

	// メール種別
	public const int MAX_MAIL_MULTI_RECEIVE = 100;	// 一括受取最大値
	/// <summary>
	/// In this status family RECEIVED is 2, while MAIL_OPEN_STATUS_RECEIVED below is 0, so a status
	/// value must be read against the family it came from.
	/// </summary>
	public const int MAIL_STATUS_UNREAD = 0;		// 未読
	public const int MAIL_STATUS_READ		= 1;	// 既読
	public const int MAIL_STATUS_RECEIVED	= 2;	// 受取済
	
	/// <summary>
	/// Open statuses are numbered from 0 to 4. Only RECEIVE (1) marks a mail that can still be
	/// received.
	/// </summary>
	public const int MAIL_OPEN_STATUS_RECEIVED		 = 0;	// 受取済
	public const int MAIL_OPEN_STATUS_RECEIVE		 = 1;	// 受領可能
	public const int MAIL_OPEN_STATUS_CANT_RECEIVE	 = 2;	// 受領不可
	public const int MAIL_OPEN_STATUS_EXPIRE		 = 3;	// 期限切れ
	public const int MAIL_OPEN_STATUS_BRIDGE_STOP	 = 4;	// その他アイテムの受領停止

	/// <summary>
	/// Mail icons are numbered from 0 to 4.
	/// </summary>
	public const int MAIL_ICON_MANAGEMENT		= 0;	// 管理（デフォルト系）
	public const int MAIL_ICON_EQUEST			= 1;	// 依頼
	public const int MAIL_ICON_GUILD			= 2;	// ギルド
	public const int MAIL_ICON_CARAVAN_UNION	= 3;	// 馬車連結エラー
	public const int MAIL_ICON_TEAM				= 4;	// チーム

	/// <summary>
	/// Mail categories run from 0 to 10. GEM is 7 here but 5 in REWARD_CATEGORY_* and
	/// LOGIN_BONUS_CATEGORY_*.
	/// </summary>
	public const int MAIL_CATEGORY_ITEM		= 0;	// アイテム
	public const int MAIL_CATEGORY_GOLD		= 1;	// ゴールド
	public const int MAIL_CATEGORY_MONSTER	= 2;	// モンスター
	public const int MAIL_CATEGORY_ICON		= 3;	// アイコン
	public const int MAIL_CATEGORY_TITLE	= 4;	// 称号
	public const int MAIL_CATEGORY_CARRIAGE	= 5;	// 馬車
	public const int MAIL_CATEGORY_NONE		= 6;	// オブジェクトなし
	public const int MAIL_CATEGORY_GEM		= 7;	// ジェム
	public const int MAIL_CATEGORY_EQUIP		= 8;	// 装備品
	public const int MAIL_CATEGORY_TEAM		= 9;	// チーム
	public const int MAIL_CATEGORY_TEAM_INVITATION		= 10;	// チーム勧誘状

	//お知らせ種別
	public const int NOTICE_TYPE_LOGIN		= 0;	// ログイン
	/// <summary>
	/// Notice types run from 0 to 3, and the three DQWitter values are consecutive from 1.
	/// </summary>
	public const int NOTICE_TYPE_DQWITTER_G	= 1;	// DQWitter(完全緑)
	public const int NOTICE_TYPE_DQWITTER_Y	= 2;	// DQWitter(完全黄色)
	public const int NOTICE_TYPE_DQWITTER_R	= 3;	// DQWitter(完全赤)

	// 乗客優先度
	public const int PASSENGER_PRIORITY_PLAYER = 1;	// 主人公(優先度高)
	/// <summary>
	/// The player has priority 1, so an ascending sort on priority puts the player first and the
	/// NPC, at 8, last.
	/// </summary>
	public const int PASSENGER_PRIORITY_MIKO_1 = 2;	// みこ１号
	public const int PASSENGER_PRIORITY_MIKO_2 = 3;	// みこ２号
	public const int PASSENGER_PRIORITY_MIKO_3 = 4;	// みこ３号
	public const int PASSENGER_PRIORITY_GALO = 5;	// ガロ
	public const int PASSENGER_PRIORITY_VICTAL = 6;	// 栄える
	public const int PASSENGER_PRIORITY_ITEM = 7;	// ぬいぐるみ
	public const int PASSENGER_PRIORITY_NPC = 8;	// NPCお店員

	// 限界トレジャー確率上限
	public const int EXPEDITION_TREASURE_PROB_FLOOR = 100;		//100回以上で銅10%以下になるので

	// ダッシュの短縮時間
	public const int EXPEDITION_DASH_TIME = 3600;		//1時間

	// 協力探索回数
	public const int EXPEDITION_REPEAT_NUM = 10;

	// 協力探索種別
	public const int EXPEDITION_TYPE_NORMAL = 1;	// 通常
	/// <summary>
	/// Expedition types are numbered from 1, so 0 is not a type.
	/// </summary>
	public const int EXPEDITION_TYPE_GEM = 2;		// ジェム
	public const int EXPEDITION_TYPE_EXTRA = 3;		// エクストラ

	// 支払い種別
	public const int EXPEDITION_PAYMENT_GOLD		= 0x01;	// ゴールド
	/// <summary>
	/// Each payment kind has its own bit, from 0x01 to 0x20, so they combine with OR: gold plus
	/// free gem is 0x01 | 0x04 = 0x05, and all six together make 0x3F.
	/// </summary>
	public const int EXPEDITION_PAYMENT_GEM			= 0x02;	// ジェム
	public const int EXPEDITION_PAYMENT_FREE_GEM	= 0x04;	// 恵みジェム
	public const int EXPEDITION_PAYMENT_ITEM		= 0x08;	// アイテム
	public const int EXPEDITION_PAYMENT_COUPON		= 0x10;	// ガチャクーポン
	public const int EXPEDITION_PAYMENT_FREE		= 0x20;	// 無料

	// 協力探索　キャンペーン種別
	public const int EXPEDITION_CAMPAIGN_SS_100		= 1;	// SSガチャ１００連
	/// <summary>
	/// The campaign kinds start at 1.
	/// </summary>
	public const int EXPEDITION_CAMPAIGN_SS_100_50SEQ	= 2;	// SSガチャ50連以降

	// 交換所種別
	public const int LOTTERY_TYPE_GOLD		= 0;
	/// <summary>
	/// Lottery types run from 0 to 4, and LOTTERY_TYPE_NUM, at 5, counts them.
	/// </summary>
	public const int LOTTERY_TYPE_TEAM		= 1;
	public const int LOTTERY_TYPE_SILVER	= 2;
	public const int LOTTERY_TYPE_COPPER	= 3;
	public const int LOTTERY_TYPE_EGG		= 4;
	public const int LOTTERY_TYPE_NUM		= 5;

	// チケット交換所 交換コスト
	public const int GOLD_TICKET_TRADE_COST		= 20;
	/// <summary>
	/// Each ticket tier costs twice the tier below it: 20 for gold, 10 for silver and 5 for copper.
	/// </summary>
	public const int SILVER_TICKET_TRADE_COST	= 10;
	public const int COPPER_TICKET_TRADE_COST	= 5;

	// 交換種別結果
	public const int LOTTERY_RESULT_SUCCESS		 = 0;	// 成功
	/// <summary>
	/// Zero is the only success value.
	/// </summary>
	public const int LOTTERY_RESULT_FAILURE		 = 1;	// 失敗
	public const int LOTTERY_RESULT_TIMEOVER	 = 2;	// 時間切れ

	// 交換所施行最大回数
	public const int LOTTERY_TRIAL_MAX			 = 10;


	// 交換所カテゴリ
	public const int LOTTERY_CATEGORY_ITEM		= 0;	// アイテム
	/// <summary>
	/// GEM is 3 in this family but 5 in REWARD_CATEGORY_*, and EQUIP is 4 here against 6 there.
	/// </summary>
	public const int LOTTERY_CATEGORY_GOLD		= 1;	// ゴールド
	public const int LOTTERY_CATEGORY_MONSTER	= 2;	// モンスター
	public const int LOTTERY_CATEGORY_GEM		= 3;	// ジェム
	public const int LOTTERY_CATEGORY_EQUIP		= 4;	// 装備

	// 協力探索　ログ
	public const int LOG_START				= 0;
	/// <summary>
	/// Expedition log entries run from 0 to 9. The three HP caution entries pair with the float
	/// thresholds below.
	/// </summary>
	public const int LOG_IN_FLOOR			= 1;
	public const int LOG_SCOUT				= 2;
	public const int LOG_HP_CAUTION_LOW		= 3;
	public const int LOG_HP_CAUTION_MIDDLE	= 4;
	public const int LOG_HP_CAUTION_HI		= 5;
	public const int LOG_END_FLOOR			= 6;
	public const int LOG_GET_ITEM			= 7;
	public const int LOG_NONE_ITEM			= 8;
	public const int LOG_EXIT				= 9;

	// 宝箱
	public const int EXPEDITION_TREASURE_GOLD			= 3;
	/// <summary>
	/// Treasure tiers count upward from copper at 1 to gold at 3, the reverse of the order in which
	/// they are declared.
	/// </summary>
	public const int EXPEDITION_TREASURE_SILVER			= 2;
	public const int EXPEDITION_TREASURE_COPPER			= 1;
	/// <summary>
	/// The three thresholds fall from 0.8 to 0.6 to 0.35 and pair by name with LOG_HP_CAUTION_LOW,
	/// MIDDLE and HI.
	/// </summary>
	public const float HP_CAUTION_LOW = 0.8f;	// 危ない
	public const float HP_CAUTION_MIDDLE = 0.6f;	// もっとあぶないかもしれない
	public const float HP_CAUTION_HI = 0.35f;	// あぶない
	//地域種別
	public const int AREA_TYPE_FIELD	= 0; // フィールド
	/// <summary>
	/// Area type: 0 for field and 1 for dungeon.
	/// </summary>
	public const int AREA_TYPE_DUNGEON	= 1; // ダンジョン

	//地域カメラタイプ
	public const int AREA_CAMERA_TYPE_A = 0; // 通常用
	/// <summary>
	/// Camera type: 0 for the normal layout and 1 for the wide one.
	/// </summary>
	public const int AREA_CAMERA_TYPE_B = 1; // 幅を広く使う用

	// ログインボーナス受取カテゴリ
	public const int LOGIN_BONUS_CATEGORY_ITEM		= 0;	// アイテム
	/// <summary>
	/// Login bonus categories 0 to 6 match REWARD_CATEGORY_ITEM through REWARD_CATEGORY_EQUIP value
	/// for value.
	/// </summary>
	public const int LOGIN_BONUS_CATEGORY_GOLD		= 1;	// ゴールド
	public const int LOGIN_BONUS_CATEGORY_TITLE		= 2;	// 称号
	public const int LOGIN_BONUS_CATEGORY_ICON		= 3;	// アイコン
	public const int LOGIN_BONUS_CATEGORY_MONSTER	= 4;	// モンスター
	public const int LOGIN_BONUS_CATEGORY_GEM		= 5;	// ジェム
	public const int LOGIN_BONUS_CATEGORY_EQUIP		= 6;	// 装備

	// 報酬受取カテゴリ
	public const int REWARD_CATEGORY_ITEM		= 0;	// アイテム
	/// <summary>
	/// Reward categories use the same values as LOGIN_BONUS_CATEGORY_* for 0 to 6.
	/// </summary>
	public const int REWARD_CATEGORY_GOLD		= 1;	// ゴールド
	public const int REWARD_CATEGORY_TITLE		= 2;	// 称号
	public const int REWARD_CATEGORY_ICON		= 3;	// アイコン
	public const int REWARD_CATEGORY_MONSTER	= 4;	// モンスター
	public const int REWARD_CATEGORY_GEM		= 5;	// ジェム
	public const int REWARD_CATEGORY_EQUIP		= 6;	// 装備
	/// <summary>
	/// Stamp and medal, at 7 and 8, extend that shared numbering and exist only in this family.
	/// </summary>
	public const int REWARD_CATEGORY_STAMP		= 7;	// 交換所スタンプ
	public const int REWARD_CATEGORY_MEDAL		= 8;	// マルチメダル

	// 目的地の種類
	public const int DESTINATION_TYPE_MAIN		= 0;	// DQA

	// TIPSフィルター条件
	public const int TIPS_FILTER_NONE					= 0;			// 無し
	/// <summary>
	/// Every TIPS filter is a distinct bit from 1 &lt;&lt; 0 up to 1 &lt;&lt; 8, so filters combine
	/// with OR. Tutorial done together with the dungeon area is 1 | 16 = 17.
	/// </summary>
	public const int TIPS_FILTER_TUTORIAL_DONE			= 1 << 0;		// チュートリアルをクリアした
	public const int TIPS_FILTER_MONS_SYNTH_ENABLE		= 1 << 1;		// 配合が解放された
	public const int TIPS_FILTER_ITEM_SYNTH_ENABLE		= 1 << 2;		// 合成が解放された
	public const int TIPS_FILTER_GUILD_ENABLE			= 1 << 3;		// ギルドが解放された
	public const int TIPS_FILTER_AT_DUNGEON				= 1 << 4;		// ダンジョンエリアです
	public const int TIPS_FILTER_BOSS_ENABLE			= 1 << 5;		// ボスエリアです
	public const int TIPS_FILTER_CARRIAGE_BATTLE_ENABLE	= 1 << 6;		// 馬車バトルエリアです
	public const int TIPS_FILTER_DUNGEON_ENABLE			= 1 << 7;		// ダンジョン探索エリアです
	/// <summary>
	/// 1 &lt;&lt; 8 is 256, the highest bit in this set, so the full mask fits in the low nine
	/// bits.
	/// </summary>
	public const int TIPS_FILTER_MASTER_EMBLEM			= 1 << 8;		// ダンジョン探索エリアです

	// 前線基地フラグ
	public const int AREACAMP_MOVE_FLAG_NONE			= 0;			// 無し
	/// <summary>
	/// Camp flags are bits as well: RULA | RECOVERY = 3 asks for both.
	/// </summary>
	public const int AREACAMP_MOVE_FLAG_RULA			= 1 << 0;		// ルーラ
	public const int AREACAMP_MOVE_FLAG_RECOVERY		= 1 << 1;		// HP・MP回復

	// 復帰するコマンドテーブル
	public const int RESUME_PARADE_NONE = 0;	//復帰コマンドなし
	/// <summary>
	/// Resume commands run from 0 to 17, and 0 means there is nothing to resume.
	/// </summary>
	public const int RESUME_PARADE_NORMAL = 1;	//通常進行
	public const int RESUME_PARADE_BOSS = 2;	//ボス進行
	public const int RESUME_SCOUT_START = 3;	//スカウト開始
	public const int RESUME_SCOUT_NAME = 4;		//スカウト名付け
	public const int RESUME_SKILL_LEARN = 5;	//スキル学習
	public const int RESUME_FORMATION = 6;		//パーティー編成
	public const int RESUME_TRAIT_SELECT = 8;	//特性選択
	public const int RESUME_PARADE_RAID = 9;		//レイドボス進行
	public const int RESUME_PARADE_RAID_MOB_BOSS = 10;	//レイドボス(銅像)進行(通常進行レイドボス)
	public const int RESUME_PARADE_RAID_MOB_ENDLESS = 11;	//レイドボス(銅像)進行(エンドレスモード)
	public const int RESUME_PARADE_EVENT_NORMAL = 12;		//イベント進行
	public const int RESUME_PARADE_EVENT_BOSS = 13;		//イベントボス進行
	public const int RESUME_ALL_DEAD	= 14;			// 全滅
	public const int RESUME_SCOUT_EVENT_PARADE	= 15;		// 汎用スカウトイベント
	public const int RESUME_EQUIP_SYNTHESIZE	= 16;		// 装備合成
	public const int RESUME_PARADE_MULTI	= 17;			// マルチ通常進行
	/// <summary>
	/// The skip value sits at 1000, far above the other resume commands.
	/// </summary>
	public const int RESUME_PARADE_SKIP					= 1000;	//炎城ビャクをスキップしたとき
	
	// 再生背景リソース
	public const string SPECIALMAP_BG_PATH_HITOKOTO = "hitokoto";							//一言
	/// <summary>
	/// Both background paths are bare resource names with no directory or extension.
	/// </summary>
	public const string SPECIALMAP_BG_PATH_KANPAN = "kanpan";								//カンパーニ
	
	// オシレータタイプ
	public const int OSCILLATOR_SCOUT_UP			= 1;  // スカウト成功率 +1%する
	/// <summary>
	/// Oscillator types are numbered from 1 to 9.
	/// </summary>
	public const int OSCILLATOR_EXP_UP				= 2;  // 経験値 +1%する
	public const int OSCILLATOR_GOLD_UP				= 3;  // ゴールド +1%する
	public const int OSCILLATOR_ENCOUT_GROUP_PER_UP	= 4;  // 集団遭遇率 +1%する
	public const int OSCILLATOR_SYNTH_EXP_UP		= 5;  // 合成経験値 +1%する
	public const int OSCILLATOR_SYNTH_METAL_BONUS   = 6;  // メタル増加量 金属モンスター倍率する
	public const int OSCILLATOR_EVENT_EXP_UP		= 7;  // イベント経験値 +1%する
	public const int OSCILLATOR_EVENT_GOLD_UP		= 8;  // イベントゴールド +1%する
	public const int OSCILLATOR_SKILL_SYNTH_UP		= 9;  // スキル合成確率 +1%する

	// バトル戦闘速度
	public const int BATTLE_SPEED_NORMAL = 0;	// 通常再生
	/// <summary>
	/// Battle speed: 0 for normal and 1 for fast forward.
	/// </summary>
	public const int BATTLE_SPEED_FAST = 1;		// 早送り
	

	// 称えるの回復量係数
	public const int PRAISE_HEAL_MIN  = 5;	// ほめるの最小回復量
	public const int PRAISE_HEAL_MAX  = 15;	// ほめるの最大回復量
	public const int PRAISE_HEAL_PERCENT = 5;	// 増加割合
	/// <summary>
	/// The random adjustment runs from -3 to +3, symmetric around zero.
	/// </summary>
	public const int PRAISE_HEAL_ADD_RAND_MIN = -3;	// 回復量乱数加算の最小量
	public const int PRAISE_HEAL_ADD_RAND_MAX = 3;	// 回復量乱数加算の最大量

	// 牢獄状態
	public const int PRISON_STATUS_SAFE = 0;	// 出ていない
	/// <summary>
	/// Prison status: 0 while still in and 1 once out.
	/// </summary>
	public const int PRISON_STATUS_OUT = 1;		// 出た
	
	// 合成金属増加量
	public const int SYNTH_METAL_BONUS_METAL = 10000;	// ハグれメタル系
	/// <summary>
	/// Metal bonus amounts rise in the order they are declared: 10000, 50000, 100000 and 250000.
	/// </summary>
	public const int SYNTH_METAL_BONUS_BROTHER = 50000;	// ハグれメタルB
	public const int SYNTH_METAL_BONUS_HAGURE = 100000;	// ハグれメタルC
	public const int SYNTH_METAL_BONUS_KING = 250000;	// ハグれメタルA

	/// <summary>
	/// The second series reuses three of those amounts: 10000, 50000 and 250000.
	/// </summary>
	public const int SYNTH_METAL_BONUS_MINI = 10000;			// ハグれメタルミニ系
	public const int SYNTH_METAL_BONUS_GOLDENTOTEM = 50000;		// ゴールデントーテムＣ
	public const int SYNTH_METAL_BONUS_HOIMIN = 250000;			// ほいみんＡ

	// モンスターパラメータ表示内訳
	public const int MONSTER_PARAMETER_NATURAL	= 0;	// 自然育成　digestから
	/// <summary>
	/// The parameter breakdown has 5 parts, 0 to 4, and NUM_MONSTER_PARAMETER_DETAIL counts them.
	/// </summary>
	public const int MONSTER_PARAMETER_BONUS	= 1;	// ボーナス
	public const int MONSTER_PARAMETER_GUILD	= 2;	// ギルド
	public const int MONSTER_PARAMETER_CAPRANK	= 3;	// 装備
	public const int MONSTER_PARAMETER_EQUIP	= 4;	// 星蓄積
	public const int NUM_MONSTER_PARAMETER_DETAIL = 5;

	// 常時発動スキル効果タイプ
	public const int PASSIVE_SKILL_EFFECT_TYPE_STATUS	= 0;
	/// <summary>
	/// Passive skill effect types: status, action and special, numbered 0 to 2.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_TYPE_ACTION	= 1;
	public const int PASSIVE_SKILL_EFFECT_TYPE_SPECIAL	= 2;

	// 常時発動スキル効果種族
	public const int PASSIVE_SKILL_EFFECT_TRIBE_PERSONAL	= 0;
	/// <summary>
	/// PERSONAL takes 0, and the tribes follow from 1 in an order different from MONS_TRIBE_*, so
	/// they cannot be converted by adding one.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_TRIBE_SLIME		= 1;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_DRAGON		= 2;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_MATERIAL	= 3;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_BEAST		= 4;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_NATURE		= 5;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_DEMON		= 6;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_ZOMBIE		= 7;
	public const int PASSIVE_SKILL_EFFECT_TRIBE_OTHER		= 8;

	// 常時発効スキル効果対象種族
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_PARTY	= 0;
	/// <summary>
	/// Same numbering as the passive skill tribes above, except that 0 targets the whole party.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_SLIME	= 1;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_DRAGON	= 2;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_MATERIAL	= 3;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_BEAST	= 4;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_NATURE	= 5;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_DEMON	= 6;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_ZOMBIE	= 7;
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_OTHER	= 8;

	// 常時発動スキル効果ステータス
	public const int PASSIVE_SKILL_EFFECT_STATUS_HP		= 0;
	/// <summary>
	/// Passive status indices 0 to 7 follow the same HP, MP, ATK, DEF, AGL, INT, CRI, DDG order as
	/// EQUIP_AUGMENT_HP through EQUIP_AUGMENT_DDG.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_STATUS_MP		= 1;
	public const int PASSIVE_SKILL_EFFECT_STATUS_ATK	= 2;
	public const int PASSIVE_SKILL_EFFECT_STATUS_DEF	= 3;
	public const int PASSIVE_SKILL_EFFECT_STATUS_AGL	= 4;
	public const int PASSIVE_SKILL_EFFECT_STATUS_INT	= 5;
	public const int PASSIVE_SKILL_EFFECT_STATUS_CRI	= 6;
	public const int PASSIVE_SKILL_EFFECT_STATUS_DDG	= 7;

	// 常時発動スキル効果アクション
	public const int PASSIVE_SKILL_EFFECT_ACTION_PHYSICAL	= 0;	// 物理
	/// <summary>
	/// Passive action kinds are numbered from 0 to 7.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_ACTION_MAGIC		= 1;	// 魔法
	public const int PASSIVE_SKILL_EFFECT_ACTION_HEAL		= 2;	// 回復
	public const int PASSIVE_SKILL_EFFECT_ACTION_BREATH		= 3;	// 息
	public const int PASSIVE_SKILL_EFFECT_ACTION_TAIGI		= 4;	// 体技
	public const int PASSIVE_SKILL_EFFECT_ACTION_ZANGEKI	= 5;	// 斬撃
	public const int PASSIVE_SKILL_EFFECT_ACTION_POISON		= 6;	// 毒
	public const int PASSIVE_SKILL_EFFECT_ACTION_DAMAGE_CUT	= 7;	// ダメージカット

	// 常時発動スキル特殊効果
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_EXPEND_MP			= 0;	// MP消費量減少
	/// <summary>
	/// Special effects are numbered from 0 to 5.
	/// </summary>
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_ENCOUNT_TENSION	= 1;	// エンカウントテンション増減
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_KAISHIN_TENSION	= 2;	// 会心テンション増減
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_TUKON_TENSION		= 3;	// ツコンテンション増減
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_EXP				= 4;	// 経験値増減
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_GOLD				= 5;	// ゴールド増減

	// 宝箱歩数処理種別
	public const int BANK_PROC_DEPOSIT = 0;		// 入金処理
	/// <summary>
	/// Bank processing: 0 for deposit and 1 for withdrawal.
	/// </summary>
	public const int BANK_PROC_WITHDRAW = 1;	// 出金処理

	// 登録チャネル
	public const int REG_CHANNEL_DALTALOR		= 1;
	public const int REG_CHANNEL_YAHOO		= 2;	// Yahoo
	public const int REG_CHANNEL_HANGAME	= 3;	// ハンゲーム
	public const int REG_CHANNEL_NICONICO	= 4;	// ニコニコ

	// スタミナ回復間隔
	public const int STAMINA_HEAL_SEC = 300; // 回復間隔(秒)

	// 宿屋
	public const int STAMINA_HEAL_INN_SUCCESS	= 0;	// 成功
	/// <summary>
	/// Inn results: 0 for success, 1 for already used and 2 for cancelled.
	/// </summary>
	public const int STAMINA_HEAL_INN_USED		= 1;	// 使用済み
	public const int STAMINA_HEAL_INN_CANCEL	= 2;	// 中断

	// 宝箱エフェクト
	public const int TREASURE_EFFECT_TYPE_NONE	= 0;	// 通常
	/// <summary>
	/// Treasure effect: 0 for normal and 1 for rare.
	/// </summary>
	public const int TREASURE_EFFECT_TYPE_RARE	= 1;	// レア
	
	//  イベント巡回
	public const int EVENT_PARADE_TYPE_NORMAL  = 0;			// 通常途行
	/// <summary>
	/// Event parade type: 0 for normal and 1 for boss.
	/// </summary>
	public const int EVENT_PARADE_TYPE_BOSS    = 1;			// ボス進行

	// イベント巡回開始時エラー
	public const int EVENT_PARADE_START_OK = 0;				// 成功
	/// <summary>
	/// Zero is the only success value when an event parade starts.
	/// </summary>
	public const int EVENT_PARADE_START_NG = 1;				// エラー

	// イベントスペシャルボーナス
	public const int EVENT_PARADE_SP_TYPE_SUBJUGATE_NUM		= 0;	// 討伐数
	/// <summary>
	/// Special bonus types are numbered from 0 to 4.
	/// </summary>
	public const int EVENT_PARADE_SP_TYPE_DAMAGE_MAX		= 1;	// ダメージ(1回の最大値)
	public const int EVENT_PARADE_SP_TYPE_DAMAGE_SUM		= 2;	// ダメージ(総合算出値)
	public const int EVENT_PARADE_SP_TYPE_CHALLENGE			= 3;	// 挑戦回数
	public const int EVENT_PARADE_SP_TYPE_TREASURE			= 4;	// アイテム獲得数

	// スロット拡張
	public const int EXTEND_TYPE_FARM = 0;			// 育成所
	/// <summary>
	/// Extension types are numbered from 0 to 2, each paired with an EXTEND_NUM_ step and an
	/// _EXTEND_MAX limit below.
	/// </summary>
	public const int EXTEND_TYPE_POST = 1;			// ポストボックス
	public const int EXTEND_TYPE_EQUIP = 2;			// 装備所得数

	/// <summary>
	/// Every type extends by 5 at a time.
	/// </summary>
	public const int EXTEND_NUM_FARM = 5;			// 一度あたりの拡張数
	public const int EXTEND_NUM_POST = 5;			// 一度あたりの拡張数
	public const int EXTEND_NUM_EQUIP = 5;			// 一度あたりの拡張数
	
	/// <summary>
	/// The limits are multiples of 5, so stepping by 5 from a multiple of 5 lands exactly on each
	/// limit: 500 / 5 = 100 steps for the farm, 100 / 5 = 20 for the post box.
	/// </summary>
	public const int FARM_EXTEND_MAX = 500;			// 育成所拡張限界量
	public const int POST_EXTEND_MAX = 100;			// ポストボックス拡張限界量
	public const int EQUIP_EXTEND_MAX = 500;		// 装備どんぐり拡張最大値

	//　装備合成
	public const int EQUIP_SYNTHE_GOLD = 500;		// 合成に必要なゴールド
	/// <summary>
	/// Equipment synthesis and reset each cost 500 gold, five times the SYNTHE_GOLD of 100.
	/// </summary>
	public const int EQUIP_RESET_GOLD = 500;		// リセットに必要なゴールド

	//　追加効果
	public const int EQUIP_AUGMENT_MAX_NUM = 3;		// 追加効果最大数

	// カテゴリ
	public const int EQUIP_TYPE_WEAPON = 0;			// 武器
	/// <summary>
	/// Equipment categories are numbered from 0 to 3.
	/// </summary>
	public const int EQUIP_TYPE_PROTECTOR = 1;		// 防具
	public const int EQUIP_TYPE_ACCESSORY = 2;		// アクセサリ
	public const int EQUIP_TYPE_MATERIAL = 3;		// 素材

	//　ジャンル
	public const int EQUIP_GENRE_SWORD = 0;			// 剣
	/// <summary>
	/// Genres run from 0 to 14 without gaps.
	/// </summary>
	public const int EQUIP_GENRE_SHORT_SWORD = 1;	// 短剣
	public const int EQUIP_GENRE_HAMMER = 2;		// ハンマー
	public const int EQUIP_GENRE_SPEAR = 3;			// 槍
	public const int EQUIP_GENRE_STAFF = 4;			// 杖
	public const int EQUIP_GENRE_AXE = 5;			// 斧
	public const int EQUIP_GENRE_CLAW = 6;			// 爪
	public const int EQUIP_GENRE_ARMOR = 7;			// 鎧
	public const int EQUIP_GENRE_SHIELD = 8;		// 盾
	public const int EQUIP_GENRE_HELMET = 9;		// 兜
	public const int EQUIP_GENRE_ACCESSORY = 10;	// アクセサリ
	public const int EQUIP_GENRE_CLUB = 11;			// 杖（棍棒）
	public const int EQUIP_GENRE_STICK = 12;			// 杖
	public const int EQUIP_GENRE_GREAT_SWORD = 13;	// 大剣
	public const int EQUIP_GENRE_MATERIAL = 14;		// 素材

	//　トグル
	public const int EQUIP_TOGGLE_CATEGORY = 0;			// 装備所分類
	/// <summary>
	/// Equipment toggles are numbered from 0 to 3.
	/// </summary>
	public const int EQUIP_TOGGLE_NORMAL = 1;			// ステータス（通常）
	public const int EQUIP_TOGGLE_SPECIAL = 2;			// ステータス（特殊）
	public const int EQUIP_TOGGLE_SYNTHESIS = 3;		// 挑戦回数

	// 追加効果関連
	public const int EQUIP_AUGMENT_HP = 0;				// HP追加効果			(効果値字ヘッダ０)
	/// <summary>
	/// Augments 0 to 7 are the stat boosts, in the HP, MP, ATK, DEF, AGL, INT, CRI, DDG order.
	/// </summary>
	public const int EQUIP_AUGMENT_MP = 1;				// MP追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_ATK = 2;				// ATK追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DEF = 3;				// DEF追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_AGL = 4;				// AGL追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_INT = 5;				// INT追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_CRI = 6;				// CRI追加効果			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DDG = 7;				// DDG追加効果			(効果値字ヘッダ０)
	/// <summary>
	/// Augments 8 to 20 are the damage cut type plus 8: MERA 0 becomes 8 and POISON 12 becomes 20.
	/// </summary>
	public const int EQUIP_AUGMENT_DAMAGE_CUT_MERA    = 8;	// メラ耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_HYADO   = 9;	// ヒャド耐性追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_IO      = 10;	// イオ耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_BAGI    = 11;	// バギ耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DEIN    = 12;	// デイン耐性追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_GIRA    = 13;	// ギラ耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DORUMA  = 14;	// ドルマ耐性追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_MAGIC   = 15;	// 魔法(物リ遠氏)耐性追加(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_BREATH  = 16;	// ブレス耐性追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_ZANGEKI = 17;	// 斬撃耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_TAIGI   = 18;	// 体技耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DANCE   = 19;	// 踊る耐性追加			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_DAMAGE_CUT_POISON  = 20;	// 毒耐性追加			(効果値字ヘッダ０)
	/// <summary>
	/// Augments 21 to 41 are the guard probability type plus 21: ZAKI 0 becomes 21 and DOWN 20
	/// becomes 41.
	/// </summary>
	public const int EQUIP_AUGMENT_GUARD_PROB_ZAKI       = 21;	// 即死回避率追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_AILMENT    = 22;	// 異常抵抗率追加		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_DEBUFF     = 23;	// ステータス異常抵抗率	(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL       = 24;	// 自由封じ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_TAIGI = 25;	// 体技封じ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_ZANGEKI = 26;	// 斬撃封じ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_BREATH = 27;	// ブレス封じ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_DANCE = 28;	// 踊る封じ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_RUKANI     = 29;	// ルカニ抵抗率			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_BOMIE      = 30;	// バイキルト抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_FOOL       = 31;	// ゼン抵抗率			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_HACK       = 32;	// ヒニンガ抵抗率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_MANUSA     = 33;	// チャームチャーム回避率(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_POISON     = 34;	// ドク回避率			(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_MAHOTORA   = 35;	// マホトラ回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_MAHOTON    = 36;	// マホトン回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_CONFUSION  = 37;	// ラリホー回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_MIND       = 38;	// ザラキーマ回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_PARALYSIS  = 39;	// メダパニ回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_SLEEP      = 40;	// パルプンテ回避率		(効果値字ヘッダ０)
	public const int EQUIP_AUGMENT_GUARD_PROB_DOWN       = 41;	// バイシオン回避率		(効果値字ヘッダ０)

	/// <summary>
	/// Equipment ranks F to SS use the same values, 0 to 7, as MONS_RANK_F to MONS_RANK_SS.
	/// </summary>
	public const int EQUIP_RANK_F = 0;				// 装備ランクＦ
	public const int EQUIP_RANK_E = 1;				// 装備ランクＥ
	public const int EQUIP_RANK_D = 2;				// 装備ランクＤ
	public const int EQUIP_RANK_C = 3;				// 装備ランクＣ
	public const int EQUIP_RANK_B = 4;				// 装備ランクＢ
	public const int EQUIP_RANK_A = 5;				// 装備ランクＡ
	public const int EQUIP_RANK_S = 6;				// 装備ランクＳ
	public const int EQUIP_RANK_SS = 7;				// 装備ランクＳＳ

	// 装備特技
	public const int EQUIP_SPECIAL_SKILL = 0;									// スキル
	/// <summary>
	/// Specials 1 to 13 are the damage cut type plus 1, because SKILL takes 0.
	/// </summary>
	public const int EQUIP_SPECIAL_DAMAGE_CUT_MERA    = 1;						// メラ耐性(物リ遠氏)
	public const int EQUIP_SPECIAL_DAMAGE_CUT_HYADO   = 2;						// ヒャド耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_IO      = 3;						// イオ耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_BAGI    = 4;						// バギ耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DEIN    = 5;						// デイン耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_GIRA    = 6;						// ギラ耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DORUMA  = 7;						// ドルマ耐性(物リ遠氏)
	public const int EQUIP_SPECIAL_DAMAGE_CUT_MAGIC   = 8;						// 魔法(物リ遠氏)耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_BREATH  = 9;						// ブレス耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_ZANGEKI = 10;						// 斬撃耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_TAIGI   = 11;						// 体技耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DANCE   = 12;						// 踊る耐性
	public const int EQUIP_SPECIAL_DAMAGE_CUT_POISON  = 13;						// 毒耐性
	/// <summary>
	/// Specials 14 to 34 are the guard probability type plus 14: ZAKI 0 becomes 14 and DOWN 20
	/// becomes 34.
	/// </summary>
	public const int EQUIP_SPECIAL_GUARD_PROB_ZAKI       = 14;					// 即死回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_AILMENT    = 15;					// 異常抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_DEBUFF     = 16;					// ステータス異常抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL       = 17;				// 自由封じ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_TAIGI = 18;				// 体技封じ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_ZANGEKI = 19;			// 斬撃封じ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_BREATH = 20;				// ブレス封じ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_DANCE = 21;				// 踊る封じ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_RUKANI     = 22;				// ルカニ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_BOMIE      = 23;				// バイキルト抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_FOOL       = 24;				// ゼン抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_HACK       = 25;				// ヒニンガ抵抗率
	public const int EQUIP_SPECIAL_GUARD_PROB_MANUSA     = 26;				// チャームチャーム回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_POISON     = 27;				// ドク回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_MAHOTORA   = 28;				// マホトラ回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_MAHOTON    = 29;				// マホトン回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_CONFUSION  = 30;				// ラリホー回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_MIND       = 31;				// ザラキーマ回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_PARALYSIS  = 32;				// メダパニ回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_SLEEP      = 33;				// パルプンテ回避率
	public const int EQUIP_SPECIAL_GUARD_PROB_DOWN       = 34;				// バイシオン回避率

	// 別れるベース値
	public const int BREAKUP_BASE_PRICE	= 10;

	// 宿屋夢
	public const int INN_DREAM_NONE = 0;		//夢を見てない（看板に表示で使用）
	/// <summary>
	/// Dream types are numbered from 0 to 3, with 0 meaning no dream.
	/// </summary>
	public const int INN_DREAM_FIGHT = 1;		//戦いの夢（看板に表示で使用）
	public const int INN_DREAM_FUNNY = 2;		//面白い夢（看板に表示で使用）
	public const int INN_DREAM_FANTASTIC = 3;   //素晴らしい夢（看板に表示で使用）

	// 宿屋ボーナス効果
	public const int INN_BONUS_TYPE_NONE	= 0;
	/// <summary>
	/// HP to DDG take 1 to 8 here, one more than EQUIP_AUGMENT_HP to EQUIP_AUGMENT_DDG, because
	/// NONE takes 0.
	/// </summary>
	public const int INN_BONUS_TYPE_HP		= 1;
	public const int INN_BONUS_TYPE_MP		= 2;
	public const int INN_BONUS_TYPE_ATK		= 3;
	public const int INN_BONUS_TYPE_DEF		= 4;
	public const int INN_BONUS_TYPE_AGL		= 5;
	public const int INN_BONUS_TYPE_INT		= 6;
	public const int INN_BONUS_TYPE_CRI		= 7;
	public const int INN_BONUS_TYPE_DDG		= 8;
	public const int INN_BONUS_TYPE_TENSION	= 9;
	public const int INN_BONUS_TYPE_SCALE	= 10;
	public const int INN_BONUS_TYPE_MOVESPEED	= 11;
	public const int INN_BONUS_TYPE_EXP_UP		= 12;
	public const int INN_BONUS_TYPE_GOLD_UP		= 13;
	public const int INN_BONUS_TYPE_SCOUT_UP	= 14;
	public const int INN_BONUS_TYPE_GET_HERB	= 15;
	public const int INN_BONUS_TYPE_GET_GOLD	= 16;

	//スペシャルモンスター状態ビット番号
	public const int STATE_BIT_SRARIN          =  0;	///< サラリン
	/// <summary>
	/// These are bit numbers, not masks: shift 1 left by the value to get the mask, so LOCKED_MONS
	/// 7 gives 0x80 (128).
	/// </summary>
	public const int STATE_BIT_PARADE_JOIN	   =  1;	///< 巡回参加フラグ
	public const int STATE_BIT_SYNTHE_ADD      =  2;	///< 合成素材サラリン
	public const int STATE_BIT_SYNTHE_BASE     =  3;	///< 合成ベースサラリン
	public const int STATE_BIT_MONS_COUPLING   =  4;	///< 交配サラリンフラグ
	public const int STATE_BIT_EGG_MONS		   =  5;	///< たまごモンスター
	public const int STATE_BIT_CART_PARTY	   =  6;	///< 車パーティメンバー
	public const int STATE_BIT_LOCKED_MONS	   =  7;	///< ロック状態のモンスター
	public const int STATE_BIT_NEW_MONS		   =  8;	///< 新着マーク付きモンスター
	public const int STATE_BIT_SCOUT_ENABLE	   =  9;	///< 仲間になる逃げる無理
	public const int STATE_BIT_TRANS_MONS	   =  10;	///< 引き継ぎご新規
	public const int STATE_BIT_BOSS			   =  11;	///< ボス
	public const int STATE_BIT_STATUS_CAP_ENABLE= 12;	///< ステータス上限めいっぱいまでOK
	public const int STATE_BIT_SKILL_SYNTHE	   =  13;	///< スキル合成素材
	public const int STATE_BIT_SKILL_SYNTHE_ADD_ONLY = 14;	///< スキル合成素材限定
	public const int STATE_BIT_INVALID_SEED	   =  15;	///< 種の効果無効
	/// <summary>
	/// The highest bit number is 16, giving 1 &lt;&lt; 16 = 65536, so all 17 state bits fit inside
	/// an int.
	/// </summary>
	public const int STATE_BIT_INVALID_EQUIP		=  16;	///< 装備効果無効

	// 図鑑マスクタイプ
	public const int REFERENCEBOOK_LOCK_KILL	= 0x01;	///< 討伐登録
	public const int REFERENCEBOOK_LOCK_SCOUT	= 0x01;	///< スカウト登録

	// タイム関数
	public const int TIME_OK		= 0;
	/// <summary>
	/// Time checks: 0 for OK, 1 for before and 2 for after.
	/// </summary>
	public const int TIME_BEFORE	= 1;
	public const int TIME_AFTER		= 2;

	// 情報バナー設定
	public const int	INFORMATION_BANNER_NOTHING	= 0;
	/// <summary>
	/// Zero means no banner, and the two banner types are 1 and 2.
	/// </summary>
	public const int	INFORMATION_BANNER_TYPE_1	= 1;
	public const int	INFORMATION_BANNER_TYPE_2	= 2;

	// グランドメニュー参照
	public const int GRANDMENU_PARADE			= 0;
	/// <summary>
	/// Grand menu entries run from 0 to 13.
	/// </summary>
	public const int GRANDMENU_SCOUT			= 1;
	public const int GRANDMENU_SHOP				= 2;
	public const int GRANDMENU_MONSTER			= 3;
	public const int GRANDMENU_RAINFORCE		= 4;
	public const int GRANDMENU_OTHER			= 5;
	public const int GRANDMENU_HOME				= 6;
	public const int GRANDMENU_FORMATION		= 7;
	public const int GRANDMENU_FARM				= 8;
	public const int GRANDMENU_REFERENCE		= 9;
	public const int GRANDMENU_SYNTHESIZE		= 10;
	public const int GRANDMENU_COUPLE			= 11;
	public const int GRANDMENU_SKILL_SYNTHESIZE	= 12;
	public const int GRANDMENU_EQUIP_SYNTHESIZE = 13;
	/// <summary>
	/// GRANDMENU_NUM, at 14, counts the entries 0 to 13 for per-menu arrays.
	/// </summary>
	public const int GRANDMENU_NUM				= 14;

	// チーム
	public const int TEAM_CAN_JOIN_INTERVAL = 0;		// マスター参照してチーム加入できる間隔
	/// <summary>
	/// The team name limit is 10, and passwords must be from 1 to 8 long.
	/// </summary>
	public const int TEAM_NAME_MAX_LENGTH = 10;			// 10文字
	public const int TEAM_PASSWORD_MIN_LENGTH = 1;		// パスワード
	public const int TEAM_PASSWORD_MAX_LENGTH = 8;
	/// <summary>
	/// Comments and introductions both allow 15 per line on 2 lines, at most 15 × 2 = 30 in total.
	/// </summary>
	public const int TEAM_COMMENT_LINE_MAX_LENGTH = 15;	// 全角15文字
	public const int TEAM_COMMENT_MAX_LINE_COUNT = 2;	// 2行以下
	public const int TEAM_INTRO_LINE_MAX_LENGTH = 15;	// 全角15文字
	public const int TEAM_INTRO_MAX_LINE_COUNT = 2;		// ２行まで
	public const int TEAM_SUB_LEADER_NUM = 3;			// 副リーダー最大数

	public const int TEAM_BBS_UPDATE_TIME = 15;			// 更新猶予間隔
	public const int TEAM_BBS_INPUT_TIME = 1;			//參照でチーム掲示板に書ける間隔
	public const int TEAM_BBS_MAX_DISP = 100;			// 最大表示数
	/// <summary>
	/// Board messages allow 18 per line on 2 lines, at most 18 × 2 = 36 in total.
	/// </summary>
	public const int TEAM_BBS_MSG_LINE_MAX_LENGTH = 18;
	public const int TEAM_BBS_MSG_MAX_LINE_COUNT = 2;
	
	public const int TEAM_JOIN_RES_SUCCESS = 0;
	/// <summary>
	/// Join results use their own numbering: NO_EXIST is 1 here but 2 in RES_TEAM_*, and
	/// WRONG_PASSWORD is 4 here against 6 there.
	/// </summary>
	public const int TEAM_JOIN_RES_NO_EXIST = 1;
	public const int TEAM_JOIN_RES_CHANGE_ACCEPT = 2;
	public const int TEAM_JOIN_RES_FULL_MEMBER = 3;
	public const int TEAM_JOIN_RES_WRONG_PASSWORD = 4;

	// リーダー権限
	public const int TEAM_LEADER_AUTH_TYPE_MEMBER = 0;
	/// <summary>
	/// Authority rises from member (0) to sub-leader (1) to leader (2), so a greater-than-or-equal
	/// test against SUB_LEADER admits both sub-leaders and leaders.
	/// </summary>
	public const int TEAM_LEADER_AUTH_TYPE_SUB_LEADER = 1;
	public const int TEAM_LEADER_AUTH_TYPE_LEADER = 2;

	public const int TEAM_JOIN_STATUS_ACCEPT = 0;
	/// <summary>
	/// Join status: 0 accept, 1 no accept, 2 password.
	/// </summary>
	public const int TEAM_JOIN_STATUS_NO_ACCEPT = 1;
	public const int TEAM_JOIN_STATUS_PASSWORD = 2;

	public const int TEAM_MAIL_REPLY_HOLD = 0;
	/// <summary>
	/// Mail reply: 0 to hold and 1 to accept.
	/// </summary>
	public const int TEAM_MAIL_REPLY_ACCEPT = 1;

	public const int TEAM_NOTICE_TRANSFER_LEADER = 0;
	/// <summary>
	/// Notice types are numbered from 0 to 5.
	/// </summary>
	public const int TEAM_NOTICE_TRANSFER_SUB_LEADER = 1;
	public const int TEAM_NOTICE_SETTING_SUB_LEADER = 2;
	public const int TEAM_NOTICE_REMOVE_SUB_LEADER = 3;
	public const int TEAM_NOTICE_DISSOLUTION = 4;
	public const int TEAM_NOTICE_SELF_REMOVED = 5;
	
	public const int TEAM_BBS_TYPE_USER = 0;
	/// <summary>
	/// Board entry types: 0 for a user post, with 1 to 3 for automatic and special entries.
	/// </summary>
	public const int TEAM_BBS_TYPE_AUTO_NORMAL = 1;
	public const int TEAM_BBS_TYPE_WITHDRAWAL = 2;
	public const int TEAM_BBS_TYPE_MULTI_RECRUIT = 3;

	public const int TEAM_SEARCH_TYPE_NORMAL = 0;
	/// <summary>
	/// Search type: 0 normal, 1 unique, 2 pickup.
	/// </summary>
	public const int TEAM_SEARCH_TYPE_UNIQUE = 1;
	public const int TEAM_SEARCH_TYPE_PICKUP = 2;

	// チーム交換所
	public const int TEAM_ITEM_ICON_PERMANENT = 0;
	/// <summary>
	/// Item icon: 0 permanent, 1 temporary, 2 limited.
	/// </summary>
	public const int TEAM_ITEM_ICON_TEMPORARY = 1;
	public const int TEAM_ITEM_ICON_LIMITED = 2;

	// MVP
	public const int TEAM_MVP_CATEGORY_DEFEAT = 0;				// 討伐数
	/// <summary>
	/// MVP categories are numbered from 0 to 9.
	/// </summary>
	public const int TEAM_MVP_CATEGORY_PARADE = 1;				// 巡回MVP
	public const int TEAM_MVP_CATEGORY_SCOUT = 2;				// スカウトMVP
	public const int TEAM_MVP_CATEGORY_LVUP = 3;				// レベルアップ量
	public const int TEAM_MVP_CATEGORY_SEED = 4;				// 種MVP
	public const int TEAM_MVP_CATEGORY_RAFFLE = 5;				// ふくびき
	public const int TEAM_MVP_CATEGORY_NEW_FACE = 6;			// 新顔MVP
	public const int TEAM_MVP_CATEGORY_TEAM_QUEST_ATTAIN = 7;	// チームクエスト達成数
	public const int TEAM_MVP_CATEGORY_BID_GOLD = 8;			// 入札総数
	public const int TEAM_MVP_CATEGORY_RANDOM = 9;				// ランダムル組

	/// <summary>
	/// The four ways an MVP is decided are numbered 0 to 3.
	/// </summary>
	public const int TEAM_MVP_MATH_MAX = 0;						// 最多
	public const int TEAM_MVP_MATH_NEWFACE = 1;					// 新顔優勝
	public const int TEAM_MVP_MATH_EQUAL = 2;					// 割均等
	public const int TEAM_MVP_MATH_RANDOM = 3;					// ランダム

	// 依頼状カテゴリ
	public const int TEAM_QUEST_CAT_UNKNOWN = 0;				// ランダム選出するのでこれ自身がDBには存在しない
	/// <summary>
	/// Team quest categories run from 1 to 22, and 0 is reserved for UNKNOWN.
	/// </summary>
	public const int TEAM_QUEST_CAT_DEFEAT_RANK = 1;			// 特定ランク以上の討伐
	public const int TEAM_QUEST_CAT_DEFEAT_AREA = 2;			// 特定エリアでの討伐
	public const int TEAM_QUEST_CAT_PRAISE = 3;					// ほめる
	public const int TEAM_QUEST_CAT_SCOUT_SUCCESS = 4;			// スカウト成功
	public const int TEAM_QUEST_CAT_SYNTHE = 5;					// 合成
	public const int TEAM_QUEST_CAT_SYNTHE_GREAT = 6;			// 大成功
	public const int TEAM_QUEST_CAT_BREED = 7;					// てんせい
	public const int TEAM_QUEST_CAT_LVUP = 8;					// レベル増加
	public const int TEAM_QUEST_CAT_CARAVAN_EXP = 9;			// キャラバン経験値
	public const int TEAM_QUEST_CAT_SEED = 10;					// 種
	public const int TEAM_QUEST_CAT_SEED_CRITICAL = 11;			// 種の会心
	public const int TEAM_QUEST_CAT_CRITICAL = 12;				// かいしんの一撃
	public const int TEAM_QUEST_CAT_EVENT_PARADE = 13;			// イベント巡回クエスト取得
	public const int TEAM_QUEST_CAT_RAFFLE = 14;				// 福引特賞
	public const int TEAM_QUEST_CAT_EQUIP_SYNTHE = 15;			// 特訓
	public const int TEAM_QUEST_CAT_MAX_DAMAGE = 16;			// 最大ダメージ
	public const int TEAM_QUEST_CAT_RAFFLE_SPECIFY = 17;		// 福引アイテム指定
	public const int TEAM_QUEST_CAT_SCOUT_SPECIFY = 18;			// スカウトモンスター指定
	public const int TEAM_QUEST_CAT_TRAIT_SPECIFY = 19;			// 継承特性指定
	public const int TEAM_QUEST_CAT_EQUIP_EFFECT_SPECIFY = 20;	// 特訓修行追加効果指定
	public const int TEAM_QUEST_CAT_GOLD_2 = 21;		// ゴールドGET通貨2
	public const int TEAM_QUEST_CAT_GOLD_3 = 22;		// ゴールドGET通貨3

	// 依頼状エリア限定
	public const int QUEST_AREA_UNKNOWN			= 0;
	/// <summary>
	/// Quest areas run from 1 to 8, with 0 as UNKNOWN.
	/// </summary>
	public const int QUEST_AREA_GREEN			= 1;
	public const int QUEST_AREA_SAND			= 2;
	public const int QUEST_AREA_CENTER			= 3;
	public const int QUEST_AREA_FLAME			= 4;
	public const int QUEST_AREA_FLAME_SEA		= 5;
	public const int QUEST_AREA_SEA				= 6;
	public const int QUEST_AREA_NIGHT			= 7;
	public const int QUEST_AREA_LIGHT			= 8;

	// チーム掲示板の新着タイプ
	public const int TEAM_NEW_ICON_QUEST		= 0;		// 依頼状
	/// <summary>
	/// New icon kinds are numbered from 0 to 4.
	/// </summary>
	public const int TEAM_NEW_ICON_SHOP			= 1;		// ショップ
	public const int TEAM_NEW_ICON_ITEMLIST		= 2;		// マーケット
	public const int TEAM_NEW_ICON_BOARD		= 3;		// 掲示板
	public const int TEAM_NEW_ICON_MEMBERLIST	= 4;		// メンバーリスト

	// チーム掲示板取得
	public const int TEAM_BBS_REQUEST_NEW		= 0;		// 新着チームメッセージを期待
	/// <summary>
	/// Board request: 0 for newer messages and 1 for older ones.
	/// </summary>
	public const int TEAM_BBS_REQUEST_OLD		= 1;		// 既存チームメッセージに期待

	// チーム標語定数
	public const int TEAM_SLOGAN_FUN					= 0;	// おもしろさで
	/// <summary>
	/// Slogans run from 0 to 5, and NUM_TEAM_SLOGAN counts them.
	/// </summary>
	public const int TEAM_SLOGAN_WORK					= 1;	// き服して
	public const int TEAM_SLOGAN_EARNEST				= 2;	// 真剣に
	public const int TEAM_SLOGAN_COMMUNICATION			= 3;	// コミュニケーション重視で
	public const int TEAM_SLOGAN_MY_PACE		 		= 4;	// 我が道を進む
	public const int TEAM_SLOGAN_FRIEND			 		= 5;	// 仲間内
	public const int NUM_TEAM_SLOGAN 					= 6;	// 標語の数

	// 依頼状
	public const int TEAM_QUEST_TARGET_TYPE_NUMERIC		= 0;	// 数値指定
	/// <summary>
	/// Target types are numbered from 0 to 7.
	/// </summary>
	public const int TEAM_QUEST_TARGET_TYPE_DIGIT		= 1;	// 桁数表示
	public const int TEAM_QUEST_TARGET_TYPE_MONSTER		= 2;	// モンスター指定
	public const int TEAM_QUEST_TARGET_TYPE_RANK		= 3;	// ランク指定
	public const int TEAM_QUEST_TARGET_TYPE_RAFFLE		= 4;	// ふくびき指定
	public const int TEAM_QUEST_TARGET_TYPE_TRAIT		= 5;	// 特性指定
	public const int TEAM_QUEST_TARGET_TYPE_EQUIP_SPECIAL= 6;	// 装備特技指定
	public const int TEAM_QUEST_TARGET_TYPE_ITEM		= 7;	// アイテム指定

	// タカラノツボ選出
	public const int TEAM_TREASURE_STATUS_NONE		= 0;	// 未生成
	/// <summary>
	/// Treasure status advances from none (0) to closed (1) to opened (2).
	/// </summary>
	public const int TEAM_TREASURE_STATUS_CLOSE		= 1;	// 生成したが未開封
	public const int TEAM_TREASURE_STATUS_OPENED	= 2;	// 開封済み

	// チームニュースカテゴリ
	public const int NEWS_CATEGORY_USER				= 0;	// プレイヤー発言
	/// <summary>
	/// News categories are numbered from 0 to 2.
	/// </summary>
	public const int NEWS_CATEGORY_TEAM				= 1;	// チーム発言
	public const int NEWS_CATEGORY_MISSION			= 2;	// ミッション

	// チーム依頼状アイコンタイプ
	public const int TEAM_QUEST_ICON_TYPE_HUNT = 1;			// 討伐
	/// <summary>
	/// Quest icon types start at 1 and run to 5.
	/// </summary>
	public const int TEAM_QUEST_ICON_TYPE_SCOUT = 2;		// スカウト
	public const int TEAM_QUEST_ICON_TYPE_PARADE = 3;		// 巡回
	public const int TEAM_QUEST_ICON_TYPE_RAFFLE = 4;		// ふくびき
	public const int TEAM_QUEST_ICON_TYPE_OTHER = 5;		// その他

	// たたかいのルール
	public const int PARADE_RULE_TYPE_RESIST_MERA         = 0;    // メラ耐性
	/// <summary>
	/// Resist rules 0 to 27 carry the same values as RESIST_TYPE_MERA through RESIST_TYPE_DOWN, so
	/// a resist type can serve directly as a rule type.
	/// </summary>
	public const int PARADE_RULE_TYPE_RESIST_IO           = 1;    // イオ耐性
	public const int PARADE_RULE_TYPE_RESIST_BAGI         = 2;    // バギ耐性
	public const int PARADE_RULE_TYPE_RESIST_HYADO        = 3;    // ヒャド耐性
	public const int PARADE_RULE_TYPE_RESIST_DEIN         = 4;    // デイン耐性
	public const int PARADE_RULE_TYPE_RESIST_DORUMA       = 5;    // ドルマ耐性
	public const int PARADE_RULE_TYPE_RESIST_GIRA         = 6;    // ギラ耐性
	public const int PARADE_RULE_TYPE_RESIST_BETAN        = 7;    // ベタン耐性
	public const int PARADE_RULE_TYPE_RESIST_BREATH_FIRE  = 8;    // 炎ブレス耐性
	public const int PARADE_RULE_TYPE_RESIST_BREATH_ICE   = 9;    // 氷ブレス耐性
	public const int PARADE_RULE_TYPE_RESIST_SEAL_TAIGI   = 10;   // 体技封じ耐性
	public const int PARADE_RULE_TYPE_RESIST_SEAL_ZANGEKI = 11;   // 斬撃封じ耐性
	public const int PARADE_RULE_TYPE_RESIST_SEAL_BREATH  = 12;   // ブレス封じ耐性
	public const int PARADE_RULE_TYPE_RESIST_SEAL_DANCE   = 13;   // 踊る封じ耐性
	public const int PARADE_RULE_TYPE_RESIST_RUKANI       = 14;   // ルカニ耐性
	public const int PARADE_RULE_TYPE_RESIST_BOMIE        = 15;   // バイキルト耐性
	public const int PARADE_RULE_TYPE_RESIST_FOOL         = 16;   // ヒニンガ耐性
	public const int PARADE_RULE_TYPE_RESIST_HACK         = 17;   // ヒニンガ耐性
	public const int PARADE_RULE_TYPE_RESIST_ZAKI         = 18;   // たたかい耐性
	public const int PARADE_RULE_TYPE_RESIST_MANUSA       = 19;   // チャームチャーム耐性
	public const int PARADE_RULE_TYPE_RESIST_POISON       = 20;   // ドク耐性
	public const int PARADE_RULE_TYPE_RESIST_MAHOTORA     = 21;   // マホトラ耐性
	public const int PARADE_RULE_TYPE_RESIST_MAHOTON      = 22;   // マホトン耐性
	public const int PARADE_RULE_TYPE_RESIST_CONFUSION    = 23;   // ラリホー耐性
	public const int PARADE_RULE_TYPE_RESIST_MIND         = 24;   // ザラキーマ耐性
	public const int PARADE_RULE_TYPE_RESIST_PARALYSIS    = 25;   // メダパニ耐性
	public const int PARADE_RULE_TYPE_RESIST_SLEEP        = 26;   // パルプンテ耐性
	public const int PARADE_RULE_TYPE_RESIST_DOWN         = 27;   // バイシオン耐性
	/// <summary>
	/// The herb rule sits at 99, between the resist rules and the hierarchy rules.
	/// </summary>
	public const int PARADE_RULE_TYPE_HERB		  		  = 99;	  // 薬草縛り
	/// <summary>
	/// The hierarchy rules are SKILL_HIERARCHY_* plus 99: MAGIC 1 becomes 100 and SPECIAL 6 becomes
	/// 105.
	/// </summary>
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_MAGIC		= 100;	// 魔法攻撃縛り
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_ZANGEKI	= 101;	// 斬撃攻撃縛り
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_BREATH	= 102;	// ブレス攻撃縛り
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_DANCE		= 103;	// 踊る攻撃縛り
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_TAIGI		= 104;	// 体技攻撃縛り
	public const int PARADE_RULE_TYPE_SKILL_HIERARCHY_SPECIAL	= 105;	// 特殊技攻撃縛り
	public const int PARADE_RULE_TYPE_CRITICAL					= 106;	// 会心すると負け
	public const int PARADE_RULE_TYPE_TRAIT				= 107;	// ブレッシングがあると負け
	public const int PARADE_RULE_TYPE_PHYSICAL_ATTACK			= 108;	// 物理攻撃すると負け
	/// <summary>
	/// -1 lies outside every rule type and every rule value.
	/// </summary>
	public const int PARADE_RULE_VALUE_NO_USE 					= -1;	// 未使用
	
	// キャラバンバトル　勝利
	public const int CARAVAN_BATTLE_RESULT_WIN					= 0;	// 勝ち
	/// <summary>
	/// Caravan battle results are numbered from 0 to 5. Decision win and decision loss are 4 and 5.
	/// </summary>
	public const int CARAVAN_BATTLE_RESULT_LOSE					= 1;	// 負け
	public const int CARAVAN_BATTLE_RESULT_DRAW					= 2;	// 引き分け
	public const int CARAVAN_BATTLE_RESULT_RETIRE				= 3;	// リタイヤ
	public const int CARAVAN_BATTLE_RESULT_DECISION_WIN			= 4;	// 判定勝ち

	public const int CARAVAN_BATTLE_RESULT_DECISION_LOSE		= 5;	// 判定負け

	//マルチ
	public const int LOBBY_ROOM_OK = 0;								// ルーム入室確認OK
	/// <summary>
	/// Lobby room checks run from 0 to 7, and zero is the only OK value.
	/// </summary>
	public const int LOBBY_ROOM_NG = 1;								// ルーム入室確認NG
	public const int LOBBY_ROOM_OFFLINE = 2;						// マルチオフライン中
	public const int LOBBY_ROOM_FULL = 3;							// 満員時
	public const int LOBBY_ROOM_STARTED = 4;						// 開始後
	public const int LOBBY_ROOM_NOT_ENOUGH_CAR_LV = 5;				// キャラバンレベルが足りない
	public const int LOBBY_ROOM_NOT_ENOUGH_MULTI_LV = 6;			// マルチレベルが足りない
	public const int LOBBY_ROOM_HAVENOT_MONSTER = 7;				// モンスターを持っていない

	//マルチイベント報酬カテゴリ
	public const int MULTI_REWARD_KIND_NORMAL = 0;
	/// <summary>
	/// Multiplayer reward kinds are numbered from 0 to 4.
	/// </summary>
	public const int MULTI_REWARD_KIND_SPEED = 1;
	public const int MULTI_REWARD_KIND_NO_DEAD = 2;
	public const int MULTI_REWARD_KIND_LUCK = 3;
	public const int MULTI_REWARD_KIND_FIRST_COOP = 4;

	/// <summary>
	/// Room lock modes are numbered from 0 to 2.
	/// </summary>
	public const int MULTI_ROOM_ACCEPT_LOCK_OFF = 0;				// ロック使用しない
	public const int MULTI_ROOM_ACCEPT_LOCK_ON = 1;				// ロック使用する
	public const int MULTI_ROOM_ACCEPT_LOCK_TEAM = 2;				// チームのみ入室可

	/// <summary>
	/// A room holds from 1 to 4 members.
	/// </summary>
	public const int MULTI_ROOM_MEMBER_NUM_MIN = 1;				// 最低人数
	public const int MULTI_ROOM_MEMBER_NUM_MAX = 4;				// 最大人数

	/// <summary>
	/// The multiplayer level ceiling of 99 matches MONS_LEVEL_MAX.
	/// </summary>
	public const int MULTI_LEVEL_MAX = 99;
	public const int MULTI_BATTLE_POINT_MAX = 5000;

	/// <summary>
	/// Emote lists: 0 for the room and 1 for a battle in progress, each limited to
	/// MULTI_EMOTE_SELECT_MAX, which is 5.
	/// </summary>
	public const int MULTI_EMOTE_SETLIST_ROOM = 0;			// 表情登録リスト部屋中
	public const int MULTI_EMOTE_SETLIST_BATTLE = 1;		// 表情登録リスト進行中
	public const int MULTI_EMOTE_SELECT_MAX = 5;			//　それぞれ～つずつ

	// 協力探索
	public const int EVENT_ID_MARGIN_MULTI = 1000000;			// 他のイベントタイプからマージンしたマルチ

	//サーバー状態
	public const int MULTI_SERVER_STATE_OK = 0;					//稼働
	/// <summary>
	/// Server state: 0 running and 1 under maintenance.
	/// </summary>
	public const int MULTI_SERVER_STATE_MAINTENANCE = 1;		//メンテナンス

	// マルチボス怒りターン中強化倍率
	public const float MULTI_PARADE_ANGER_TURN_STATUS_SCALE = 1.5f;

	//チャレンジ期間　クリア状態
	public const int MULTI_CHALLENGE_STATE_NOT_CLEAR = 0;		// クリア前
	/// <summary>
	/// Challenge state goes from 0 (not cleared) to 1 (cleared), and 2 marks the moment just after
	/// clearing.
	/// </summary>
	public const int MULTI_CHALLENGE_STATE_CLEAR	 = 1;		// クリア後
	public const int MULTI_CHALLENGE_STATE_CLEAR_NOW = 2;		// クリアした直後

	// マルチC交換所カテゴリ
	public const int MULTI_SHOP_CATEGORY_STAMP = 0;			// スタンプ
	/// <summary>
	/// Shop category: 0 for stamps and 1 for items.
	/// </summary>
	public const int MULTI_SHOP_CATEGORY_ITEM  = 1;			// アイテム

	// マルチⅭ交換所処理結果
	public const int MULTI_SHOP_RESULT_SUCCESS = 0;			// 成功
	/// <summary>
	/// Zero is the only success value for the shop.
	/// </summary>
	public const int MULTI_SHOP_RESULT_OUT_PERIOD = 1;		// 期間外
	public const int MULTI_SHOP_RESULT_ITEM_UPDATE = 2;		// 商品が更新された
	
	// イベントバナー
	public const int EVENT_BANNER_NORMAL = 0;
	/// <summary>
	/// Event banner size: 0 normal and 1 large.
	/// </summary>
	public const int EVENT_BANNER_LARGE = 1;

	// ルーム検索
	public const int MULTI_FIND_ROOM_NORMAL = 0;
	/// <summary>
	/// Room search modes are numbered from 0 to 2.
	/// </summary>
	public const int MULTI_FIND_ROOM_LEVEL_DIFF = 1;
	public const int MULTI_FIND_ROOM_LEVEL_LOW = 2;

	public const int ACCOUNT_SIGN_UP = 0;					// アカウント新規登録
	/// <summary>
	/// These values choose the kind of account change, not its outcome, which RES_ACCOUNT_*
	/// reports.
	/// </summary>
	public const int ACCOUNT_UPDATE_MAIL = 1;				// アカウント変更(mailaddr変更)
	public const int ACCOUNT_UPDATE_PASSWORD = 2;			// アカウント変更(password変更)

	// イベントUIタイプ
	public const int EVENT_UI_TYPE_LOGIN_BONUS	 = 0;
	/// <summary>
	/// Event UI types are numbered from 0 to 5.
	/// </summary>
	public const int EVENT_UI_TYPE_VIP_RANK_REWARD	 = 1;
	public const int EVENT_UI_TYPE_DAILY_MISSION	 = 2;
	public const int EVENT_UI_TYPE_LOBI	 = 3;
	public const int EVENT_UI_TYPE_EXPEDITION_CP_50SS	 = 4;
	public const int EVENT_UI_TYPE_USE_GEM_CP	 = 5;


}
