/// <summary>
/// スカウト再開プロセス
/// Written from ProcessMain (SCOUTRESUME) and NetTaskScoutList: asks the server for the scouts
/// left open, then shows the screen under the grand menu, which leaves it.
/// </summary>
public class ScoutResumeProcess : ProcessBase {
	public override int m_processId { get { return ProcessDefineList.SCOUTRESUME; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public ScoutResumeProcess() {
		NetMediator.getInstance().request(new NetTaskScoutList(_cbRecieve));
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
