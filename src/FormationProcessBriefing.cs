/// <summary>
/// 出発前ブリーフィングの陣形画面プロセス
/// Written from ProcessMain (ORGANIZATION_BRIEFING): the formation screen of FormationProcessBase.
/// </summary>
public class FormationProcessBriefing : FormationProcessBase {
	public override int m_processId { get { return ProcessDefineList.ORGANIZATION_BRIEFING; } }
}
