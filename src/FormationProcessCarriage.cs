/// <summary>
/// 馬車の陣形画面プロセス
/// Written from ProcessMain (ORGANIZATION_SELECT): the formation screen of FormationProcessBase.
/// </summary>
public class FormationProcessCarriage : FormationProcessBase {
	public override int m_processId { get { return ProcessDefineList.ORGANIZATION_SELECT; } }
}
