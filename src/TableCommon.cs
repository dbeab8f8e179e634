/// <summary>
/// Stand-in for the game's missing common table. The species id of the garbage slime, which
/// never flees, comes with the master data that is not here, so no species matches it.
/// </summary>
public static class TableCommon
{
	public const int MONS_GARBAGE_SLIME = -1;
}
