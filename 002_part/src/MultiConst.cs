/// <summary>
/// Shared multiplayer tuning values; times are in seconds and delay speeds are per-second amounts
/// subtracted from the 100 delay.
/// </summary>
public class MultiConst
{
	public enum PICKUP_ACTION
	{
		PICKUP,
		RELEASE,
		MOVE,
	}

	public const int		MONS_COMMAND_ATTACK		= 1;
	public const int		MONS_COMMAND_SKILL		= 2;

	public const int		PLAYER_MAX				= 4;
	public const int		STOCK_COMMAND_MAX		= 1;

	public const float		PICKUP_POW_TIME			= 3.0f;
	public const float		PICKUP_POW_TIME_MIN		= 2.0f;
	public const float		PICKUP_POW_TIME_MAX		= 5.0f;
	public const float		PICKUP_COOL_TIME		= 1.5f;

	public const float		DELAY_SPEED_MIN			= 10.0f;
	public const float		DELAY_SPEED_MAX			= 20.0f;
}
