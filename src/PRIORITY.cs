/// <summary>
/// 優先度の番号。PriorityN は ProcessMain (PriorityMain) のレイヤー、残りは戦闘 (PriorityBattle) のレイヤー。
/// </summary>
public static class PRIORITY
{
	// ProcessMain
	public const int Priority5		= 5;
	public const int Priority14		= 14;
	public const int NOTICE			= 15;

	// 戦闘 (背景 1 から、ポーズメニューとその見出しが 120 以上)
	public const int BACK_M							= 5;
	public const int MONSTER						= 50;
	public const int NOUI_CONTENTS_STANDEREFFECT	= 60;
	public const int UI								= 100;
	public const int UI_FORMATION					= 105;
	public const int BUTTON							= 110;
	public const int UI_CAPTION						= 118;
	public const int PAUSE_MENU_CAPTION				= 122;
}
