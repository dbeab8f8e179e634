/// <summary>
/// マルチ対戦の攻撃対象表示
/// 誰が選択しているかも表示できるよ
/// </summary>
class EffectMultiBattleTargetMarker : EffectTargetMarker
{
	//============================================================
	//  定数
	//============================================================
	public const string SWF_FILE_NAME = "Caption/CaptionMultiTargetIcon.swf";

	//============================================================
	//  メソッド
	//============================================================
	public EffectMultiBattleTargetMarker(MCBattleMonster mcMons, pumpkin.display.DisplayObjectContainer parent) : base(mcMons, parent)
	{
		// All numbered markers are hidden at creation, so none show until update supplies players.
		_disablePlayerNumber();
	}

	/// <summary>
	/// プレーヤ番号付きのアイコンを表示
	///
	/// playerIndexList: プレーヤ番号リスト
	/// myMonsterIndex: 自分のモンスター番号
	/// </summary>
	public void update(System.Collections.Generic.List<int> playerIndexList, int myMonsterIndex)
	{
		// The marker is shown only when at least one player targets this monster.
		setDisp(0 < playerIndexList.Count);

		_disablePlayerNumber();

		// Player indexes are zero-based. Index 0 shows "player1targetMc" stopped on "1p", and
		// index 2 shows "player3targetMc" on "3p".
		playerIndexList.ForEach(a => {
			var playerTargetMc = _mcEffect.getChildByTree(string.Format("player{0}targetMc", a + 1)) as pumpkin.display.MovieClip;
			ZnUtils.StopLabel(playerTargetMc, string.Format("{0}p", a + 1));
			playerTargetMc.visible = true;
		});

		// 味方 target のとき
		bool bTargetMine = playerIndexList.Contains(myMonsterIndex);
		for (int i = 1; i <= 5; ++i) {
			_mcEffect.getChildByTree(string.Format("targetFont{0}Mc", i)).visible = bTargetMine;
		}
	}

	protected override pumpkin.display.MovieClip _createResource()
	{
		return ResourceManager.getInstance().createResource("TargetIconMc", SWF_FILE_NAME);
	}

	// プレーヤ数だけ boxTarget がいる
	private void _disablePlayerNumber()
	{
		int playerNo = 1;
		// Hides player1targetMc, player2targetMc and so on until a name is missing, so the clip
		// alone decides how many markers exist.
		for (; ; ) {
			var obj = _mcEffect.getChildByTreeNullable(string.Format("player{0}targetMc", playerNo));
			if (obj == null) break;
			obj.visible = false;
			++playerNo;
		}
	}
}
