/// <summary>
/// Holds tension and attack effect settings for an animation in advanced, normal and great
/// variants. The ADD_TENSION waits go through ASutil.Calc15FrameRateTo, while the BASE_ values and
/// the other int frame counts are used exactly as written. String constants name the effect and
/// font clips each variant plays.
/// </summary>
public class ConfigMSAnimeNormal
{
	/// <summary>
	/// These four pass base counts of 4, 8, 16 and 4 through the conversion, the same numbers
	/// BASE_TENSION_EFEC_PRE_WAIT through BASE_TENSION_FONT_END_WAIT hold unconverted.
	/// </summary>
	public static readonly int ADD_TENSION_EFEC_PRE_WAIT = ASutil.Calc15FrameRateTo( 4 );
	public static readonly int ADD_TENSION_FONT_PRE_WAIT = ASutil.Calc15FrameRateTo( 8 );
	public static readonly int ADD_TENSION_FONT_FRAME = ASutil.Calc15FrameRateTo( 16 );
	public static readonly int ADD_TENSION_FONT_END_WAIT = ASutil.Calc15FrameRateTo( 4 );
	/// <summary>
	/// This value and the other plain int frame counts are not converted, unlike the readonly waits
	/// above.
	/// </summary>
	public const int ADD_MONS_ZOOM_FRAME = 4;
	public const float ZOOM_SIZE = 0.8f;
	public const int ADD_TENSION_SHAKE_SIZE = 6;
	public const int ADD_ATTACK_FONT_FRAME = 6;
	public const int ADD_ATTACK_WAIT = 5;

	public const int KIRA_FONT_FRAME = 6;
	public const int COMEON_WAIT = 1;

	// 通常
	public const int BASE_MONS_ZOOM_FRAME = 4;
	/// <summary>
	/// The shake size is 10 here and 6 in ADD_TENSION_SHAKE_SIZE.
	/// </summary>
	public const int BASE_TENSION_SHAKE_SIZE = 10;
	public const int BASE_TENSION_EFEC_PRE_WAIT = 4;
	public const int BASE_TENSION_FONT_PRE_WAIT = 8;
	public const int BASE_TENSION_FONT_FRAME = 16;
	public const int BASE_TENSION_FONT_END_WAIT = 4;
	public const int BASE_ATTACK_FONT_FRAME = 6;
	public const int BASE_ATTACK_WAIT = 5;

	// 打撃音
	public const int		HIT_SE = 18;
	// 気合溜め音
	public const int TENSION_SE = 67;

	// きせかえ
	// アドバンス 気合
	public const string ADD_TENSION_EFFECT = "effect";
	/// <summary>
	/// All three variants use the same tension and attack fonts and differ only in their tension
	/// effect name.
	/// </summary>
	public const string ADD_TENSION_FONT = "fontEff_gou";
	public const string ADD_ATTACK_FONT = "fontEff_bashi";

	// 通常 気合
	public const string BASE_TENSION_EFFECT = "effect2";
	public const string BASE_TENSION_FONT = "fontEff_gou";
	public const string BASE_ATTACK_FONT = "fontEff_bashi";

	// 超 気合
	public const string GREAT_TENSION_EFFECT = "effect3";
	public const string GREAT_TENSION_FONT = "fontEff_gou";
	public const string GREAT_ATTACK_FONT = "fontEff_bashi";

	// アドバンス 驚き
	public const string ADD_ATTACK_EXCLAMATION = "fontEff_Astonishment";
}
