/// <summary>
/// モンスター合成画面で読む効果音の番号
/// Written from MonsterSynthesizeProcess; the numbers follow AsSoundManager's sound bank.
/// </summary>
public enum SeFile
{
	SE_GRAB_START		= 1,
	SE_GRAB_END,
	SE_RESULT_COUNTUP,
	SE_DORA,
	SE_TENSION,
	SE_ATTACK_ENEMY,
	SE_DAMAGE_ENEMY,
	SE_ATTACK_PLAYER,
	SE_DAMAGE_PLAYER,
	SE_ROCKET_FINISH,
}
