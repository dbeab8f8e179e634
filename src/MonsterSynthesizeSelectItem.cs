using pumpkin.display;
using pumpkin.text;

/// <summary>
/// List row for the strengthening screen; adds the get/give experience markers on top of the shared
/// row display.
/// </summary>
public class MonsterSynthesizeSelectItem : MonsterSelectItemBase
{
	protected const string _LABEL_SYNTH_GET	= "getExp";	// 経験値獲得側ラベル
	protected const string _LABEL_SYNTH_GIVE= "giveExp";// 経験値譲渡側ラベル

	// ------------------------------------------------
	// public method
	// ------------------------------------------------

	/// <summary>
	/// ctor
	/// </summary>
	public MonsterSynthesizeSelectItem() : base() {}

	/// <summary>
	/// ctor
	/// </summary>
	/// <param name="index"></param>
	/// <param name="itemHeight"></param>
	/// <param name="sortId"></param>
	/// <param name="cbInRange"></param>
	/// <param name="cbOutRange"></param>
	public MonsterSynthesizeSelectItem(
		int						index,
		float					itemHeight,
		int						sortId,
		ZnCallback.IntCallback	cbInRange,
		ZnCallback.IntCallback	cbOutRange) : base()
	{
		construct(index, itemHeight, sortId, cbInRange, cbOutRange);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="index"></param>
	/// <param name="itemHeight"></param>
	/// <param name="sortId"></param>
	/// <param name="cbInRange"></param>
	/// <param name="cbOutRange"></param>
	public override void construct(
		int							index,
		float						itemHeight,
		int							sortId,
		ZnCallback.IntCallback		cbInRange,
		ZnCallback.IntCallback		cbOutRange)
	{
		base.construct(index, itemHeight, sortId, cbInRange, cbOutRange);
	}

	/// <summary>
	/// 経験値ラベル設定
	/// </summary>
	/// <param name="monsterIndex">モンスタースロット番号</param>
	/// <param name="bSelectBase">基礎側を選択中か</param>
	public void setSynth(int monsterIndex, bool bSelectBase, bool bSelectOther)
	{
		// Rows without a movie clip have nothing to mark, so the call is a no-op.
		if (_itemMc == null)
		{
			return;
		}

		// アイテムコンテナを取得
		MovieClip containerMc = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (containerMc == null)
		{
			return;
		}

		// レイ
		MovieClip rayMc = containerMc.getChildByName("ChoiceRay") as MovieClip;
		// The ray shows the side being picked now, while the select icon below shows the opposite
		// side, so the two labels are always swapped.
		ZnUtils.StopLabel(rayMc, bSelectBase ? _LABEL_SYNTH_GET : _LABEL_SYNTH_GIVE);

		// 選択状態
		MovieClip selectMc = containerMc.getChildByName("seLectIconMc") as MovieClip;
		// The icon appears only on rows already chosen on the other side, e.g. the base monster
		// while picking donors.
		selectMc.visible = bSelectOther;
		ZnUtils.StopLabel(selectMc, bSelectBase ? _LABEL_SYNTH_GIVE : _LABEL_SYNTH_GET);

		// テキストIcon
		if( bSelectOther )
		{
			// Text ids 421 and 422 match the "get" and "give" titles set in the window setup.
			TextControl.setIdText(selectMc.getChildByTree("textMc.textDt"),
								  bSelectBase ? 422 : 421/*文言ID*/);
		}
	}
}
