/// <summary>
/// Stands in for the missing names of the multiplayer server states (TeamMemberBoard): the
/// values of ConstDefine.MULTI_SERVER_STATE_*.
/// </summary>
public enum ServerState
{
	OK = ConstDefine.MULTI_SERVER_STATE_OK,
	Maintenance = ConstDefine.MULTI_SERVER_STATE_MAINTENANCE,
}
