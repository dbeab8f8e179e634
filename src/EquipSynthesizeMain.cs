/// <summary>
/// 装備合成画面プロセス
/// Written from ProcessMain (MONSTER_EVOLUTION, the preload list) and the title bar that takes
/// its symbols from fileName: shows the title bar under the grand menu; its back button leaves
/// for the screen before.
/// </summary>
public class EquipSynthesizeMain : GrandmenuScreenProcess {
	public const string fileName = "main/EquipSynthesis.swf";

	private EquipsynthesisTopBar _topBar;
	private bool _bBack;

	public static string[] m_aPreloadFileName { get { return new string[] { fileName }; } }

	public override int m_processId { get { return ProcessDefineList.MONSTER_EVOLUTION; } }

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
			}
		}
		else if (_bBack && _topBar.m_bEnd) {
			return false;
		}
		return base.control();
	}

	protected override bool _isReady() { return _topBar != null; }

	private void _cbBack() {
		if (_bBack) return;
		_bBack = true;
		_topBar.close();
	}
}
