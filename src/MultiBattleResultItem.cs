/*
 * Runs one reward slot on the multiplayer battle result screen. setupItem places the item's icon
 * in the slot and enables it, and openStart arms a frame countdown. control is called every frame:
 * it shows the slot and plays its "in" animation when the countdown runs out, then watches the
 * timeline label to play sounds and, for rare items, the flash and lucky effects. isOpenEnd
 * reports when the "stay" label is reached, and skip jumps straight to it. The two subclasses set
 * the slot's title text and rank frame before handing off to the base setup.
 */
using System;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class MultiBattleResultItem {
	private const int _ITEM_ICON_SIZE = 64;
	
	public MultiBattleResultItem(MovieClip mc) {
		_baseMc				= mc;
		_baseMc.visible		= false;
		_itemMc				= _baseMc.getChildByName("itemMc")		as MovieClip;
		// The flash and lucky children are optional, and they stay hidden until a rare item
		// reaches the labels that show them.
		_flashMc			= _baseMc.getChildByNameNullable("flashMc")		as MovieClip;		if(_flashMc != null) { _flashMc.visible = false; }
		_luckyMc			= _baseMc.getChildByNameNullable("luckyIconMc")	as MovieClip;		if(_luckyMc != null) { _luckyMc.visible = false; }
		m_bEnable			= false;
		_waitFrame			= 0;
	}

	public bool			m_bEnable		{ get; private set; }
	public static int	ITEM_OPEN_SE_ID = 25;
	public static int	ITEM_GET_SE_ID = 170;

	public void release() {
		_prevLabel = null;
		_itemInfo = null;
		_itemMc = null;
		_flashMc = null;
		_luckyMc = null;
		_baseMc = null;
	}
	
	public void control() {
		if(_baseMc == null || !m_bEnable) return;
		// ウェイト
		if(_waitFrame > 0) {
			// The countdown subtracts elapsed frames, so it can drop below zero. The reveal below
			// runs once, on the frame it crosses zero.
			_waitFrame -= ASutil.GetProgressFrame();
			// 終了したので、楓えるアイテムの描画
			if(_waitFrame <= 0) {
				// 表示
				_baseMc.visible = true;
				ZnUtils.playLabel(_baseMc, "in");
				// ラベルの切り替え
				_prevLabel = _baseMc.currentLabel;
			}
			// No label handling runs while waiting, or on the reveal frame.
			return;
		}
		// ラベルが違う場合
		if(_baseMc.currentLabel != _prevLabel) {
			// Comparing against _prevLabel makes each label fire once when it is entered, not on
			// every frame the timeline sits on it.
			switch(_baseMc.currentLabel) {
			case "seOpen":
				AsSoundManager.getInstance().playSe(ITEM_OPEN_SE_ID, 1f, 2, 0);
				break;
			case "seItem":
				AsSoundManager.getInstance().playSe(ITEM_GET_SE_ID, 1f, 2, 0);
				if(_isRare()) _playFlash();
				break;
			case "stay":
				if(_isRare()) _playLucky();
				break;
			}
			// ラベルの切り替え
			_prevLabel = _baseMc.currentLabel;
		}
	}

	public virtual void setupItem(ProfileMultiQuestRewardItem item) {
		if(_baseMc != null) {
			// The old icon is cleared so that a second setup replaces the icon rather than
			// stacking on it.
			_itemMc.removeAllChildren();
			_itemMc.addChild(item.createPng(_iconSize));
		}
		_itemInfo = item;
		// The slot is enabled even when there is no base clip, so the other methods treat it as
		// active.
		m_bEnable = true;
	}

	public void openStart(int wait) {
		if(!m_bEnable) return;
		// Holds the timeline on "stop" so nothing plays during the countdown.
		ZnUtils.StopLabel(_baseMc, "stop");
		// A wait of zero or less becomes 1, so control still takes the reveal path on its next
		// call.
		_waitFrame = Math.Max(wait, 1);
	}

	public bool isOpenEnd() {
		// Disabled slots count as finished, so a caller waiting on every slot is not held up by
		// empty ones.
		if(!m_bEnable) return true;
		return _baseMc != null && _baseMc.currentLabel == "stay";
	}
		
	public void skip() {
		if(!m_bEnable) return;
		if(_baseMc != null) { _baseMc.visible = true; ZnUtils.StopLabel(_baseMc, "stay"); }
		// 光りエフェクトを再生
		if(_isRare() && _flashMc != null && !_flashMc.visible) _playFlash();
		// Clearing the countdown keeps control from revealing the slot and replaying "in"
		// afterward. _prevLabel is left unchanged, so unless it was already "stay", the next
		// control call treats "stay" as new and starts the lucky effect for rare items.
		_waitFrame = 0;
	}
	
	public bool isHit(float x, float y) {
		return AScomp.hitTestPoint(_itemMc, x, y);
	}

	public Vector2 getBalloonTargetPos() {
		// Converts the item clip's local origin to global coordinates.
		return _itemMc.localToGlobal(new Vector2());
	}

	public string getBalloonName() {
		return (_itemInfo != null) ? _itemInfo.getName(false) : string.Empty;
	}

	public string getBalloonMessage() {
		return (_itemInfo != null) ? _itemInfo.getHelp() : string.Empty;
	}

	public int getRewardType() {
		return (_itemInfo != null) ? _itemInfo.m_type : -1;
	}

	public ProfileMonster getRewardMonster() {
		return (_itemInfo != null && _itemInfo.m_monster != null) ? _itemInfo.m_monster : null;
	}
	
	protected bool _isRare() {
		return (_itemInfo != null) ? _itemInfo.m_bRare : false;
	}
	
	protected void _playFlash() {
		if(_flashMc != null) {
			_flashMc.visible = true;
			ZnUtils.playLabel(_flashMc, "start");
		}
	}

	protected void _playLucky() {
		if(_luckyMc != null) {
			_luckyMc.visible = true;
			ZnUtils.playLabel(_luckyMc, "in");
		}
	}
	
	/// <summary>
	/// Subclasses may override this to change the icon size; the default is 64.
	/// </summary>
	protected virtual int _iconSize { get { return _ITEM_ICON_SIZE; } }
	
	protected MovieClip							_baseMc;			// 結果ベース
	protected MovieClip							_itemMc;			// アイテム
	protected MovieClip							_flashMc;			// フラッシュ
	protected MovieClip							_luckyMc;			// ラッキー
	protected ProfileMultiQuestRewardItem		_itemInfo;			// アイテム情報
	protected string							_prevLabel;			// ラベル
	protected int								_waitFrame;			// 待機フレーム
}

#region 個別クラス
/// <summary>
/// Shows the slot at once. It sets the reward name and the title label that matches the reward
/// kind, and uses the "rank3" frame for rare items and "rank1" otherwise.
/// </summary>
public class MultiBattleResultRewardItem : MultiBattleResultItem {
	public MultiBattleResultRewardItem(MovieClip mc) : base(mc) {}
	
	public override void setupItem(ProfileMultiQuestRewardItem item) {
		if(_baseMc != null) {
			_baseMc.visible = true;
			TextControl.setText(_baseMc.getChildByTree("textMc.textDt"), item.getName(false), false, true);
			switch(item.m_kind) {
			case ProfileMultiQuestRewardItem.KIND.NORMAL: ZnUtils.StopLabel(_baseMc.getChildByName("rewardTitleMc"), "normal"); break;
			case ProfileMultiQuestRewardItem.KIND.SPEED:  ZnUtils.StopLabel(_baseMc.getChildByName("rewardTitleMc"), "speed");  break;
			case ProfileMultiQuestRewardItem.KIND.NODEATH: ZnUtils.StopLabel(_baseMc.getChildByName("rewardTitleMc"), "noDeath"); break;
			}
			ZnUtils.StopLabel(_baseMc.getChildByName("rankframe"), (item.m_bRare) ? "rank3" : "rank1");
		}
		base.setupItem(item);
	}
}

/// <summary>
/// Like the reward slot, but it sets only the rank frame, with no title or name text.
/// </summary>
public class MultiBattleResultLuckBonusItem : MultiBattleResultItem {
	public MultiBattleResultLuckBonusItem(MovieClip mc) : base(mc) {}

	public override void setupItem(ProfileMultiQuestRewardItem item) {
		if(_baseMc != null) {
			_baseMc.visible = true;
			ZnUtils.StopLabel(_baseMc.getChildByName("rankframe"), (item.m_bRare) ? "rank3" : "rank1");
		}
		base.setupItem(item);
	}
}
#endregion
