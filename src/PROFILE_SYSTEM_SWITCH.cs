/// <summary>
/// The system switches (ProfileSystem.isSystemSwitch) that the battle reads, by ConstDefine's
/// SYSTEM_SWITCH_* ids: the scout after a quest follows the scout tutorial switch.
/// </summary>
public enum PROFILE_SYSTEM_SWITCH : int {
	SYSTEM_SCOUT = ConstDefine.SYSTEM_SWITCH_TUTRIAL_SCOUT,
}
