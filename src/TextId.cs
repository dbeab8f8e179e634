/// <summary>
/// モンスター合成画面のテキストID
/// Written from MonsterSynthesizeProcess, which notes the numbers beside most of them; those it
/// does not note are numbered after the synthesis block.
/// </summary>
public enum TextId
{
	SYNTHE_MES1				= 368,
	SYNTHE_MES2				= 369,
	SYNTHE_MES3				= 370,
	YES_OR_NO_SYNTHESIZE	= 371,
	HOW_TO					= 377,
	NEW_SYNTHE_CAPTION		= 381,
	SYNTHE_BONUS_LV			= 390,
	EVENT_END				= 393,
	SYNTHE_LEVELMAX			= 402,
	SYNTHE_BASE_SELECT		= 419,
	SYNTHE_BASE_SELECT_2	= 420,
	COMBO_SUCCESS			= 421,
	SUCCESSION_COMPLETE,
	SYNTHE_ADMIN,
	MODAN_BACK,
	MENU_OPERATE_CANCEL,
	MENU_DESCRIPTION,
	MENU_AUTO_SELECT,
	SYNTHE_TOTAL_EXP,
	TEAM_SKILL_COMBO,
}
