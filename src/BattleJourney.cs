using System.Collections;

/// <summary>
/// 旅(クエスト)のバトルプロセス
/// Written from ProcessMain (BATTLE) and its subclasses (BossBattle, EventBossBattle,
/// BattleSkipJourney): the quest battle of BattleParadeBase, with the seconds one frame lasts
/// (the game runs at 30 frames a second) and the hunt quests shown after it. It asks the server
/// to start the quest (NetTaskJourneyStart) and sets the battle up from the answer, as the
/// event battles do with theirs.
/// </summary>
public class BattleJourney : BattleParadeBase {
	public const float _SECONDPF = 1.0f / 30.0f;

	protected ArrayList _aDispHuntEquest;

	public BattleJourney() {
		_aDispHuntEquest = new ArrayList();
	}

	// クエスト開始の通信：受信したクエストでバトルを組み立ててから読み込みへ
	protected override bool _requestNetTaskBattleStart() {
		NetMediator.getInstance().request(new NetTaskJourneyStart(new ZnCallback.NetResultCallback(_cbNetworkReceive)));
		return false;
	}

	protected override void _cbNetworkReceive(NetResult res) {
		_battleParam.setupJourney(res.data);
		base._cbNetworkReceive(res);
	}
}
