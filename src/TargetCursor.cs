/*
 * Keeps one cursor position and per-level pointer state. control() runs each frame: it counts down
 * the praise timer and copies the input point into the position, unless startMove has pinned it
 * there until clearMove. Level entries are created on first use, so callers can set or read any
 * non-negative level without setup. Pointed positions are added and removed by key within a level.
 */
using System.Collections.Generic;

/// <summary>
/// ターゲットカーソル
/// Written from its callers: the pointer's position (m_cursorPos), and per input level what
/// it stands over (a button, a monster to pick up, the points it is drawn to). The cursor's
/// art is drawn by nothing here.
/// </summary>
public class TargetCursor {
	private static TargetCursor _instance = null;
	public static TargetCursor getInstance() {
		if (_instance == null) _instance = new TargetCursor();
		return _instance;
	}

	private List<TargetCursorLevelInfo> _aLevelInfo = new List<TargetCursorLevelInfo>();
	private AsPoint _cursorPos = new AsPoint(0, 0);
	private AsPoint _movePos = null;
	private bool _bHand;
	private bool _bCharCursorVisible = true;
	private int _praiseCount;

	public AsPoint m_cursorPos { get { return _cursorPos.clone(); } }
	public bool m_bHand { get { return _bHand; } }
	public bool m_bPraise { get { return _praiseCount > 0; } }

	public void initialize() {
		_aLevelInfo.Clear();
		_movePos = null;
		_bHand = false;
		resetPosition();
	}

	/// <summary>
	/// Pads the list with default entries up to the level asked for, so an unset level reads as
	/// defaults. For example, level 2 on an empty list adds three entries. The level must be
	/// non-negative, because the indexer throws on a negative index.
	/// </summary>
	private TargetCursorLevelInfo _getLevel(int level) {
		while (_aLevelInfo.Count <= level) _aLevelInfo.Add(new TargetCursorLevelInfo());
		return _aLevelInfo[level];
	}

	public bool isOnButton(int level) { return _getLevel(level).m_bOnButton; }

	public void setOnButton(bool bOn, int level) { _getLevel(level).m_bOnButton = bOn; }
	public void setCatchStandby(bool bStandby, int level = 0) { _getLevel(level).m_bCatchStandby = bStandby; }
	public void setPickupObject(IPickupObject obj, int level, bool bLook) {
		TargetCursorLevelInfo info = _getLevel(level);
		info.m_pickupObject = obj;
		info.m_bLook = bLook;
	}
	public void setCharCursorVisible(bool bVisible, int level = 0) { _getLevel(level).m_bVisible = bVisible; _bCharCursorVisible = bVisible; }
	public bool getCharCursorVisible(int level) { return _getLevel(level).m_bVisible; }
	public void setHand(bool bHand, bool bAnime) { _bHand = bHand; }

	public void addPointedPos(object key, int level, AsPoint pos, int priority) {
		_getLevel(level).addPointedInfo(new TargetCursorPointedInfo(key, priority, pos));
	}
	public void removePointedPos(object key, int level) { _getLevel(level).removePointedInfo(key); }

	/// <summary>指定位置へカーソルを移す (clearMove まで指の位置より優先)</summary>
	public void startMove(AsPoint pos, int level, ZnCallback.DefaultCallback cbEnd) {
		// A non-null _movePos makes control() stop following the input point. The end callback
		// runs at once because the jump is immediate.
		_movePos = pos.clone();
		_cursorPos = pos.clone();
		if (cbEnd != null) cbEnd();
	}
	public void clearMove() { _movePos = null; }

	public void resetPosition() {
		_cursorPos = InputManager.getInstance().getPoint();
	}

	/// <summary>
	/// Praise lasts 30 control() calls; m_bPraise stays true while the counter is above zero.
	/// </summary>
	public void praise() { _praiseCount = 30; }

	public void control() {
		// The countdown runs whether or not a move is pinned.
		if (_praiseCount > 0) --_praiseCount;
		if (_movePos == null) {
			AsPoint pt = InputManager.getInstance().getPoint();
			// A null point leaves the cursor where it was instead of clearing it.
			if (pt != null) _cursorPos = pt;
		}
	}
}
