/// <summary>
/// プロフィールの拡張情報
/// Written from its callers (the status bar): the names of the system switches it tests, with
/// the ids ProfileSystem gives them (SYSTEM_SWITCH_POWER_VIEW).
/// </summary>
public class ProfileExtInfo {
	public enum Switch {
		ParadePowerView = ProfileSystem.SYSTEM_SWITCH_POWER_VIEW,
	}
}
