/// <summary>
/// 装備合成画面プロセス
/// Written from ProcessMain (MONSTER_EVOLUTION, the preload list) and the title bar that takes
/// its symbols from fileName: shows the title bar under the grand menu; its back button leaves
/// for the screen before.
/// </summary>
public class EquipSynthesizeMain : ProcessBase {
	public const string fileName = "main/EquipSynthesis.swf";

	private EquipsynthesisTopBar _topBar;
	private bool _bBack;

	public static string[] m_aPreloadFileName { get { return new string[] { fileName }; } }

	public override int m_processId { get { return ProcessDefineList.MONSTER_EVOLUTION; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public EquipSynthesizeMain() {
		ResourceManager.getInstance().load(fileName);
	}

	public override void release() {
		if (_topBar != null) {
			_topBar.release();
			_topBar = null;
		}
		base.release();
	}

	public override bool control() {
		if (_topBar == null) {
			if (ResourceManager.getInstance().isLoaded()) {
				_topBar = new EquipsynthesisTopBar(this, _cbBack);
				_topBar.open();
				_start();
			}
		}
		else if (_bBack && _topBar.m_bEnd) {
			return false;
		}
		return base.control();
	}

	private void _cbBack() {
		if (_bBack) return;
		_bBack = true;
		_topBar.close();
	}

	private void _start() {
		ProcessMain main = ProcessMain.getInstance();
		main.m_grandmenu.visible(true, null);
		main.m_grandmenu.enable(true);
		if (main.isFadeShow()) main.fadeIn((int)Config.DEFAULT_FADE_FRAME);
		else if (main.isWipeShow()) main.wipeIn((int)Config.DEFAULT_WIPE_FRAME);
	}
}
