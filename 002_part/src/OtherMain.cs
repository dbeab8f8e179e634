/// <summary>
/// その他画面プロセス
/// Written from ProcessMain (OTHER_INFO): the other-information screen, shown under the grand menu, which leaves it.
/// </summary>
public class OtherMain : ProcessBase {
	public override int m_processId { get { return ProcessDefineList.OTHER_INFO; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	private bool _bStarted;

	public override bool control() {
		// ProcessMain が生成直後にグランドメニューを無効にするので、最初のフレームで開く
		if (!_bStarted) {
			_bStarted = true;
			_start();
		}
		return base.control();
	}

	private void _start() {
		ProcessMain main = ProcessMain.getInstance();
		main.m_grandmenu.visible(true, null);
		main.m_grandmenu.enable(true);
		if (main.isFadeShow()) main.fadeIn((int)Config.DEFAULT_FADE_FRAME);
		else if (main.isWipeShow()) main.wipeIn((int)Config.DEFAULT_WIPE_FRAME);
	}
}
