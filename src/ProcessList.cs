/// <summary>
/// グランドメニューから移る処理のID (ProcessDefineList と同じ値)。
/// </summary>
public static class ProcessList
{
	/// <summary>
	/// Each entry aliases a ProcessDefineList constant, so changing that list changes these too.
	/// </summary>
	public const int STORY_SELECT		= ProcessDefineList.AREA_SELECT;
	public const int GRANDMENU			= ProcessDefineList.HOME_MENU;
	public const int FARM_TOP			= ProcessDefineList.FARM;
	public const int COMBINE			= ProcessDefineList.MONSTER_POWERUP;
	public const int BOSS_EVENT_SELECT	= ProcessDefineList.EVENT_BOSS_LIST;
	public const int EVENT_SELECT		= ProcessDefineList.EVENT_NORMAL_LIST;
	/// <summary>
	/// The lobby id 2000, the same as ProcessBase.PROCESS_ID_MULTI_LOBBY_MAIN.
	/// </summary>
	public const int MULTI_CHALLENGE	= ProcessDefineList.MULTI_LOBBY;
}
