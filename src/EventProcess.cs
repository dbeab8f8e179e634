/// <summary>
/// イベント画面プロセス
/// Written from ProcessMain (EVENT) and NetTaskEventUI: asks the server for the event's own screen, then shows it under the grand menu, which leaves it.
/// </summary>
public class EventProcess : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.EVENT; } }

	public EventProcess() {
		_bWaitReceive = true;
		NetMediator.getInstance().request(new NetTaskEventUI(_cbRecieve));
	}
}
