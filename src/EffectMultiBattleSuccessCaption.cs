using System.Collections.Generic;

public class EffectMultiBattleSuccessCaption : EffectCaption
{
	private List<pumpkin.display.MovieClip> _conditionClearMcList = new List<pumpkin.display.MovieClip>();

	public static string m_swfFileName { get { return "MultiBattle/UI_MultiParade.swf"; } }

	// コンストラクタ
	public EffectMultiBattleSuccessCaption(
		pumpkin.display.MovieClip mc, pumpkin.display.DisplayObjectContainer parent, AsPoint pos,
		int loopCount, bool bPerfect, bool bSpeedClear
	) : base(mc, parent, pos, loopCount) {
		// パーフェクトクリアの表示
		if (bPerfect) {
			var conditionClearMc = ResourceManager.getInstance().createResource("ConditionClearMc", m_swfFileName);
			TextControl.setIdText(conditionClearMc.getChildByTree("textMc.textDt"), 2543, false, true);
			_conditionClearMcList.Add(conditionClearMc);
		}
		// スピードクリアボーナスの表示
		if (bSpeedClear) {
			var conditionClearMc = ResourceManager.getInstance().createResource("ConditionClearMc", m_swfFileName);
			TextControl.setIdText(conditionClearMc.getChildByTree("textMc.textDt"), 2544, false, true);
			_conditionClearMcList.Add(conditionClearMc);
		}

		// Badges fill these slots in the order they were added, so with only speed clear its badge
		// goes into the first slot.
		var containerPath = new string[] { "conditionClearNull", "conditionClearNull2" };
		for (int i = 0; i < _conditionClearMcList.Count; i++) {
			(mc.getChildByTree(containerPath[i]) as pumpkin.display.DisplayObjectContainer).addChild(_conditionClearMcList[i]);
			ZnUtils.playLabel(_conditionClearMcList[i], "in");
		}
	}

	public override void release() {
		_conditionClearMcList.ForEach(a => {
			ZnUtils.removeParent(a);
		});
		_conditionClearMcList.Clear();

		base.release();
	}

	public override void play() {
		base.play();

		_conditionClearMcList.ForEach(a => {
			ZnUtils.playLabel(a, "in");
		});
	}

	public override void playOut() {
		base.playOut();

		_conditionClearMcList.ForEach(a => {
			ZnUtils.playLabel(a, "stay");
		});
	}

	public bool isEnd() {
		// Returns false while no clip exists.
		return _mcEffect != null && _mcEffect.currentLabel == "end";
	}
}
