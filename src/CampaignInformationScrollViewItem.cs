/*
 * Represents one row of the campaign list. It starts with an empty clip and, the first time it
 * comes into range, swaps in the list button clip, writes the display name, and shows or hides the
 * badge from the data. A touch calls the callback with the row's campaign type only while the row
 * is enabled. Enabling or disabling stops the clip on a matching frame label.
 */
using System;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;


public class CampaignInformationScrollViewItem : ScrollViewItemBase {
	private MovieClip _listItemMc;
	private CampaignInformationData _buttonData;
	private Action<int> _onTouchCallback;

	//=========================================================================
	// 内容系
	//=========================================================================

	/// <summary> コンストラクタ </summary>
	public CampaignInformationScrollViewItem(CampaignInformationData campaignButtonData, Action<int> onTouchCallback) {
		_buttonData = campaignButtonData;
		_onTouchCallback = onTouchCallback;

		// An empty clip is used until _inRange builds the button clip.
		construct(new MovieClip());
	}

	/// <summary> 範囲内のアイテムのみ生成するコールバック </summary>
	protected override void _inRange() {
		base._inRange();

		// The button clip is created only once; later entries into range keep it.
		if (_listItemMc != null) {
			return;
		}

		_listItemMc = ResourceManager.getInstance().createResource("campaignInfoListButtonMc", "UserInterface/UI_CampaignInformation.swf");
		construct(_listItemMc);

		// テキストセット
		string dispName = AScomp.toString(_buttonData.dispName);
		TextControl.setText(_mc.getChildByTree("textMc.textDt"), dispName, false);

		showBadge(_buttonData.bNotify);

	}

	protected override bool _touch() {
		// A disabled row takes the touch without calling back; switchContentButton disables the
		// selected row, so clicking it again does nothing.
		if (_bEnable) {
			_onTouchCallback.Invoke(_buttonData.type);
		}

		return true;
	}

	protected override bool _longTouch() {
		return false;
	}

	protected override bool _touchDown() {
		return false;
	}

	//=========================================================================
	// タッチイベント
	//=========================================================================

	public override void onMouse(AsPoint pos) {
		// Disabled rows skip hover handling.
		if (!_bEnable) {
			return;
		}

		if (_checkTouch(pos)) {
			_onMouseItem(pos);
		} else {
			_offMouseItem();
		}
	}

	public override void offMouse() {
		if (!_bEnable) {
			return;
		}

		_offMouseItem();
	}

	//=========================================================================
	// 内部
	//=========================================================================

	// キャンペーンタイプを取得します
	public int getCampaignType() {
		return _buttonData.type;
	}

	// キャンペーンIDを取得します。
	public int getCampaignId() {
		return _buttonData.campaignId;
	}

	/// <summary>
	/// Enabling stops the clip on the offMouse frame and disabling stops it on the disable frame,
	/// before the base class records the state.
	/// </summary>
	public override void enable(bool bEnable) {
		if (bEnable) {
			ZnUtils.StopLabel(_mc, "offMouse");
		} else {
			ZnUtils.StopLabel(_mc, "disable");
		}

		base.enable(bEnable);
	}

	public void showBadge(bool bNotify) {
		_mc.getChildByName("numSeatMc").visible = bNotify;

		// Each time the badge state is set, the badge background is stopped on frame 1 and its
		// text is set to an exclamation mark.
		ZnUtils.StopLabel(_mc.getChildByTree("numSeatMc.numSeatBG"), 1);
		//「!」を表示する
		TextControl.setText(_mc.getChildByTree("numSeatMc.numSeatBG.numDt"), "!", false);
	}

}
