/// <summary>
/// チームメンバーバトル画面プロセス
/// Written from ProcessMain (TEAM_MEMBER_BATTLE): the team members' battle screen, shown under the grand menu, which leaves it.
/// </summary>
public class TeamMemberBattle : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.TEAM_MEMBER_BATTLE; } }
}
