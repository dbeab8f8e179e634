/// <summary>
/// 画面が先に読んでおく素材の番号
/// Written from ExpeditionMonsterIcon: the small monster that rides the expedition's tram, the
/// species ExpeditionProcess loads for the whole screen (445).
/// </summary>
public enum eResourceId
{
	MONSTER_SMALL = 445,
}
