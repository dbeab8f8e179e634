/*
 * Routes pointer events from InputManager to registered buttons and keeps one shared instance.
 * initialize creates the lists and registers move, click and down handlers at one input level.
 * Each handler ignores points outside the optional collision area. Buttons in _aGlobalButton are
 * always tested, and always before _aButton, which is tested only while the manager is enabled.
 * _aButton is kept in descending m_prio order. push and pop save and restore the current buttons
 * and callbacks on _aStack, so a window can take over input and later return it; setTag and
 * resumeTag unwind to a marked entry.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using pumpkin.geom;

/// <summary>
/// ボタン管理
/// </summary>
public class ButtonManager {
	//--------------------------------------------------
	// ■変数定数定義 [define variable]
	//--------------------------------------------------

	public const int BTID_GLOBAL = 0;		//!< グローバルボタン
	public const int BTID_WINDOW = 1;		//!< ウィンドウ

	/// <summary>
	/// Ordered by m_prio, highest first, and walked front to back, so the first button that accepts
	/// an event stops the search.
	/// </summary>
	ArrayList	_aButton;					// ボタン配列
	/// <summary>
	/// Included in every walk even while the manager is disabled, and placed ahead of all _aButton
	/// entries.
	/// </summary>
	ArrayList	_aGlobalButton;				// グローバルボタン配列
	/// <summary>
	/// Run on a click when the manager is disabled or when no button accepted the click.
	/// </summary>
	ArrayList	_aNoClickCallback;

	/// <summary>
	/// ButtonStack entries; the last element is the top.
	/// </summary>
	ArrayList	_aStack;					// スタック

	/// <summary>
	/// Set on every mouse-on check made while enabled; only resetMoveFlag clears it.
	/// </summary>
	bool		_bMove;
	/// <summary>
	/// initialize sets this to false, so clicks reach _aButton only after enable(true).
	/// </summary>
	bool		_bEnable;					//!< 有効フラグ
	/// <summary>
	/// When set, _isUse also requires the event's target to be the button's own display object.
	/// </summary>
	bool		_bFlashCheck;				//!< フラッシュのマウスオンチェックを厳しく行うフラグ

	/// <summary>
	/// Called after a button accepts a click, in addition to that button's own callback.
	/// </summary>
	InputManager.InputCallbackFunc _cbClickAllButton;

	/// <summary>
	/// The result of the on or off callback becomes the return value of _checkMouseOn.
	/// </summary>
	InputManager.InputCallbackFunc _cbOnAllButton;
	InputManager.InputCallbackFunc _cbOffAllButton;
	/// <summary>
	/// When true, push copies the saved callbacks back in after clearing them.
	/// </summary>
	bool _bGlobalCallback;			//!< 子Buttonのコールバックを上書きするか

	//----------------------------------------------------

	ButtonBase	_mouseOnButton;				// マウスオンのボタン

	/// <summary>
	/// The level given to initialize; used for InputManager.isEnable checks and TargetCursor
	/// updates.
	/// </summary>
	int			_inputLevel;

	public ButtonManager() {
	}
	private static ButtonManager _inscance = null;
	/// <summary>
	/// Creates the instance lazily on first call; the public constructor can still make separate
	/// instances.
	/// </summary>
	public static ButtonManager getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new ButtonManager();
		}
		return (ButtonManager)_inscance;
	}

	/// <summary>
	/// Hit-tests the current pointer position against enabled buttons through isButton.
	/// </summary>
	public bool m_bOnButton {
		get {
			AsPoint p = InputManager.getInstance().getPoint();
			return isButton(p.x, p.y);
		}
	}
	public int m_inputLevel {
		get {
			return _inputLevel;
		}
	}
	/// <summary>
	/// Only settable from outside; while null, events are accepted anywhere.
	/// </summary>
	public DisplayObject m_collisionArea {
		private get;
		set;
	}
	private bool _isEnableArea(Vector2 pos) {
		if (m_collisionArea == null)
			return true;
		// Takes the area's bounds in its parent's space, converts them to global coordinates and
		// tests the point.
		return ZnUtils.localToGlobalRect(m_collisionArea.getBounds(m_collisionArea.parent), m_collisionArea.parent).contains(pos.x, pos.y);
	}

	//----------------------------------------
	// ■メソッド [method]
	// マウスコールバック登録
	//----------------------------------------
	public void initialize(int typeLevel = 0) {
		/// 配列初期化
		_aStack				= new ArrayList();
		// Calling initialize again replaces every list, which drops registered buttons, the stack
		// and the no-click callbacks.
		_aButton			= new ArrayList();
		_aGlobalButton		= new ArrayList();
		_aNoClickCallback	= new ArrayList();

		_bEnable			= false;

		_cbClickAllButton	= null;

		_cbOnAllButton		= null;
		_cbOffAllButton		= null;
		_bGlobalCallback	= false;

		//自身にはリスナー登録せず、InputManagerに登録する

		//現在有効となっているボタンリストを最初にセットする
		_inputLevel = typeLevel;
		// The move handler tests the current position, while the click and down handlers test
		// m_lastPos; outside the area each returns false without reaching the manager's method.
		InputManager.getInstance().addMouseCallback(
			this,
			typeLevel,
			(CEvent cevent) => {
				return _isEnableArea(InputManager.getInstance().getPos()) ? _moveCursor(cevent) : false;
			},
			(CEvent cevent) => {
				return _isEnableArea(InputManager.getInstance().m_lastPos) ? _clickButton(cevent) : false;
			},
			null,
			(CEvent cevent) => {
				return _isEnableArea(InputManager.getInstance().m_lastPos) ? _downButton(cevent) : false;
			},
			//イベント発生箇所が重なるのを防ぐ
			1000
		);
	}

	/// <summary>
	/// Clears the on-button cursor state for this level and removes the input registration; the
	/// button lists are left as they are.
	/// </summary>
	public void finalize() {
		m_collisionArea = null;

		TargetCursor.getInstance().setOnButton(false, _inputLevel);
		InputManager.getInstance().delMouseCallback(this);
	}

//--------------------------------------------------
// ■機能:コールバック設定
// ●input
// clickFunc:クリックされた時に呼び出される関数
// onFunc:マウスオンの時に呼び出される関数
// offFunc:マウスオフの時に呼び出される関数
//--------------------------------------------------
	public void SetCallback(InputManager.InputCallbackFunc clickFunc=null,
							InputManager.InputCallbackFunc onFunc=null,
							InputManager.InputCallbackFunc offFunc=null,
							bool bGlobal=false) {
		// Every argument is replaced, so an omitted argument clears the earlier callback.
		_cbClickAllButton = clickFunc;
		_cbOnAllButton = onFunc;
		_cbOffAllButton = offFunc;
		_bGlobalCallback = bGlobal;
	}

//--------------------------------------------------
// ■機能:フラッシュモード設定
// ●input
// bEnable:フラッシュのマウスオンチェックを厳しく行うフラグ
//--------------------------------------------------
	public void setFlashMode(bool bEnable) {
		_bFlashCheck = bEnable;
	}

//--------------------------------------------------
// ■機能:ボタン作成
// ●input
// buttonMc:disposableが呼び出されたときにリソース開放されるMC
// func:クリックされた時に呼び出される関数
// onFunc:マウスオンの時に呼び出される関数
// offFunc:マウスオフの時に呼び出される関数
//--------------------------------------------------
	public ButtonBase createButton(DisplayObject buttonMc, ZnCallback.ButtonCallback func, ZnCallback.ButtonCallback onFunc=null, ZnCallback.ButtonCallback offFunc=null) {

		// Registers the new button with id 0 in front mode.
		ButtonBase button = new ButtonBase(buttonMc, func, onFunc, offFunc);
		addButton(button);

		return button;
	}

	/// ボタン追加
	///
	/// aButton 配列に追加する
	/// @param newBut
	/// @param sId
	/// @param bBack
	/// @return
	///
	public void addButton(ButtonBase newBut, int sId=0, bool bBack=false) {
		// 同じボタンの登録は一度だけ
		foreach (ButtonBase but in _aButton) {
			// A button already present is removed without release and then reinserted, so
			// re-adding it moves it to a new position and updates its id.
			if (but == newBut) {
				this.delButton(newBut, false);
				break;
			}
		}

		newBut.setId(sId);

		// 優先度を分けて登録
		if (bBack == false) {
			bool bIns = false;
			for (int i = 0; i < _aButton.Count; ++i) {
				ButtonBase but = _aButton[i] as ButtonBase;
				// Front mode inserts before the first button with equal or lower priority, so the
				// newest button leads its group: with 5,3,1 a new 3 goes at index 1.
				if (but.m_prio <= newBut.m_prio) {
					_aButton.Insert(i, newBut);
					bIns = true;
					break;
				}
			}
			if (bIns == false) {
				_aButton.Add(newBut);
			}
		} else {
			// Back mode scans from the end for the last equal or higher priority and inserts after it, so a
			// newcomer trails its group. With 5,3,3 a new 3 goes at index 3.
			bool bIns = false;
			for (int i = _aButton.Count-1; i >= 0; --i) {
				ButtonBase but = _aButton[i] as ButtonBase;
				if (but.m_prio >= newBut.m_prio) {
					_aButton.Insert(i+1, newBut);
					bIns = true;
					break;
				}
			}
			if (bIns == false) {
				// No button has equal or higher priority, so the new one goes to the front.
				_aButton.Insert(0, newBut);
			}
		}
	}

//--------------------------------------------------
// ■機能:ボタン削除
// ●input
// delBut:削除するボタン
// bAutoRelease:リソースを開放するか
//--------------------------------------------------
	public void delButton(ButtonBase delBut, bool bAutoRelease=true) {
		// Builds a new list rather than removing in place; every entry equal to delBut is dropped,
		// and it is released only when bAutoRelease is true.
		ArrayList tmpButton = new ArrayList();	// 書換用

		// ボタンのデリートを行う
		foreach (ButtonBase but in _aButton) {

			// 現在のリストを書き換え
			if (but != delBut) {
				tmpButton.Add(but);
				continue;
			} else if (bAutoRelease == true) {
				// 削除並びにメモリ開放
				but.release();
			}
		}

		// 入れ替え
		_aButton = tmpButton;
	}

	/// グローバルボタン追加
	///
	public void addGlobalButton(ButtonBase button) {

		// 配列に突っ込む
		_aGlobalButton.Add(button);
	}

	/// グローバルボタン削除
	///
	///	@param button
	///
	public void delGlobalButton(ButtonBase button, bool bAutoRelease=true) {

		// 配列から探し出す
		int index = AScomp.indexOf(_aGlobalButton, button);

		// Only the first matching entry is removed.
		if (index != -1) {
			ButtonBase but = _aGlobalButton[index] as ButtonBase;

			// インスタンス開放
			if (bAutoRelease == true) {
				but.release();
			}

			// ボタンを削除
			_aGlobalButton.Remove(but);
		}
	}

	/// ボタン削除
	///
	///	@param specifiedId : 削除するボタンのID
	///
	public void releaseButton(int sId) {
		// Drops and releases every button in _aButton with this id; _aGlobalButton is not
		// searched.
		ArrayList tmpButton = new ArrayList();

		foreach (ButtonBase but in _aButton) {

			// 一致するなら
			if (but.m_id == sId) {

				// 削除並びにメモリ開放
				but.release();
			} else {

				// 現在のリストを突っ込む
				tmpButton.Add(but);
			}
		}

		// 入れ替え
		_aButton = tmpButton;
	}

	/// どこのボタンでもクリックされなかった時に呼ばれるコールバック登録
	///
	///	@param callback: コールバック
	///
	public void addNoClickButton(ZnCallback.DefaultCallback callback) {
		// Duplicates are allowed, and each registration runs once per unaccepted click.
		_aNoClickCallback.Add(callback);
	}
	/// 登録したdelNoClickButtonのコールバック削除
	///
	///	@param callback: 削除するコールバック
	///
	public void delNoClickButton(ZnCallback.DefaultCallback delCallback) {
		// Removes every entry equal to delCallback by building a new list.
		ArrayList tmpNoClickCallback = new ArrayList();

		foreach (ZnCallback.DefaultCallback callback in _aNoClickCallback) {
			if (callback != delCallback) {
				tmpNoClickCallback.Add(callback);
			}
		}
		_aNoClickCallback = tmpNoClickCallback;
	}

	/// ボタンをプッシュする
	///
	///	全削除
	///
	public void push() {
		// グローバルボタンプッシュ
		ArrayList tempGlobalArray = new ArrayList();
		// Collects buttons flagged isGlobal inside _aButton before the full list is saved. For
		// example, [A(global), B] is saved whole and the current list becomes [A].
		foreach (ButtonBase it in _aButton) {
			if (it.isGlobal() == true) {
				tempGlobalArray.Add(it);
			}
		}
		// スタックにプッシュイン
		pushWithGlobal();
		// グローバルボタン復元
		_aButton = tempGlobalArray;

		// This is the entry that pushWithGlobal has just added.
		ButtonStack stack = _aStack[_aStack.Count - 1] as ButtonStack;
		// 一時コールバックを0にして下位へ向かわないようにする
		if (stack.m_bGlobalCallback == true) {
			_cbClickAllButton	= stack.m_clickFunc;

			_cbOnAllButton		= stack.m_onFunc;
			_cbOffAllButton		= stack.m_offFunc;
			_bGlobalCallback	= stack.m_bGlobalCallback;
		}
	}

	/// ボタンをプッシュする
	///
	///	全削除、グローバルも
	///
	public void pushAndNonClear() {
		// グローバルボタンもプッシュ
		ArrayList tempGlobalArray = new ArrayList();
		// The stack keeps the original list object and the current list becomes a copy, so buttons
		// inserted before pop do not reach the saved entry. The no-click list stays shared with
		// the saved entry, and the callbacks are carried over unchanged.
		foreach (ButtonBase it in _aButton) {
			tempGlobalArray.Add(it);
		}

		// スタックにプッシュイン
		_aStack.Add(
			new ButtonStack(_aButton, _aNoClickCallback, _cbClickAllButton, _cbOnAllButton, _cbOffAllButton, _bGlobalCallback)
		);

		// グローバルボタン復元
		_aButton = tempGlobalArray;
	}

	/// ボタンをプッシュする
	///
	///	全削除、グローバルも全削除
	///
	public void pushWithGlobal() {
		// スタックにプッシュイン
		_aStack.Add(
			new ButtonStack(_aButton, _aNoClickCallback, _cbClickAllButton, _cbOnAllButton, _cbOffAllButton, _bGlobalCallback)
		);

		// グローバルボタン配列初期化
		_aButton = new ArrayList();

		// The lists start empty and the callbacks null, so nothing registered below responds until
		// pop.
		_aNoClickCallback = new ArrayList();

		_cbClickAllButton	= null;
		_cbOnAllButton		= null;
		_cbOffAllButton		= null;
		_bGlobalCallback	= false;
	}

	/// 最後にプッシュされたボタンのデータを取り出す
	///
	public void pop() {
		// 出す
		ButtonStack stack = (ButtonStack)AScomp.pop(_aStack);
		// 取り出してリストに入れる
		_aButton = stack.m_aButton;
		// _aGlobalButton is not part of the saved state, so push and pop leave it unchanged.
		_aNoClickCallback = stack.m_aNoClickCallback;

		_cbClickAllButton	= stack.m_clickFunc;
		_cbOnAllButton		= stack.m_onFunc;
		_cbOffAllButton		= stack.m_offFunc;

		// マウスが離れたことを通知
		foreach (ButtonBase but in _aButton) {
			// Restored buttons may still hold hover state from before the push; this clears it.
			but.offButton(null);
		}
	}

	/// ボタンをプッシュしてタグをつける（resumeTagで戻ってくる）
	///
	public void setTag() {
		// The tag marks the entry that this push creates.
		push();

		(_aStack[_aStack.Count - 1] as ButtonStack).SetTag();
	}

	/// タグをつけた位置までスタックを戻し、そのボタンを取り出す
	///
	public void resumeTag() {
		// Searches down from the top for the nearest tag. With [s0, s1(tag), s2, s3], s3 and s2
		// are discarded, then pop restores s1. If no entry has a tag, nothing changes.
		var index = _aStack.Count - 1;
		for (int i = index; i >= 0; --i) {
			if ((_aStack[i] as ButtonStack).IsTag() == true) {
				for (; index > i; --index) {
					AScomp.pop(_aStack);
				}
				pop();

				return;
			}
		}
	}

//--------------------------------------------------
// ■機能:ボタンマネージャーの有効フラグ設定
// ●input
// bEnable:有効フラグ
//--------------------------------------------------
	public void enable(bool bEnable) {
		// Disabling clears the cursor's on-button state; enabling does not recheck hover until the
		// next move or updateOnMouse.
		if (_bEnable != bEnable) {
			_bEnable = bEnable;
			if (!_bEnable) {
				TargetCursor.getInstance().setOnButton(false, _inputLevel);
			}
		}
	}

//--------------------------------------------------
// ■機能:全ボタンに対して処理を行う
// ●input
// action : 行う処理（例 foreach(but=>but.enable(true))）
//--------------------------------------------------
	public void forEach(System.Action<ButtonBase> action) {
		// Visits only _aButton, not _aGlobalButton. The action must not call addButton, because
		// addButton inserts into the list being enumerated.
		foreach (ButtonBase but in _aButton) {
			action.Invoke(but);
		}
	}

//--------------------------------------------------
// ■機能::現在のボタンマネージャーの有効フラグを返す
//--------------------------------------------------
	public bool isEnable() {
		return _bEnable;
	}

//--------------------------------------------------
// ■機能:プッシュされているスタックの数を返す
//--------------------------------------------------
	public int pushNum() {
		return _aStack.Count;
	}

	/// ボタン情報リセット
	///
	public void reset() {
		// Resets global buttons always, and _aButton entries only while the manager is enabled.
		foreach(ButtonBase but in this._getButtonList()) {
			but.reset();
		}
		InputManager.getInstance().reset();
		_setMouseOnButton(null);
	}

	public bool isMove() {
		return _bMove;
	}
	public void resetMoveFlag() {
		_bMove = false;
	}

	/// ボタンの判定をリセットし、再びチェックを行う
	///
	public void updateOnMouse() {
		// Clears all hover state first, so the check that follows starts from nothing.
		this.reset();

		if (InputManager.getInstance().isEnable(_inputLevel) == true) {
			_checkMouseOn();
		}
	}

	/// 指定座標が有効ボタン上に存在すればtrue、なければfalseを返却する
	///
	///	@param pt
	///	@return
	///
	public bool isButton(float pt_x, float pt_y) {
		// Uses the hit test without the flash-target rule, and skips buttons whose isEnable is
		// false.
		AsPoint pt = new AsPoint(pt_x, pt_y);
		foreach(ButtonBase but in this._getButtonList()) {
			if (this._isHitTest(but, pt) == true && but.isEnable() == true) {
				return (true);
			}
		}

		return (false);
	}

	/// マウスカーソルが重なっているボタンを返却する
	///
	///	@return
	///
	public ButtonBase getMouseTarget() {
		// Returns the first hit in walk order, so a global button wins over a higher-priority
		// _aButton entry.
		AsPoint pt = InputManager.getInstance().getPoint();

		foreach(ButtonBase but in _getButtonList()) {
			if (this._isUse(but, pt, null) == true) {
				return (but);
			}
		}
			
		return (null);
	}

	// 当たり判定
	bool _isHitTest(ButtonBase but, AsPoint pt) {
		// While the input level is disabled, only buttons flagged isGlobal can register a hit.
		if (but.isControl() == false) return false;

		// 座標が中に入っているか調べる
		if (AScomp.hitTestPoint(but.getMc(), pt.x, pt.y) == true) {
			if (InputManager.getInstance().isEnable(_inputLevel) == true) {
				return true;

			// マネージャが無効でもグローバルは有効
			} else if (but.isGlobal() == true) {
				return (true);
			}
		}
	
		return false;
	}

	bool _isUse(ButtonBase but, AsPoint pt, object tmp = null) {
		MouseEvent mouseEvent = tmp as MouseEvent;
		// フラッシュのルールを守る
		if (_bFlashCheck && mouseEvent != null && but.getMc() != mouseEvent.target) {
			return false;
		}

		return this._isHitTest(but, pt);
	}


	/// when trigger CLICK event
	///
	///	@param event
	protected virtual bool _clickButton(CEvent cevent) {
		// Hover is refreshed first. A hit button whose clickButton returns false, such as
		// ButtonOver, lets lower buttons try. If none accepts, the no-click callbacks run.
		this._moveCursor(cevent);

		if (_bEnable == true) {
			MouseEvent mouseEvent = cevent as MouseEvent;
			// Uses the event's stage coordinates, whereas _checkMouseOn uses
			// InputManager.getPoint.
			AsPoint pt = new AsPoint(mouseEvent.stageX, mouseEvent.stageY);

			// プライオリティが高いものから順番にチェックしていく
			foreach(ButtonBase but in _getButtonList()) {
				if (this._isUse(but, pt, cevent) == true) {
					if (but.clickButton(pt) == true) {
						if (_cbClickAllButton != null) {
							_cbClickAllButton(cevent);
						}
						return true;
					}
				}
			}
		}

		foreach (ZnCallback.DefaultCallback callback in _aNoClickCallback) {
			callback();
		}

		return false;
	}

	/// <summary>
	/// Has the same search as _clickButton but runs neither the all-button callback nor the
	/// no-click callbacks.
	/// </summary>
	protected virtual bool _downButton(CEvent cevent) {
		this._moveCursor(cevent);

		if (_bEnable == true) {
			MouseEvent mouseEvent = cevent as MouseEvent;
			AsPoint pt = new AsPoint(mouseEvent.stageX, mouseEvent.stageY);

			// プライオリティが高いものから順番にチェックしていく
			foreach(ButtonBase but in _getButtonList()) {
				if (this._isUse(but, pt, cevent) == true) {
					if (but.downButton(pt) == true) {
						return true;
					}
				}
			}
		}
		return false;
	}

	////---------------------------------
	// ■メソッド [method]
	// ボタン状態取得
	////---------------------------------
	protected virtual bool _moveCursor(CEvent cevent) {
		return _checkMouseOn(cevent);
	}

	/// 現在のマウス位置の当たり判定を調べる
	///
	///	@return
	///
	bool _checkMouseOn(CEvent cevent=null) {
		// 無効の場合mouseOnを無くす
		if (_bEnable == false) return false;

		// 動いたよのフラグをTrueに
		_bMove = true;

		// Uses the position stored in InputManager, not the event's coordinates.
		AsPoint pt = InputManager.getInstance().getPoint();
		ButtonBase onButton = null;
		// Only the first button that is hit and whose onButton accepts becomes the hover target;
		// every other button gets offButton. With G missing and A and B both hit, A is on and G
		// and B are off.
		foreach(ButtonBase but in _getButtonList()) {
			// マウスオンボタンがNULL　かつ　位置がボタンエリア内な場合
			if ((onButton == null) && (this._isUse(but, pt, cevent) == true)) {

				// onButtonがセットされていなければ
				if (but.onButton(pt) == true) {
					onButton = but;
				}
			} else {
				// マウスオフ状態に
				but.offButton(pt);
			}
		}

		// Also updates TargetCursor for this input level.
		this._setMouseOnButton(onButton);

		// The method returns the callback's result, or false when no matching callback is set.
		if (onButton != null) {
			if (_cbOnAllButton != null) {
				return _cbOnAllButton(cevent);
			}
		} else {
			// 標準カーソルにして
			InputManager.getInstance().mouseCursor(AsMouseCursor.ARROW, false);

			if (_cbOffAllButton != null) {
				return _cbOffAllButton(cevent);
			}
		}
		
		return false;
	}

	
	/// 現在のボタン配列を返却する
	///
	/// グローバルボタンが先に入っていることに注意!
	private ArrayList _getButtonList() {
		// The clone gives each walk its own list, so changes made to the lists from button
		// callbacks do not disturb the loop.
		ArrayList array = _aGlobalButton.Clone() as ArrayList;

		// ボタンが有効の場合
		if (_bEnable == true) {
			array.AddRange(_aButton);
		}
		return array;
	}

	private void _setMouseOnButton(ButtonBase btn) {
		_mouseOnButton = btn;
		TargetCursor.getInstance().setOnButton(_mouseOnButton != null, _inputLevel);
	}

	/// 指定のボタンが有効かどうか返却
	///
	///	@param btn
	///	@return
	///
	public bool isEnableButton(ButtonBase btn) {
		// Only membership in _aButton counts, so a button in _aGlobalButton reports false.
		bool result = false;

		// 入力が有効状態で
		if (InputManager.getInstance().isEnable(_inputLevel) == true) {
			result = _aButton.IndexOf(btn) != -1;
		}

		return (result);
	}
}
