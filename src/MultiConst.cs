/// <summary>
/// Shared constants for cooperative battles: pickup action kinds, monster command codes, player and
/// stock limits, pickup timings, the bounds that subDelay uses to clamp delay speed, and the asset
/// paths for the parade screens and stamp images.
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

	/// <summary>
	/// MultiProfileMonster.subDelay clamps its agility-based speed between these two bounds, then
	/// scales it by the rate.
	/// </summary>
	public const float		DELAY_SPEED_MIN			= 10.0f;
	public const float		DELAY_SPEED_MAX			= 20.0f;

	// 協力対戦の画面と見出しの swf、スタンプ画像の置き場 (ボタン用と吹き出し用)
	public const string		UI_MULTI_PARADE_FILE_NAME			= "MultiBattle/UI_MultiParade.swf";
	public const string		UI_MULTI_PARADE_CAPTION_FILE_NAME	= "Caption/CaptionMultiParade.swf";
	public const string		EMOTE_BTN_DIR						= "stamp/btn/";
	public const string		EMOTE_BALLOON_DIR					= "stamp/balloon/";
}
