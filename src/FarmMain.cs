/// <summary>
/// 秘密の果樹園画面プロセス
/// Written from ProcessMain (FARM) and NetTaskFarm: asks the server for the farm, then shows the screen under the grand menu, which leaves it.
/// </summary>
public class FarmMain : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.FARM; } }

	public FarmMain() {
		_bWaitReceive = true;
		NetMediator.getInstance().request(new NetTaskFarm(_cbRecieve));
	}
}
