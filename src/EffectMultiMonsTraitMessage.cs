///////////////////////////////////////////////////////////////////////////////
// 頭上スキル名表記(獲得可能スキルをポップアップ表示する
public class EffectMultiMonsTraitMessage : EffectMonsTraitMessage
{
	protected static int SKILL_WINDOW_SIZE = 18 + 20;
	public EffectMultiMonsTraitMessage(BattleMonster targetMons, pumpkin.display.DisplayObjectContainer parent,
										double ofsY, int autoCloseFrame)
		: base(targetMons, parent, ofsY, autoCloseFrame)
	{
	}

	// 画面更新とグローバル座標をリンクさせない
	public override void setGlobalPos(AsPoint globalPos, bool bOutScreen = true)
	{
		// bOutScreen is ignored and false is always passed to the base.
		base.setGlobalPos(globalPos, false);
	}

	protected override float _getEffectLimitTop()
	{
		// This works out to 115 + 38 = 153.
		return 115 + SKILL_WINDOW_SIZE;	// ウィンドウの表示範囲を完全に収める
	}
}
