/*
 * Overhead chant message for multi battle with an optional countdown. The counter starts hidden.
 * updateChantTimeCount redraws only when the timer is enabled and the seconds changed. It shows
 * the ceiling of the time, green above 1 second and red otherwise. For example, 2.3 shows a green
 * 3, while 1.0 and 0.4 both show a red 1.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
class EffectMultiChantMessage : EffectMonsMessage
{
	/// <summary>
	/// Starts at -1 so any non-negative first time triggers a redraw.
	/// </summary>
	protected float _lastSec = -1;
	protected const int _LIMIT_MIN_Y = 97 + 18;
	protected bool _bTimerDisp;

	public const string SWF_FILE_NAME = "MultiBattle/UI_MultiParade.swf";

	public EffectMultiChantMessage(MultiBattleMonster targetMons, pumpkin.display.DisplayObjectContainer parent,
		string msg, float ofsY, int autoCloseFrame, bool bTimerDisp
	) : base(targetMons, parent, msg, ofsY, autoCloseFrame) {
		_bTimerDisp = bTimerDisp;
		_mcEffect.getChildByTree( "iconMc.skillWindow.waitCountMc.countMc" ).visible = false;
	}

	public void updateChantTimeCount(float sec)
	{
		if (_bTimerDisp && sec != _lastSec) {
			ZnUtils.StopLabel(_mcEffect.getChildByTree("iconMc.skillWindow.waitCountMc"), sec > 1.0f ? "green" : "red");
			new MCNumeric(
				_mcEffect.getChildByTree("iconMc.skillWindow.waitCountMc.countMc"),
				(int)Mathf.Ceil(sec), false);
			_mcEffect.getChildByTree("iconMc.skillWindow.waitCountMc.countMc").visible = _bTimerDisp;
			_lastSec = sec;
		}
	}

	// マルチバトル仕様表示物
	protected override pumpkin.display.MovieClip _createResource() {
		return ResourceManager.getInstance().createResource("StatusIconMc", SWF_FILE_NAME);
	}

	// 画面更新とグローバル座標をリンクさせない
	public override void setGlobalPos(AsPoint globalPos, bool bOutScreen=true)
	{
		// The caller's bOutScreen value is ignored; false is always passed on.
		base.setGlobalPos(globalPos, false);
	}

	protected override float _getEffectLimitTop()
	{
		return _LIMIT_MIN_Y;    // アイコンの表示範囲を完全に収める
	}
}
