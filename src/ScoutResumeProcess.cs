/// <summary>
/// スカウト再開プロセス
/// Written from ProcessMain (SCOUTRESUME) and NetTaskScoutList: asks the server for the scouts
/// left open, then shows the screen under the grand menu, which leaves it.
/// </summary>
public class ScoutResumeProcess : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.SCOUTRESUME; } }

	public ScoutResumeProcess() {
		_bWaitReceive = true;
		NetMediator.getInstance().request(new NetTaskScoutList(_cbRecieve));
	}
}
