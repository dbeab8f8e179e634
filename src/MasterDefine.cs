/// <summary>
/// Stand-in for the game's missing master data constants: the condition that makes a monster
/// skip its turn and ignore exclusion skills (ConditionId.NOCATCH, the last condition code).
/// </summary>
public static class MasterDefine
{
	public const int CONDITION_SKIP = ConditionId.NOCATCH;
}
