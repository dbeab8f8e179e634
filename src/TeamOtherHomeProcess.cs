/// <summary>
/// 他チーム画面プロセス
/// Written from ProcessMain (TEAM_RANKING_OTHERTEAM): another team's screen, shown under the grand menu, which leaves it.
/// </summary>
public class TeamOtherHomeProcess : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.TEAM_RANKING_OTHERTEAM; } }
}
