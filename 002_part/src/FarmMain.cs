/// <summary>
/// 秘密の果樹園画面プロセス
/// Written from ProcessMain (FARM) and NetTaskFarm: asks the server for the farm, then shows the screen under the grand menu, which leaves it.
/// </summary>
public class FarmMain : ProcessBase {
	public override int m_processId { get { return ProcessDefineList.FARM; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public FarmMain() {
		NetMediator.getInstance().request(new NetTaskFarm(_cbRecieve));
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
