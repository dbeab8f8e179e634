/*
 * Holds compile-time and static values read across the game: the screen size and centre, process
 * ids, frame counts for fades and battle messages, the carriage speed, and tension and HP tables.
 * Frame counts are at 30 fps.
 */
using System.Collections;

/// <summary>
/// ゲーム全体の定数。画面の大きさは 1024x576、フレームは 30fps。
/// 戦闘の調整値のうち元の値が分からないものは仮の値 (※仮) で、戦闘の調整で決め直す。
/// </summary>
public static class Config
{
	//! 画面
	public const int SCREEN_WIDTH		= 1024;
	public const int SCREEN_HEIGHT		= 576;
	/// <summary>
	/// Half the width, 512.
	/// </summary>
	public const int SCREEN_WIDTH_C		= SCREEN_WIDTH / 2;
	public const int PIXEL_STAGE_WIDTH	= SCREEN_WIDTH;
	/// <summary>
	/// (512, 288).
	/// </summary>
	public static readonly AsPoint SCREEN_CENTER_POS = new AsPoint(SCREEN_WIDTH / 2, SCREEN_HEIGHT / 2);

	//! 処理IDと同じ値の定数 (ProcessBase を参照)
	public const int PROCESS_ID_INVALID		= 0;
	public const int PROCESS_ID_DEBUG_MENU	= 1000;

	//! フェードとワイプのフレーム数 (※仮)
	public const int DEFAULT_FADE_FRAME		= 10;
	/// <summary>
	/// 10 frames is a third of a second.
	/// </summary>
	public const int DEFAULT_WIPE_FRAME		= 10;

	//! 馬車の基準の移動速度 (※仮)
	public const float DEFAULT_SPEED		= 1.0f;

	//! 戦闘の表示フレーム (※仮)
	public const int CONDITION_MSG_FRAME			= 45;
	/// <summary>
	/// 45 frames is 1.5 seconds, and 30 frames is 1 second.
	/// </summary>
	public const int ESCAPE_MSG_FRAME				= 45;
	public const int QUEST_FAILED_WAIT				= 60;
	public const int BULLET_MOVE_FRAME_CF			= 20;
	public const int MONSTER_SKILL_FADE_FRAME		= 10;
	public const int MONSTER_CRITICAL_INOUT_FRAME	= 10;
	public const int MONSTER_CRITICAL_STOP_FRAME	= 30;
	public const int MONSTER_FINISH_INOUT_FRAME		= 10;
	public const int MONSTER_FINISH_STOP_FRAME		= 30;
	public const int MONSTER_ESCAPE_FRAME			= 30;
	public const int MONSTER_EVALUATE_FRAME			= 30;
	public const int MONSTER_PRAISE_WAIT_FRAME		= 30;
	/// <summary>
	/// The bounds of the monster delay, 1 to 2 seconds.
	/// </summary>
	public const float MONSTER_DELAY_MIN_WAIT		= 30;
	public const float MONSTER_DELAY_MAX_WAIT		= 60;

	//! 戦闘の移動と判定 (※仮)
	public const float MONSTER_ATTACK_ANGLE_TAN		= 1.0f;
	public const float MONSTER_TACTICAL_CHANGE_MOVE	= 4.0f;
	public const float MONSTER_TACTICAL_RETURN_MOVE	= 4.0f;

	//! テンション (※仮)。A_TENSION_UP_DATA は段階ごとのダメージ倍率 "mag" で、ここでは等倍
	public const int TENSION_UP_VAL_MAX				= 4;
	/// <summary>
	/// There is one entry per tension step, and its four entries match TENSION_UP_VAL_MAX. Index 0
	/// is the first step.
	/// </summary>
	public static readonly ArrayList A_TENSION_UP_DATA = new ArrayList() {
		new Hashtable() { { "mag", 1.0f } },
		new Hashtable() { { "mag", 1.0f } },
		new Hashtable() { { "mag", 1.0f } },
		new Hashtable() { { "mag", 1.0f } },
	};

	//! HP 低下の段階 (最大HPに対する割合、高い順)
	public static readonly ArrayList A_HP_CAUTION_TBL = new ArrayList() { 0.5f, 0.25f };
}
