/// <summary>
/// Stand-in for the game's missing sound channel table: the channel argument of
/// AsSoundManager.playSe. The battle screens play their sounds on channel 2, as the other callers
/// of playSe pass it.
/// </summary>
public static class SE_TYPE
{
	public const int BATTLE = 2;
}
