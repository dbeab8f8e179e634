/// <summary>
/// 陣形画面プロセスの基底
/// Written from ProcessMain (ORGANIZATION_SELECT, ORGANIZATION_BRIEFING, the preload list) and
/// NetTaskFormation: asks the server for the formation and all monsters, then shows the screen
/// under the grand menu, which leaves it.
/// </summary>
public class FormationProcessBase : GrandmenuScreenProcess {
	public static string[] m_aPreloadFileName { get { return new string[0]; } }

	public FormationProcessBase() {
		_bWaitReceive = true;
		NetMediator.getInstance().request(new NetTaskFormation(_cbRecieve));
	}
}
