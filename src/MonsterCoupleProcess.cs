using System.Collections;

/// <summary>
/// 配合画面プロセス
/// Written from ProcessMain (MONSTER_COUPLE), NetTaskMonsterCoupleIn and the trait and skill
/// selections that take their symbols from getRegistFileNameArray()[0]: loads the screen's
/// resources, asks the server for all monsters, then shows the screen under the grand menu,
/// which leaves it.
/// </summary>
public class MonsterCoupleProcess : GrandmenuScreenProcess {
	private const string _SWF_PATH = "UserInterface/UI_MonsterCouple.swf";

	public override int m_processId { get { return ProcessDefineList.MONSTER_COUPLE; } }

	public static ArrayList getRegistFileNameArray() {
		ArrayList aFiles = new ArrayList();
		aFiles.Add(_SWF_PATH);
		return aFiles;
	}

	public MonsterCoupleProcess() {
		_bWaitReceive = true;
		ResourceManager.getInstance().loadArray(getRegistFileNameArray());
		NetMediator.getInstance().request(new NetTaskMonsterCoupleIn(_cbRecieve));
	}

	protected override bool _isReady() {
		return ResourceManager.getInstance().isLoaded();
	}
}
