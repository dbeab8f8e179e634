using pumpkin.display;
using pumpkin.text;
using UnityEngine;

/// <summary>
/// ウィンドウの外 (下) に付くボタン項目
/// Written from its callers (ErrorDialog, the present history): a caption with a button over
/// it; WindowMenu places it under the window and registers the button while it is open.
/// </summary>
public class WindowOuterButton : WindowItem {
	private const float _WIDTH = 240f;
	private const float _HEIGHT = 56f;

	private ZnCallback.DefaultCallback _cbClick;
	private MovieClip _buttonMc;

	public WindowOuterButton(string text, ZnCallback.DefaultCallback cbClick, int type = 0) {
		_cbClick = cbClick;
		Sprite sprBase = new Sprite();
		sprBase.graphics.drawSolidRectangle(ASutil.As2UnColor(0xFFFFFF), 0, 0, _WIDTH, _HEIGHT);
		_buttonMc = new MovieClip();
		_buttonMc.addChild(sprBase);
		TextField tf = new TextField();
		tf.width = _WIDTH;
		tf.height = _HEIGHT;
		tf.text = text;
		_buttonMc.addChild(tf);
		addChild(_buttonMc);
		_size = new AsPoint(_WIDTH, _HEIGHT);
	}

	/// <summary>WindowMenu が開く度に作るボタン</summary>
	public ButtonBase createButton() {
		return new ButtonBase(_buttonMc, _onClick);
	}

	private void _onClick(ButtonBase button, AsPoint pt) {
		if (_cbClick != null) _cbClick();
	}

	public override void release() {
		_cbClick = null;
		base.release();
	}
}
