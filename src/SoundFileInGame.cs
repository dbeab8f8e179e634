/// <summary>
/// Stands in for the missing names of the in-game sound effects (NewsWindowBase), passed to
/// AsSoundManager.playSe: each is the sound effect of its number.
/// </summary>
public static class SoundFileInGame
{
	public const int SE_IN_GAME_028 = 28;
}
