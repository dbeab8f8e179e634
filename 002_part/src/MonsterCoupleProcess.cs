using System.Collections;

/// <summary>
/// 配合画面プロセス
/// Written from ProcessMain (MONSTER_COUPLE), NetTaskMonsterCoupleIn and the trait and skill
/// selections that take their symbols from getRegistFileNameArray()[0]: loads the screen's
/// resources, asks the server for all monsters, then shows the screen under the grand menu,
/// which leaves it.
/// </summary>
public class MonsterCoupleProcess : ProcessBase {
	private const string _SWF_PATH = "UserInterface/UI_MonsterCouple.swf";

	private bool _bLoaded;
	private bool _bReceived;

	public override int m_processId { get { return ProcessDefineList.MONSTER_COUPLE; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public static ArrayList getRegistFileNameArray() {
		ArrayList aFiles = new ArrayList();
		aFiles.Add(_SWF_PATH);
		return aFiles;
	}

	public MonsterCoupleProcess() {
		ResourceManager.getInstance().loadArray(getRegistFileNameArray());
		NetMediator.getInstance().request(new NetTaskMonsterCoupleIn(_cbRecieve));
	}

	public override bool control() {
		if (!_bLoaded && _bReceived && ResourceManager.getInstance().isLoaded()) {
			_bLoaded = true;
			_start();
		}
		return base.control();
	}

	private void _cbRecieve(NetResult res) {
		_bReceived = true;
	}

	private void _start() {
		ProcessMain main = ProcessMain.getInstance();
		main.m_grandmenu.visible(true, null);
		main.m_grandmenu.enable(true);
		if (main.isFadeShow()) main.fadeIn((int)Config.DEFAULT_FADE_FRAME);
		else if (main.isWipeShow()) main.wipeIn((int)Config.DEFAULT_WIPE_FRAME);
	}
}
