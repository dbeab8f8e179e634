/*
 * Stacks window items vertically and runs a small open, stay and close phase machine. update lays
 * out the items added through addWindowItem, skipping WindowOuterButton items in the stack and
 * centring them below the window instead. open places the window, counts the given frames down to
 * STAY and registers buttons in m_buttonManager; close removes them, and the next control call
 * hides the window and makes isEnd true. Decisions reach the caller through the DecideCallback,
 * from item buttons via decide or as RESULT_CANCEL from a click outside.
 */
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// 項目を縦に並べるメニューウィンドウ
/// Written from its callers (ErrorDialog, the event scripts' select and quest windows, the
/// scout status): items stack top to bottom inside the style's margins; open shows the window
/// for a number of frames and registers its buttons, close hides it and isEnd turns true.
/// A click outside the buttons decides with RESULT_CANCEL while cancel is enabled; items with
/// buttons of their own put them in m_buttonManager and call decide.
/// </summary>
public class WindowMenu : Sprite {
	public const int RESULT_DECIDE = 1;
	public const int RESULT_CANCEL = 0;

	private const int _PHASE_NONE = 0;
	private const int _PHASE_OPEN = 1;
	private const int _PHASE_STAY = 2;
	private const int _PHASE_CLOSE = 3;
	private const int _PHASE_END = 4;

	private WindowBase.DecideCallback _cbDecide;
	private WindowStyle _style;
	private List<WindowItem> _aItem = new List<WindowItem>();
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private ButtonWall _outerButton;
	private int _phase = _PHASE_NONE;
	private int _frame;
	/// <summary>
	/// _bButtonPush makes _addButtons push the manager's button layer once; _bPushed records it so
	/// _removeButtons pops exactly that layer.
	/// </summary>
	private bool _bButtonPush = true;
	private bool _bPushed;
	private bool _bEnableCancel = true;
	private float _width;
	private float _height;

	/// <summary>
	/// When false, no outer wall button is added, so clicks outside are ignored.
	/// </summary>
	public bool m_bOuterClickCancel = true;

	public WindowMenu(WindowBase.DecideCallback cbDecide, int type, WindowStyle style) {
		_cbDecide = cbDecide;
		_style = style != null ? style : WindowStyle.getDefaultWindowStyle();
	}

	public float m_width { get { return _width; } }
	public float m_height { get { return _height; } }
	/// <summary>このウィンドウのボタンを受けるボタンマネージャ (項目のボタンもここへ)</summary>
	public ButtonManager m_buttonManager { get { return _style.m_buttonManager != null ? _style.m_buttonManager : ButtonManager.getInstance(); } }

	public void release() {
		_removeButtons();
		foreach (WindowItem item in _aItem) item.release();
		_aItem.Clear();
		if (parent != null) parent.removeChild(this);
		_cbDecide = null;
	}

	//--------------------------------------------------
	// 項目
	//--------------------------------------------------
	public void addWindowItem(WindowItem item, bool bUpdate = true) {
		_aItem.Add(item);
		addChild(item);
		if (bUpdate) update();
	}

	public void delWindowItem(WindowItem item) {
		// Items this menu does not hold are ignored and not released.
		if (!_aItem.Remove(item)) return;
		if (item.parent == this) removeChild(item);
		item.release();
		update();
	}

	public void clearWindowItem() {
		_removeButtons();
		foreach (WindowItem item in _aItem) {
			if (item.parent == this) removeChild(item);
			item.release();
		}
		_aItem.Clear();
		update();
	}

	/// <summary>項目を並べ直す</summary>
	public void update() {
		// With topMargin 10, itemSpace 4 and items 20 and 30 high, items sit at y 10 and 34 and y
		// ends at 68, so the height is 68 plus bottomMargin, the trailing itemSpace included.
		float y = _style.m_topMargin;
		float w = 0;
		foreach (WindowItem item in _aItem) {
			if (item is WindowOuterButton) continue;
			item.x = _style.m_leftMargin;
			item.y = y;
			y += _itemHeight(item) + _style.m_itemSpace;
			if (_itemWidth(item) > w) w = _itemWidth(item);
		}
		_width = w + _style.m_leftMargin + _style.m_rightMargin;
		_height = y + _style.m_bottomMargin;
		// Stacked items keep their positions; text centring and outer buttons then use the fixed
		// size.
		if (_style.m_fixedSize != null) {
			_width = _style.m_fixedSize.x;
			_height = _style.m_fixedSize.y;
		}
		foreach (WindowItem item in _aItem) {
			WindowText text = item as WindowText;
			// Texts with adjust 0 are centred across the whole width, replacing the left margin
			// set above.
			if (text != null && text.m_adjust == 0) text.x = (_width - _itemWidth(text)) * 0.5f;
		}
		// 外側のボタンはウィンドウの下に中央揃え
		float outerY = _height;
		foreach (WindowItem item in _aItem) {
			if (!(item is WindowOuterButton)) continue;
			item.x = (_width - _itemWidth(item)) * 0.5f;
			item.y = outerY;
			outerY += _itemHeight(item) + _style.m_itemSpace;
		}
	}

	// 項目の大きさ (絵の大きさか、項目が自分で決めた大きさの大きい方)
	private static float _itemWidth(WindowItem item) { return Mathf.Max(item.width, item.m_size.x); }
	/// <summary>
	/// Taking the larger of the drawn size and m_size lets items without art, such as spacers,
	/// still take room.
	/// </summary>
	private static float _itemHeight(WindowItem item) { return Mathf.Max(item.height, item.m_size.y); }

	//--------------------------------------------------
	// 開閉
	//--------------------------------------------------
	public void open(float x, float y, int frame) {
		this.x = x;
		this.y = y;
		update();
		visible = true;
		_frame = frame;
		_phase = _PHASE_OPEN;
		// Buttons are registered at once, so item buttons respond during OPEN too; the outer
		// cancel waits for STAY.
		_addButtons();
	}

	/// <summary>開いたまま位置と大きさを変える</summary>
	public void opened(float x, float y, int frame) {
		this.x = x;
		this.y = y;
		update();
	}

	public void restart(bool bButton, bool bAnime) {
		update();
		if (bButton) {
			// Buttons are rebuilt after the re-layout so newly added outer-button items get
			// registered.
			_removeButtons();
			_addButtons();
		}
	}

	public void close() {
		// A second close while closing or ended does nothing.
		if (_phase == _PHASE_CLOSE || _phase == _PHASE_END) return;
		_removeButtons();
		// _frame 1 means the next control call hides the window and sets END.
		_frame = 1;
		_phase = _PHASE_CLOSE;
	}

	public bool isOpen() { return _phase == _PHASE_OPEN || _phase == _PHASE_STAY; }
	public bool isEnd() { return _phase == _PHASE_END; }
	public void setButtonPush(bool bPush) { _bButtonPush = bPush; }
	public void setEnableCancel(bool bEnable) { _bEnableCancel = bEnable; }

	/// <summary>ボタンの有効・無効</summary>
	public void enable(bool bEnable) {
		foreach (ButtonBase button in _aButton) button.enable(bEnable);
		if (_outerButton != null) _outerButton.enable(bEnable);
	}

	public void control() {
		switch (_phase) {
		case _PHASE_OPEN:
			// With an open frame of 3 the window reaches STAY on the third control call; 0 or less
			// reaches it on the first.
			if (--_frame <= 0) _phase = _PHASE_STAY;
			break;
		case _PHASE_CLOSE:
			if (--_frame <= 0) {
				visible = false;
				_phase = _PHASE_END;
			}
			break;
		}
		// A copy is iterated so an item's control may add or remove items without breaking the
		// loop.
		foreach (WindowItem item in _aItem.ToArray()) item.control();
	}

	/// <summary>決定 (項目のボタンから呼ばれる)</summary>
	public void decide(int resultFlag, int resultId) {
		if (_cbDecide != null) _cbDecide(resultFlag, resultId);
	}

	//--------------------------------------------------
	// ボタン
	//--------------------------------------------------
	private void _addButtons() {
		ButtonManager manager = m_buttonManager;
		if (_bButtonPush && !_bPushed) {
			manager.push();
			_bPushed = true;
		}
		foreach (WindowItem item in _aItem) {
			WindowOuterButton outer = item as WindowOuterButton;
			if (outer == null) continue;
			ButtonBase button = outer.createButton();
			_aButton.Add(button);
			manager.addButton(button);
		}
		if (m_bOuterClickCancel) {
			_outerButton = new ButtonWall(_cbOuterClick, 0);
			_outerButton.m_bSe = false;
			manager.addButton(_outerButton, 0, true);
		}
	}

	private void _removeButtons() {
		ButtonManager manager = m_buttonManager;
		foreach (ButtonBase button in _aButton) manager.delButton(button, true);
		_aButton.Clear();
		if (_outerButton != null) {
			manager.delButton(_outerButton, true);
			_outerButton = null;
		}
		if (_bPushed) {
			manager.pop();
			_bPushed = false;
		}
	}

	private void _cbOuterClick(ButtonBase button, AsPoint pt) {
		// Outside clicks during OPEN are ignored, so a fast tap while the window opens does not
		// reach the caller.
		if (_bEnableCancel && _phase == _PHASE_STAY) decide(RESULT_CANCEL, -1);
	}
}
