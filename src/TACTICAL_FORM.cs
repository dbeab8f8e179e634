/// <summary>
/// Stand-in for the game's missing table of battle forms (the species' "form" attribute, read into
/// ProfileMonster.m_tacticalForm): walks on the ground, flies, attacks from afar, or is large.
/// </summary>
public enum TACTICAL_FORM : int {
	GROUND	= 0,	// 地上
	SKY		= 1,	// 空中
	REMOTE	= 2,	// 遠隔
	LARGE	= 3,	// 大型
}
