/// <summary>
/// 陣形画面プロセスの基底
/// Written from ProcessMain (ORGANIZATION_SELECT, ORGANIZATION_BRIEFING, the preload list) and
/// NetTaskFormation: asks the server for the formation and all monsters, then shows the screen
/// under the grand menu, which leaves it.
/// </summary>
public class FormationProcessBase : ProcessBase {
	public static string[] m_aPreloadFileName { get { return new string[0]; } }

	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public FormationProcessBase() {
		NetMediator.getInstance().request(new NetTaskFormation(_cbRecieveFormation));
	}

	protected virtual void _cbRecieveFormation(NetResult res) {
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
