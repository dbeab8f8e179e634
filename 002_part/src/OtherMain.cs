/// <summary>
/// その他画面プロセス
/// Written from ProcessMain (OTHER_INFO): the other-information screen, shown under the grand menu, which leaves it.
/// </summary>
public class OtherMain : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.OTHER_INFO; } }
}
