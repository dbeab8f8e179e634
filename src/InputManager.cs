/*
 * Turns the pointer position and mouse button 0 into press, move, release, flick and click events,
 * and hands each one to handlers registered one per owner object. proc compares the position with
 * the previous frame and the button state with m_bMouseDown to decide which events fire. _dispatch
 * then keeps only the enabled handlers whose level reaches the current input level, skips levels
 * switched off and, when set, every owner but m_onlyUseMode. It calls them in order until one
 * returns true. Back-key callbacks follow the same level rule, but only one of them runs per
 * press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// マウス (タッチ) の入力をまとめて配る。MainDriver が毎フレーム updateMouse で位置を、
/// ProcessMain が proc で押す・離す・動かすを配る。
/// 受け手は入力レベルを持ち、startTypeLevel で積まれたいちばん上のレベル以上の受け手だけが受け取る。
/// 優先度の高い受け手から順に呼び、true を返した受け手で止まる。
/// </summary>
public class InputManager
{
	/// <summary>
	/// Returning true stops the event from reaching any further handler.
	/// </summary>
	public delegate bool InputCallbackFunc(CEvent cevent);
	public delegate void BackKeyCallbackFunc();

	/// <summary>
	/// These enums only give names to input levels and priorities; the overloads of
	/// addMouseCallback cast them to int, so WINDOWINSTAYOUT registers at level 4.
	/// </summary>
	public enum EventType { TOUCH = 0 }
	public enum HandlerType { WINDOWINSTAYOUT = 4 }
	public enum HandlerPriority { NORMAL_PRIORITY = 0 }
	public class InputControl
	{
		public enum TYPE { BATTLE = 0, WINDOW = 4 }
	}

	//! 戦闘の入力レベル
	public const int TYPE_BATTLE = (int)InputControl.TYPE.BATTLE;
	//! フリックとみなす横の移動量
	private const float _FLICK_LENGTH = 50f;

	/// <summary>
	/// Each owner has at most one Handler. order is a running counter that is refreshed at every
	/// registration and breaks ties in priority.
	/// </summary>
	private class Handler
	{
		public object owner;
		public int typeLevel;
		public int priority;
		public int order;
		public bool bEnable = true;
		/// <summary>
		/// A callback left null removes the handler from dispatch for that event kind only.
		/// </summary>
		public InputCallbackFunc move, click, up, down, flickR, flickL;
	}

	private class BackKey
	{
		public object owner;
		public int typeLevel;
		public BackKeyCallbackFunc cb;
	}

	/// <summary>
	/// Until initialize runs, _root is null and dispatched events carry no target.
	/// </summary>
	private static InputManager _instance;

	public static InputManager getInstance()
	{
		if (_instance == null) {
			_instance = new InputManager();
		}
		return _instance;
	}

	private List<Handler> _handlers = new List<Handler>();
	private List<BackKey> _backKeys = new List<BackKey>();
	/// <summary>
	/// The same level may be pushed more than once; endTypeLevel removes one copy only, so every
	/// start needs its own end.
	/// </summary>
	private List<int> _typeLevels = new List<int>();
	private HashSet<int> _disableLevels = new HashSet<int>();
	private int _order;
	private bool _bEnable = true;
	/// <summary>
	/// _prevPos holds the position at the end of the last proc and is used to detect movement.
	/// _downPos holds the position at the last press and is used to measure flicks.
	/// </summary>
	private AsPoint _pos = new AsPoint();
	private AsPoint _prevPos = new AsPoint();
	private AsPoint _downPos = new AsPoint();
	private DisplayObject _root;

	//! 最後に押した・離した位置
	public Vector2 m_lastPos;
	public bool m_bMouseDown { get; private set; }
	//! 次のクリックを一度だけ捨てる
	public bool bIgnoreNextClick;
	//! これが設定されている間は、その持ち主の受け手だけが受け取る
	public object m_onlyUseMode;

	private InputManager()
	{
	}

	public void initialize(DisplayObject root)
	{
		_root = root;
	}

	//==============================================================================
	// 受け手の登録
	//------------------------------------------------------------------------------
	public void addMouseCallback(object owner, int typeLevel, InputCallbackFunc move, InputCallbackFunc click,
								 InputCallbackFunc up = null, InputCallbackFunc down = null, int priority = 0)
	{
		// Registering again for the same owner replaces its level, priority and four callbacks and
		// makes it the newest registration. Its flick callbacks and its bEnable flag are kept.
		Handler h = _find(owner);
		if (h == null) {
			h = new Handler();
			h.owner = owner;
			_handlers.Add(h);
		}
		h.typeLevel = typeLevel;
		h.priority = priority;
		h.order = ++_order;
		h.move = move;
		h.click = click;
		h.up = up;
		h.down = down;
	}

	public void addMouseCallback(object owner, EventType type, InputCallbackFunc move, InputCallbackFunc click,
								 InputCallbackFunc up = null, InputCallbackFunc down = null, int priority = 0)
	{
		addMouseCallback(owner, (int)type, move, click, up, down, priority);
	}

	public void addMouseCallback(object owner, HandlerType type, InputCallbackFunc move, InputCallbackFunc click,
								 InputCallbackFunc up, InputCallbackFunc down, HandlerPriority priority)
	{
		addMouseCallback(owner, (int)type, move, click, up, down, (int)priority);
	}

	public void setFlickCallback(object owner, int typeLevel, InputCallbackFunc flickR, InputCallbackFunc flickL)
	{
		Handler h = _find(owner);
		if (h == null) {
			// With no handler yet, this creates one that has no move or click callback, so only
			// flicks reach it. An existing handler keeps its own level.
			addMouseCallback(owner, typeLevel, null, null);
			h = _find(owner);
		}
		h.flickR = flickR;
		h.flickL = flickL;
	}

	public void delMouseCallback(object owner)
	{
		_handlers.RemoveAll((h) => h.owner == owner);
		// This releases the lock, so input is no longer kept for an owner that has gone.
		if (m_onlyUseMode == owner) {
			m_onlyUseMode = null;
		}
	}

	public void enableMouseCallback(object owner, bool bEnable)
	{
		Handler h = _find(owner);
		if (h != null) {
			h.bEnable = bEnable;
		}
	}

	public void addBackKeyCallback(object owner, int typeLevel, BackKeyCallbackFunc cb)
	{
		// An owner has one back-key entry. Re-adding it moves the entry to the end of the list,
		// where updateAndroidKeyControl looks first.
		delBackKeyCallback(owner);
		BackKey k = new BackKey();
		k.owner = owner;
		k.typeLevel = typeLevel;
		k.cb = cb;
		_backKeys.Add(k);
	}

	public void delBackKeyCallback(object owner)
	{
		_backKeys.RemoveAll((k) => k.owner == owner);
	}

	private Handler _find(object owner)
	{
		return _handlers.Find((h) => h.owner == owner);
	}

	//==============================================================================
	// 入力レベル
	//------------------------------------------------------------------------------
	public void startTypeLevel(int typeLevel)
	{
		_typeLevels.Add(typeLevel);
	}

	public void endTypeLevel(int typeLevel)
	{
		int idx = _typeLevels.LastIndexOf(typeLevel);
		if (idx >= 0) {
			_typeLevels.RemoveAt(idx);
		}
	}

	//! 今受け付けているレベル
	public int m_typeLevel
	{
		// The result is the largest level on the list, not the most recent one, and 0 when the
		// list is empty. Example: levels {0, 4} give 4, so battle handlers at level 0 stop
		// receiving until endTypeLevel(4).
		get {
			int level = 0;
			foreach (int l in _typeLevels) level = Math.Max(level, l);
			return level;
		}
	}

	public void inputEnable(bool bEnable)
	{
		_bEnable = bEnable;
	}

	//! そのレベルの受け手だけを止める・戻す
	public void inputEnable(bool bEnable, int typeLevel)
	{
		if (bEnable) _disableLevels.Remove(typeLevel);
		else _disableLevels.Add(typeLevel);
	}

	public bool isEnable()
	{
		return _bEnable;
	}

	//! そのレベルの受け手が今受け取れるか
	public bool isEnable(int typeLevel)
	{
		return _bEnable && typeLevel >= m_typeLevel && !_disableLevels.Contains(typeLevel);
	}

	//! 押している状態を捨てる。持ち主の一覧を渡すと、それ以外の受け手と入力レベルも捨てる
	public void reset(ArrayList aKeepOwner = null)
	{
		// Without a list, only the press state and the lock are cleared. With a list, handlers of
		// owners not in it, all back keys, all levels and all disabled levels are dropped.
		m_bMouseDown = false;
		bIgnoreNextClick = false;
		m_onlyUseMode = null;
		if (aKeepOwner != null) {
			_handlers.RemoveAll((h) => !aKeepOwner.Contains(h.owner));
			_backKeys.Clear();
			_typeLevels.Clear();
			_disableLevels.Clear();
			_bEnable = true;
		}
	}

	//==============================================================================
	// 位置
	//------------------------------------------------------------------------------
	public void updateMouse(float x, float y)
	{
		_pos.x = x;
		_pos.y = y;
	}

	public AsPoint getPoint()
	{
		return _pos.clone();
	}

	public Vector2 getPos()
	{
		return _pos.v;
	}

	//! マウスカーソルの形 (タッチ端末には無い)
	public void mouseCursor(AsMouseCursor cursor, bool bForce)
	{
	}

	//==============================================================================
	// 毎フレーム
	//------------------------------------------------------------------------------
	public void proc()
	{
		// The press is recorded before dispatch, so down handlers can already read m_lastPos and
		// m_bMouseDown.
		if (Input.GetMouseButtonDown(0) && !m_bMouseDown) {
			m_bMouseDown = true;
			m_lastPos = _pos.v;
			_downPos = _pos.clone();
			_dispatch(MouseEvent.MOUSE_DOWN, (h) => h.down);
		}
		// Move fires only when the position changed since the last proc, so a position given after
		// proc in a frame is seen on the next frame.
		if (_pos.x != _prevPos.x || _pos.y != _prevPos.y) {
			_dispatch(MouseEvent.MOUSE_MOVE, (h) => h.move);
		}
		if (m_bMouseDown && !Input.GetMouseButton(0)) {
			m_bMouseDown = false;
			m_lastPos = _pos.v;
			_dispatch(MouseEvent.MOUSE_UP, (h) => h.up);
			float dx = _pos.x - _downPos.x;
			// A flick needs at least 50 horizontal and more horizontal than vertical travel.
			// Example: a press at (100,200) released at (170,230) gives dx 70 > 30, a right flick;
			// a release at (130,200) gives none. The flick is sent with the MOUSE_UP type string.
			if (Math.Abs(dx) >= _FLICK_LENGTH && Math.Abs(dx) > Math.Abs(_pos.y - _downPos.y)) {
				_dispatch(MouseEvent.MOUSE_UP, (h) => dx > 0 ? h.flickR : h.flickL);
			}
			// Only the click is dropped; up and flick have already been sent.
			if (bIgnoreNextClick) {
				bIgnoreNextClick = false;
			}
			else {
				_dispatch(MouseEvent.CLICK, (h) => h.click);
			}
		}
		_prevPos = _pos.clone();
	}

	//! 戻るキー (端末の戻るボタン、ここでは Esc)
	public void updateAndroidKeyControl()
	{
		// The Escape key is also ignored while all input is off.
		if (!Input.GetKeyDown(KeyCode.Escape) || !_bEnable) {
			return;
		}
		for (int i = _backKeys.Count - 1; i >= 0; i--) {
			if (_backKeys[i].typeLevel >= m_typeLevel) {
				_backKeys[i].cb();
				return;
			}
		}
	}

	private void _dispatch(string type, Func<Handler, InputCallbackFunc> select)
	{
		if (!_bEnable) {
			return;
		}
		// The level is read once, so a level started by a callback applies from the next event on.
		int level = m_typeLevel;
		List<Handler> list = _handlers.FindAll((h) => h.bEnable && h.typeLevel >= level && !_disableLevels.Contains(h.typeLevel) && select(h) != null
													  && (m_onlyUseMode == null || h.owner == m_onlyUseMode));
		// 優先度の高いもの、同じなら後から登録したものから
		list.Sort((a, b) => a.priority != b.priority ? b.priority - a.priority : b.order - a.order);
		MouseEvent e = new MouseEvent(type, _pos.x, _pos.y);
		e.target = _root;
		foreach (Handler h in list) {
			// This skips a handler that an earlier callback of the same dispatch deleted.
			if (!_handlers.Contains(h)) {
				continue;
			}
			if (select(h)(e)) {
				break;
			}
		}
	}
}
