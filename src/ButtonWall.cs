/*
 * Builds an invisible full-area click catcher: a white 1024 by 576 rectangle at zero alpha, with
 * an arrow cursor and empty on, off, once and sound-named reactions.
 */
using pumpkin.display;
using UnityEngine;

/// <summary>
/// 受けMC
/// </summary>
public class ButtonWall : ButtonBase {
	public ButtonWall(ZnCallback.ButtonCallback clickFunc, int prio = 0) {
		pumpkin.display.Sprite sprBase = new pumpkin.display.Sprite();
		sprBase.graphics.clear();
		Color col = ASutil.As2UnColor(0xFFFFFF);
		sprBase.graphics.drawSolidRectangle(col, 0, 0, 1024, 576);

		MovieClip mc = new MovieClip();
		mc.addChild(sprBase);
		mc.alpha = 0;

		construct(mc, clickFunc);

		_onMouseType = AsMouseCursor.ARROW;

		// prio としては0、1000になるのを防ぐ
		_prio = prio;
	}
	/// <summary>
	/// Empty overrides stop the base class's hover reactions.
	/// </summary>
	protected override void _onMouse (AsPoint pt) {
	}
	
	protected override void _onSe () {
	}
	
	protected override void _offOnce () {
	}
	
	protected override void _offMouse (AsPoint pt) {
	}
}
