/// <summary>
/// イベント画面プロセス
/// Written from ProcessMain (EVENT) and NetTaskEventUI: asks the server for the event's own screen, then shows it under the grand menu, which leaves it.
/// </summary>
public class EventProcess : ProcessBase {
	public override int m_processId { get { return ProcessDefineList.EVENT; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public EventProcess() {
		NetMediator.getInstance().request(new NetTaskEventUI(_cbRecieve));
	}

	private void _cbRecieve(NetResult res) {
		_start();
	}

	private void _start() {
		ProcessMain main = ProcessMain.getInstance();
		main.m_grandmenu.visible(true, null);
		main.m_grandmenu.enable(true);
		if (main.isFadeShow()) main.fadeIn((int)Config.DEFAULT_FADE_FRAME);
		else if (main.isWipeShow()) main.wipeIn((int)Config.DEFAULT_WIPE_FRAME);
	}
}
