/// <summary>
/// Stands in for the missing table of the processes that the area map starts.
/// </summary>
public static class ProcessMake
{
	public const int PROCESS_ID_BATTLE_JOURNEY = ProcessDefineList.BATTLE;
	public const int PROCESS_ID_SYNTH_MAIN = ProcessDefineList.MONSTER_POWERUP;
}
