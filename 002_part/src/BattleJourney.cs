using System.Collections;

/// <summary>
/// 旅(クエスト)のバトルプロセス
/// Written from ProcessMain (BATTLE) and its subclasses (BossBattle, EventBossBattle,
/// BattleSkipJourney): the quest battle of BattleParadeBase, with the seconds one frame lasts
/// (the game runs at 30 frames a second) and the hunt quests shown after it.
/// </summary>
public class BattleJourney : BattleParadeBase {
	public const float _SECONDPF = 1.0f / 30.0f;

	protected ArrayList _aDispHuntEquest;

	public BattleJourney() {
		_aDispHuntEquest = new ArrayList();
	}
}
