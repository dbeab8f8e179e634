/// <summary>
/// グランドメニューの下に出る画面プロセスの基底
/// The screens that ProcessMain creates and that show under the grand menu, which leaves them:
/// on the first frame when nothing is awaited (ProcessMain disables the grand menu right after
/// creating a process), else on the first frame after the server's answer (and whatever else
/// _isReady waits for), the grand menu is shown and the fade or wipe is opened.
/// </summary>
public abstract class GrandmenuScreenProcess : ProcessBase {
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	protected bool _bWaitReceive;	// サーバーの応答を待っている間は始めない
	private bool _bStarted;

	public override bool control() {
		if (!_bStarted && !_bWaitReceive && _isReady()) {
			_bStarted = true;
			_start();
		}
		return base.control();
	}

	// 応答のほかに待つものがあれば false
	protected virtual bool _isReady() { return true; }

	protected void _cbRecieve(NetResult res) {
		_bWaitReceive = false;
	}

	private void _start() {
		ProcessMain main = ProcessMain.getInstance();
		main.m_grandmenu.visible(true, null);
		main.m_grandmenu.enable(true);
		if (main.isFadeShow()) main.fadeIn(Config.DEFAULT_FADE_FRAME);
		else if (main.isWipeShow()) main.wipeIn(Config.DEFAULT_WIPE_FRAME);
	}
}
