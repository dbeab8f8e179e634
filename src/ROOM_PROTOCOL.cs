/// <summary>
/// ルームプロトコル.
/// </summary>
public class ROOM_PROTOCOL
{
	/// <summary>
	/// Command names use the P_ prefix and message field keys use M_. Code matches on the string
	/// values, not on these field names.
	/// </summary>
	public static string P_LIST		= "list";		// 一覧を返してもらう
	public static string P_SELECT	= "select";	// 選んだスレイヤーズにする
	public static string P_MONSTER	= "monster";
	public static string P_EMOTE	= "emote";
	public static string P_READY	= "ready";	// 準備完了する
	public static string P_START	= "start";
	public static string P_STARTOK	= "startOk";
	public static string P_LOCKROOM	= "lockRoom";

	public static string M_RESULT			= "result";
	public static string M_USERID			= "userId";
	public static string M_EMOTEFILENAME	= "emoteFileName";
	public static string M_FLAGREADY		= "bReady";	// 準備が出来ているかどうか
	/// <summary>
	/// These three are command names grouped among the M_ keys.
	/// </summary>
	public static string P_FORCESTART		= "forceStart";
	public static string P_JOIN				= "join";
	public static string P_ACCEPT			= "accept";

	// モンスター情報
	public static string M_MONSTER_ID
		= "id";
	public static string M_MONSTER_NAME
		= "name";
	public static string M_MONSTER_SPECIES
		= "speciesId";
	public static string M_MONSTER_LEVEL
		= "level";
	/// <summary>
	/// The key is the literal "renk", and any code reading this field must use the same string.
	/// </summary>
	public static string M_MONSTER_RANK
		= "renk";
	public static string M_MONSTER_SEX
		= "sex";
	public static string M_MONSTER_STATUS
		= "status";
	public static string M_MONSTER_SKILL
		= "skill";
	public static string M_MONSTER_TRAIT
		= "trait";
}
