/*
 * Builds the campaign list with one row per data entry, in list order, each wired to the given
 * click callback, and then refreshes the list. The owner can find a row by campaign type, mark one
 * type as the current selection, or turn every row on or off.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;


/// <summary> スクロールビュー </summary>
public class CampaignInformationScrollView : ScrollViewBase {
	/// <summary> コンストラクタ </summary>
	public CampaignInformationScrollView(DisplayObject listMc, List<CampaignInformationData> campaignList, Action<int> onTouchCallback) :
		base(
			listMc,
			null,
			null,
			null
		)
	{
		// The list's mask clip uses bilinear filtering for its mask texture.
		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);


		// アイテムを追加する
		foreach (CampaignInformationData campaign in campaignList) {
			
			_addItem(new CampaignInformationScrollViewItem(campaign , onTouchCallback));
		}
		// アイテム更新
		_updateItemList();
	}

	public CampaignInformationScrollViewItem getScrollItemFromEventType(int type) {
		// Returns the first row with the given type; with none it asserts and returns null.
		foreach (CampaignInformationScrollViewItem item in _aItem) {
			if (item.getCampaignType() == type) {
				return item;
			}	
		}
		DebugUtil.assert(false, "eventTypeが一致するitemがありません。");
		return null;
	}

	/// <summary>
	/// ボタンを切り替える
	/// </summary>
	/// <param name="type"></param>
	public void switchContentButton(int type) {

		// The row of the given type is disabled and all others are enabled; for example, type 2
		// leaves only that row unpressable.
		foreach (CampaignInformationScrollViewItem item in _aItem) {
			if (item.getCampaignType() == type) {
				item.enable(false);
			} else {
				item.enable(true);
			}
		}
	}

	/// <summary> 全ボタン切り替え </summary>
	public void AllButtonEnable(bool bEnable) {

		foreach (CampaignInformationScrollViewItem item in _aItem) {
			if (bEnable) {
				item.enable(true);
			} else {
				item.enable(false);
			}
		}
	}


}
