/// <summary>
/// Holds the timing and placement constants for a monster attack animation. Frame counts are static
/// readonly because each is computed once, at type initialization, by passing a base count through
/// ASutil.Calc15FrameRateTo. The plain const values are scales, offsets, a jump height and the
/// angle and distance ranges for where a ball lands.
/// </summary>
public class ConfigMSAnime
{
	/// <summary>
	/// Fixed when the type initializes, so it cannot be used where C# needs a compile-time constant
	/// such as a case label.
	/// </summary>
	public static readonly int LIST_IN_FRAME = ASutil.Calc15FrameRateTo( 7 );
	public static readonly int LIST_OUT_FRAME = ASutil.Calc15FrameRateTo( 7 );
	public static readonly int ZOOM_BEFORE_WAIT = ASutil.Calc15FrameRateTo( 8 );
	public static readonly int ZOOM_IN_FRAME = ASutil.Calc15FrameRateTo( 6 );
	public static readonly int MONSTER_IN_FRAME = ASutil.Calc15FrameRateTo( 5 );
	public const float IN_LENGTH = 0F;	// Inの全長
	public const float ZOOM_SCALE = 0.8f;
	public const float ZOOM_MOVE_Y = 20F;
	public static readonly int ZOOM_OUT_FRAME = ASutil.Calc15FrameRateTo( 6 );
	public static readonly int MONSTER_OUT_FRAME = ASutil.Calc15FrameRateTo( 5 );
	public static readonly int IN_TELOP_WAIT = ASutil.Calc15FrameRateTo( 6 );
	public static readonly int EXP_PLUS_WAIT = ASutil.Calc15FrameRateTo( 5 );

	public static readonly int ATTACK_INTERVAL = ASutil.Calc15FrameRateTo( 4 );
	public static readonly int ATTACK_JUMP_FRAME = ASutil.Calc15FrameRateTo( 8 );

	public const int		ATTACK_JUMP_HEIGHT = 110;						// ボールの初速

	/// <summary>
	/// The landing angle is taken from this range, in degrees, so 100 to 190 spans 90 degrees.
	/// </summary>
	public const int		ATTACK_TARGET_POS_DEG_MIN = 100;				// ボールの落下地点の指定角度範囲（度）
	public const int		ATTACK_TARGET_POS_DEG_MAX = 190;				// ボールの落下地点の指定角度範囲（度）

	/// <summary>
	/// The landing distance in pixels is taken from this range, so 100 to 200 gives a spread of 100
	/// pixels.
	/// </summary>
	public const int		ATTACK_TARGET_POS_DIST_MIN = 100;				// ボールの落下地点の指定距離範囲（ピクセル単位）
	public const int		ATTACK_TARGET_POS_DIST_MAX = 200;				// ボールの落下地点の指定距離範囲（ピクセル単位）

	/// <summary>
	/// SMASH_HIT_STOP is computed from a base of 1, the smallest count passed here.
	/// </summary>
	public static readonly int SMASH_FRAME = ASutil.Calc15FrameRateTo( 14 );
	public static readonly int SMASH_HIT_STOP = ASutil.Calc15FrameRateTo( 1 );

	public static readonly int AURA_SMASH_WAIT = ASutil.Calc15FrameRateTo( 10 );
	public static readonly int AURA_SMASH_FRAME = ASutil.Calc15FrameRateTo( 30 );
	public static readonly int AURA_SHAKE_FRAME = ASutil.Calc15FrameRateTo( 15 );
}
