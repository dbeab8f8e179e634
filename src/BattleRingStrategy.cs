using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// The strategy ring: holding it pauses the battle and shows the strategies (ConstDefine's
/// MONS_STRATEGY_*, in MonsterCommon.A_STRATEGY_ID order) around it; sliding picks one by the
/// angle from the ring's centre, and releasing gives it to every player monster
/// (BattleMonster.changeStrategy) and resumes the battle. The callback is told of the pause.
/// </summary>
public class BattleRingStrategy
{
	protected const float _RING_RADIUS = 64f;
	protected const float _SELECT_RADIUS = 24f;		// これより中心に近いと選ばない

	protected MovieClip _ringMc;
	protected ZnCallback.BoolCallback _cbPause;
	protected bool _bEnabled = true;
	protected bool _bPaused;
	protected bool _bPauseChanged;
	protected int _selectIdx = -1;

	public BattleRingStrategy(MovieClip baseMc, DisplayObjectContainer sprMenu, DisplayObjectContainer sprBack, DisplayObjectContainer sprField, ZnCallback.BoolCallback cbPause)
	{
		_ringMc = baseMc;
		_cbPause = cbPause;
	}

	public void release()
	{
		forceCancel();
		_ringMc = null;
		_cbPause = null;
	}

	public bool m_bEnabled { get { return _bEnabled; } set { _bEnabled = value; } }
	public bool m_bPaused { get { return _bPaused; } }
	public bool m_bPauseChanged { get { return _bPauseChanged; } }
	public int m_selectIdx { get { return _selectIdx; } }
	public bool m_bVisible {
		get { return _ringMc != null && _ringMc.visible; }
		set { if (_ringMc != null) _ringMc.visible = value; }
	}

	public void control() { }

	protected AsPoint m_centerGlobalPos {
		get { return _ringMc != null && _ringMc.parent != null ? new AsPoint(_ringMc.localToGlobal(new AsPoint().v)) : new AsPoint(); }
	}

	// カーソルがリングの上か
	public bool hitTest()
	{
		if (!_bEnabled || _ringMc == null || !_ringMc.visible) return false;
		return TargetCursor.getInstance().m_cursorPos.subtract(m_centerGlobalPos).length <= _RING_RADIUS;
	}

	public bool mouseDown(CreatureManager creatureManager)
	{
		if (_bPaused || !hitTest()) return false;
		_bPaused = true;
		_bPauseChanged = true;
		_selectIdx = -1;
		if (_cbPause != null) _cbPause(true);
		return true;
	}

	public bool mouseMove(CreatureManager creatureManager)
	{
		if (!_bPaused) return false;
		_selectIdx = _calcSelectIdx(TargetCursor.getInstance().m_cursorPos);
		return true;
	}

	public bool mouseUp(CreatureManager creatureManager)
	{
		if (!_bPaused) return false;
		_selectIdx = _calcSelectIdx(TargetCursor.getInstance().m_cursorPos);
		if (_selectIdx >= 0) {
			int strategyId = MonsterCommon.A_STRATEGY_ID[_selectIdx];
			foreach (BattleMonster mons in creatureManager.getAliveMonsters(BattleConfig.DIVISION_PLAYER)) {
				mons.changeStrategy(strategyId);
			}
		}
		_close(true);
		return true;
	}

	// 選ばずに閉じる
	public void forceCancel()
	{
		_selectIdx = -1;
		_close(false);
	}

	public void forceClose()
	{
		forceCancel();
	}

	protected void _close(bool bNotify)
	{
		if (!_bPaused) return;
		_bPaused = false;
		_bPauseChanged = false;
		if (bNotify && _cbPause != null) _cbPause(false);
	}

	/// <summary>
	/// The strategy under the pointer: the circle is split evenly, the first strategy straight
	/// up and the rest clockwise; near the centre nothing is picked (-1).
	/// </summary>
	protected int _calcSelectIdx(AsPoint cursor)
	{
		AsPoint vec = cursor.subtract(m_centerGlobalPos);
		if (vec.length < _SELECT_RADIUS) return -1;
		int num = MonsterCommon.A_STRATEGY_ID.Length;
		float angle = Mathf.Atan2(vec.x, -vec.y) * 180f / Mathf.PI;	// 上が 0、時計回り
		if (angle < 0) angle += 360f;
		float step = 360f / num;
		return ((int)((angle + step / 2f) / step)) % num;
	}
}
