using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// キャラクター付きメッセージウィンドウ
/// Written from its callers (status, synthesis, event scripts, shop, banned user dialog...):
/// pages of text in a MessageWindow2 at a position; when the last page ends, button type 0
/// calls the callback at once, type 1 first asks yes or no and type 2 shows a close button
/// (selectedBtnId is 0 for yes or close, 1 for no). close plays the window out and calls its
/// callback once it has closed. The choice buttons are drawn plain (no art for them here)
/// above the window's right end and go to the given button manager (else the global one).
/// The character's art comes from its "Event/Chr/" swf.
/// </summary>
public class CharaWnd {
	public const float LARGE_R_CENTER_W = 930f;		// 右下の大きいウィンドウの中心X

	private const int _BTN_TYPE_NONE = 0;
	private const int _BTN_TYPE_YESNO = 1;
	private const int _BTN_TYPE_CLOSE = 2;
	private const float _SELECT_W = 200f;
	private const float _SELECT_H = 56f;

	private Sprite _sprite = new Sprite();
	private MessageWindow2 _msgWnd;
	private ButtonManager _buttonManager;
	private Sprite _selectSpr;
	private List<ButtonBase> _aSelectBtn = new List<ButtonBase>();
	private AsPoint _pos = new AsPoint(0, 0);
	private ZnCallback.CharWndCallback _cbFunc;
	private ZnCallback.CharWndCallback _cbClose;
	private int _btnType;
	private int _chrId;
	private int _windowType;
	private bool _bClosed;

	public CharaWnd(int windowType, int chrId, ButtonManager buttonManager = null) {
		_windowType = windowType;
		_chrId = chrId;
		_buttonManager = buttonManager != null ? buttonManager : ButtonManager.getInstance();
		_msgWnd = new MessageWindow2(_sprite);
	}

	public int selectedBtnId { get; private set; }

	public static string getCharSwf(int chrId) {
		return (string)(CharaWndId.A_CHAR_DATA[chrId] as Hashtable)["swf"];
	}

	public static string getResourcePath(int chrId) {
		return "Event/Chr/" + getCharSwf(chrId);
	}

	public void release() {
		_releaseSelect();
		if (_msgWnd != null) {
			_msgWnd.release();
			_msgWnd = null;
		}
		if (_sprite.parent != null) _sprite.parent.removeChild(_sprite);
		_cbFunc = _cbClose = null;
	}

	public void setParentAndPos(DisplayObjectContainer parent, AsPoint pos) {
		if (_sprite.parent != parent) parent.addChild(_sprite);
		setPos(pos);
	}

	public void setPos(AsPoint pos) {
		_pos = pos.clone();
	}

	public void changeCharacter(int chrId) { _chrId = chrId; }
	public void changeWindow(int windowType) { _windowType = windowType; }

	public void setMessage(ArrayList aMsg, int btnType, ZnCallback.CharWndCallback cbFunc, bool bWaitKey = true) {
		_releaseSelect();
		_cbFunc = cbFunc;
		_btnType = btnType;
		selectedBtnId = -1;
		_bClosed = false;
		_msgWnd.startMessage(_pos, false, string.Empty, aMsg, -1, bWaitKey, _cbMessageEnd);
	}

	public void close(ZnCallback.CharWndCallback cbClose) {
		_releaseSelect();
		_cbClose = cbClose;
		_msgWnd.close(_cbClosed);
	}

	public bool isOpen() { return _msgWnd.isOpen(); }
	public bool isClosed() { return _bClosed; }

	public void control() {
		if (_msgWnd != null) _msgWnd.control();
	}

	private void _cbMessageEnd() {
		if (_btnType == _BTN_TYPE_NONE) {
			selectedBtnId = 0;
			_callFunc();
			return;
		}
		_selectSpr = new Sprite();
		_selectSpr.x = _pos.x - _SELECT_W;
		_selectSpr.y = _pos.y - _SELECT_H * 4;
		_sprite.addChild(_selectSpr);
		if (_btnType == _BTN_TYPE_YESNO) {
			_addSelectButton(1, 0);
			_addSelectButton(2, 1);
		} else {
			_addSelectButton(10, 0);
		}
	}

	/// <summary>選択ボタン (文言のメッセージIDと選ばれた時の番号)</summary>
	private void _addSelectButton(int messageId, int btnId) {
		Sprite spr = new Sprite();
		spr.graphics.drawSolidRectangle(ASutil.As2UnColor(0xFFFFFF), 0, 0, _SELECT_W, _SELECT_H);
		MovieClip mc = new MovieClip();
		mc.addChild(spr);
		TextField tf = new TextField();
		tf.width = _SELECT_W;
		tf.height = _SELECT_H;
		tf.text = MessageManager.getInstance().getMessage(messageId);
		mc.addChild(tf);
		mc.y = _aSelectBtn.Count * (_SELECT_H + 8f);
		_selectSpr.addChild(mc);
		ButtonBase button = new ButtonBase(mc, _cbSelected);
		button.setId(btnId);
		_aSelectBtn.Add(button);
		_buttonManager.addButton(button);
	}

	private void _cbSelected(ButtonBase button, AsPoint pt) {
		selectedBtnId = button.m_id;
		_releaseSelect();
		_callFunc();
	}

	private void _callFunc() {
		if (_cbFunc != null) _cbFunc(this);
	}

	private void _cbClosed(MessageWindow2 wnd) {
		_bClosed = true;
		ZnCallback.CharWndCallback cb = _cbClose;
		_cbClose = null;
		if (cb != null) cb(this);
	}

	private void _releaseSelect() {
		foreach (ButtonBase button in _aSelectBtn) _buttonManager.delButton(button, true);
		_aSelectBtn.Clear();
		ZnUtils.removeParent(_selectSpr);
		_selectSpr = null;
	}
}
