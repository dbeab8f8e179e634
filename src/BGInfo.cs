using System.Collections;
using pumpkin.geom;

/// <summary>
/// State of the battle field's scroll: how far the party has marched (m_scrollPos), whether the
/// field scrolls, and the screen scale and matrices that BGManager sets for the current camera.
/// control advances the scroll by the carriage's speed once a frame while it is enabled and not
/// paused, and moves the objects that follow the scroll by the same amount.
/// </summary>
public class BGInfo
{
	protected float _scrollPos;
	protected float _scrollSpeedScale = 1f;
	protected float _lastScroll;
	protected bool _bEnableScroll;
	protected int _pauseCount;

	public float m_scrollLength;			// スクロールできる長さ(0は制限なし)
	public bool m_bStopScroll;				// スクロールしないフィールド
	public bool m_bEventScrollEnable = true;	// イベントによるスクロール許可
	public int m_mystifyType;				// 幻惑エフェクトの種類
	public float m_screenScale = 1f;
	public Matrix m_localMatrix = new Matrix();
	public Matrix m_screenMatrix = new Matrix();

	public BGInfo()
	{
		reset();
	}

	public float m_scrollPos { get { return _scrollPos; } }

	public void reset()
	{
		_scrollPos = 0;
		_lastScroll = 0;
		_scrollSpeedScale = 1f;
		_bEnableScroll = false;
		_pauseCount = 0;
		m_bEventScrollEnable = true;
	}

	public void enableScroll(bool bEnable) { _bEnableScroll = bEnable; }

	public void pause(bool bPause)
	{
		_pauseCount += bPause ? 1 : -1;
		if (_pauseCount < 0) _pauseCount = 0;
	}

	public void setScrollPos(float pos) { _scrollPos = pos; }

	public void setScrollSpeedScale(float scale) { _scrollSpeedScale = scale; }

	public bool isScroll()
	{
		return _bEnableScroll && !m_bStopScroll && m_bEventScrollEnable && _pauseCount == 0 && !isOverScroll();
	}

	public bool isOverScroll()
	{
		return m_scrollLength > 0 && _scrollPos >= m_scrollLength;
	}

	public void control()
	{
		_lastScroll = 0;
		if (!isScroll()) return;
		float speed = (float)ProfileSystem.m_profileUser.m_carriage.m_moveSpeed * _scrollSpeedScale;
		_scrollPos += speed;
		if (m_scrollLength > 0 && _scrollPos > m_scrollLength) {
			speed -= _scrollPos - m_scrollLength;
			_scrollPos = m_scrollLength;
		}
		_lastScroll = speed;
	}

	/// <summary>
	/// Moves the scroll-following objects of the list by this frame's scroll; with bForce every
	/// IScrollObject of the list moves.
	/// </summary>
	public void adjustScrollObject(ArrayList aObject, bool bForce = false)
	{
		if (_lastScroll == 0) return;
		AsPoint ofs = new AsPoint(_lastScroll, 0);
		foreach (object o in aObject) {
			IScrollObject so = o as IScrollObject;
			if (so != null && (bForce || so.m_bScrollFollow)) {
				so.addScrollPos(ofs);
			}
		}
	}
}
