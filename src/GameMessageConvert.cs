/// <summary>
/// Stands in for the missing message ids of the team board rows (TeamMemberBoardScrollItem). The
/// leader label and the join button are the ids TeamJoinConfirmWindow writes as numbers for the
/// same texts (2167, 2185); the ids of the other two texts are not known here.
/// </summary>
public static class GameMessageConvert
{
	public const int LEADER_TXT = 2167;
	public const int SUB_LEADER_TXT = 2168;
	public const int TEAM_JOIN_REQUEST = 2185;
	public const int BOARD_MESSAGE_DELETE_MESSAGE = 2236;
}
