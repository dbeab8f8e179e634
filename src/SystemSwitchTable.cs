/// <summary>
/// Stands in for the missing names of the system switches (TeamMemberBoardScrollItem), tested with
/// ProfileSystem.isSystemSwitch. The id of TEAM_USER_OUTBASE_ICON is not known here; it takes the
/// first id after ConstDefine's switches (NUM_SYSTEM_SWITCH).
/// </summary>
public static class SystemSwitchTable
{
	public enum eType
	{
		TEAM_USER_OUTBASE_ICON = ConstDefine.NUM_SYSTEM_SWITCH + 1,
	}
}
