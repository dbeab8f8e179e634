/// <summary>
/// チームランキング画面プロセス
/// Written from ProcessMain (TEAM_RANKING): the team ranking screen, shown under the grand menu, which leaves it.
/// </summary>
public class TeamMain : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.TEAM_RANKING; } }
}
