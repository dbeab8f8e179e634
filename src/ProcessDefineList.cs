/// <summary>
/// ProcessMain が作る処理のID。値は各処理の m_processId と、画面から渡される番号に合わせてある
/// (グランドメニュー: 10 編成、21 装備合成、46 お見合い、53 ショップ)。BATTLE (12) は名前でだけ渡される。
/// </summary>
public static class ProcessDefineList
{
	/// <summary>
	/// Grouped by screen, not ordered by value. Every value is distinct, so check for a clash
	/// before adding one.
	/// </summary>
	public const int INITIAL_LOADING			= 1;
	public const int AREA_SELECT				= 6;
	public const int BATTLE						= 12;
	public const int FARM						= 11;
	public const int ITEM_SHOP					= 53;
	public const int MONSTER_POWERUP			= 24;
	public const int MONSTER_CATALOG			= 25;
	/// <summary>
	/// ProcessBase.PROCESS_ID_SPLASH uses this value.
	/// </summary>
	public const int TITLE_SELECT				= 30;
	public const int LOGIN						= 31;
	public const int EVENTBATTLE				= 32;
	public const int BOSSBATTLE					= 33;
	public const int NAME_INPUT					= 34;
	public const int ORGANIZATION_SELECT		= 10;
	public const int EVENT						= 36;
	public const int SCOUTRESUME				= 37;
	public const int MONSTER_COUPLE				= 46;
	public const int MONSTER_EVOLUTION			= 21;
	public const int ORGANIZATION_BRIEFING		= 40;
	/// <summary>
	/// ProcessBase.PROCESS_ID_BATTLE_SKIP_JOURNEY uses this value.
	/// </summary>
	public const int BATTLESKIP_JOURNEY			= 41;
	public const int OTHER_INFO					= 51;
	public const int EXPEDITION_2_SELECT		= 54;
	public const int EVENT_BOSS_LIST			= 56;
	public const int EVENT_NORMAL_LIST			= 57;
	/// <summary>
	/// The only id above the debug ids 1000–1002 of ProcessBase.
	/// </summary>
	public const int MULTI_LOBBY				= 2000;
	public const int MULTI_BATTLE_PARADE		= 59;
	public const int TEAM_RANKING				= 60;
	public const int TEAM_RANKING_OTHERTEAM		= 61;
	public const int TEAM_MEMBER_BATTLE			= 62;
	public const int MONSTER_SKILL_SYNTHESIZE	= 63;
	/// <summary>
	/// ProcessList.GRANDMENU points here.
	/// </summary>
	public const int HOME_MENU					= 100;
	/// <summary>
	/// ProcessBase.PROCESS_ID_QUIT uses this value.
	/// </summary>
	public const int FINISH_GAME				= 999;
}
