/// <summary>
/// モンスター合成画面で鳴らす BGM の番号
/// Written from MonsterSynthesizeProcess; the battle BGM is AsSoundManager's.
/// </summary>
public enum BgmFile
{
	BGM_BATTLE					= AsSoundManager.BgmList.BGM_BATTLE,
	BGM_BATTLE_CHAPTER_CLEAR,
}
