/// <summary>
/// Layout of the battle field in the 1024x576 layout space: the band of depth between the far
/// and the near background lines where monsters stand, the carriage's place, and the two sides.
/// The multiplayer battle lays its game layer out a little lower; switchMultiBattle selects it.
/// </summary>
public static class BattleConfig
{
	public const int DIVISION_PLAYER = 0;	// 味方
	public const int DIVISION_ENEMY = 1;	// 敵

	public const int BATTLE_BACKGROUND_FAR = 288;		// 奥の境界(Y)
	public const int BATTLE_BACKGROUND_NEAR = 528;		// 手前の境界(Y)
	public const int BACKGROUND_FEAR_NEAR_DIFF = BATTLE_BACKGROUND_NEAR - BATTLE_BACKGROUND_FAR;
	public const int BACKGROUND_CENTER = (BATTLE_BACKGROUND_FAR + BATTLE_BACKGROUND_NEAR) / 2;

	public const int CARRIAGE_POSITION_X = 96;		// 馬車の位置
	public const int CARRIAGE_POSITION_Y = BACKGROUND_CENTER;

	private static bool _bMultiBattle = false;

	public static bool m_bMultiBattle { get { return _bMultiBattle; } }

	// マルチバトル時のゲームレイヤーのずれ
	public static float BATTLE_PRIORITY_GAME_LAYER_OFFSET_Y { get { return _bMultiBattle ? 24f : 0f; } }

	public static void switchMultiBattle(bool bMulti)
	{
		_bMultiBattle = bMulti;
	}
}
