/// <summary>
/// タッチスクロール計算
/// Written from its callers (the scroll views): a drag moves m_scrollPos, which runs from 0 down
/// to -m_scrollSize; a drag shorter than _SCROLL_START_LENGTH is a tap (touchEnd returns true);
/// a release carries on with the last drag speed, easing to a stop inside the range; a press
/// held still for _LONG_TOUCH_FRAME frames is a long touch for one frame.
/// </summary>
public class CalcTouchScroll {
	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_TOUCH = 1;
	protected const int _PHASE_ACCEL = 2;
	protected const int _PHASE_STOP = 3;

	protected const float _SCROLL_START_LENGTH = 10f;
	protected const int _LONG_TOUCH_FRAME = 30;
	protected const float _ACCEL_RATE = 8f;		// 離した時の速度から止まる位置までの倍率
	protected const float _ACCEL_EASE = 0.3f;	// 1フレームで縮める残り距離の割合

	protected int _phase = _PHASE_NONE;
	protected float _scrollPos;
	protected float _scrollSize;
	protected float _columnSize;
	protected float _dragStartPos;
	protected float _dragPrevPos;
	protected float _dragAccel;
	protected float _accelStopPos;
	protected float _touchStartScrollPos;
	protected float _displaySizeRatio = 1f;
	protected bool _bScroll;
	protected bool _bLongTouch;
	protected int _touchFrame;

	public float m_scrollPos { get { return _scrollPos; } set { _scrollPos = value; } }
	public float m_scrollSize { get { return _scrollSize; } }
	public float m_columnSize { get { return _columnSize; } set { _columnSize = value; } }
	public float m_dragStartPos { get { return _dragStartPos; } }
	public bool m_bScroll { get { return _bScroll; } }
	public bool m_bLongTouch { get { return _bLongTouch; } }

	public virtual void release() {
	}

	public void setScrollSize(float size) {
		_scrollSize = size > 0 ? size : 0;
		_scrollPos = _clamp(_scrollPos);
	}

	public void touchStart(float pos) {
		_phase = _PHASE_TOUCH;
		_dragStartPos = _dragPrevPos = pos;
		_dragAccel = 0;
		_touchStartScrollPos = _scrollPos;
		_bScroll = false;
		_bLongTouch = false;
		_touchFrame = 0;
	}

	/// <summary>ドラッグ中なら true</summary>
	public bool touchMove(float pos) {
		if (_phase != _PHASE_TOUCH) return false;
		if (!_bScroll && System.Math.Abs(pos - _dragStartPos) >= _SCROLL_START_LENGTH) _bScroll = true;
		if (_bScroll) {
			_dragAccel = pos - _dragPrevPos;
			_scrollPos += _dragAccel;
		}
		_dragPrevPos = pos;
		return true;
	}

	/// <summary>スクロールせずに離したら (タップなら) true</summary>
	public bool touchEnd(float pos) {
		if (_phase != _PHASE_TOUCH) return false;
		touchMove(pos);
		bool bTap = !_bScroll;
		_accelStopPos = _touchEndStopPos();
		_scrollOnTouchEndAfter(-_touchStartScrollPos, _pagePos());
		_phase = (_accelStopPos != _scrollPos) ? _PHASE_ACCEL : _PHASE_STOP;
		return bTap;
	}

	public void control() {
		_bLongTouch = false;
		switch (_phase) {
		case _PHASE_TOUCH:
			if (!_bScroll && ++_touchFrame == _LONG_TOUCH_FRAME) _bLongTouch = true;
			break;
		case _PHASE_ACCEL:
			_phaseAccel();
			break;
		case _PHASE_STOP:
			_phaseStop();
			break;
		default:
			_scrollPos = _clamp(_scrollPos);
			break;
		}
	}

	/// <summary>離した時の止まる位置 (最後のドラッグ速度の分だけ進む)</summary>
	protected virtual float _touchEndStopPos() {
		return _clamp(_scrollPos + (_bScroll ? _dragAccel * _ACCEL_RATE : 0));
	}

	/// <summary>離した後の止まる位置を変える (startPos は触れた時の位置、pos はページ内の位置)</summary>
	protected virtual void _scrollOnTouchEndAfter(float startPos, float pos) {
	}

	protected virtual void _phaseAccel() {
		float rest = _accelStopPos - _scrollPos;
		if (System.Math.Abs(rest) < 0.5f) {
			_scrollPos = _accelStopPos;
			_phase = _PHASE_NONE;
		} else {
			_scrollPos += rest * _ACCEL_EASE;
		}
	}

	protected virtual void _phaseStop() {
		_phase = _PHASE_NONE;
	}

	protected virtual float _clamp(float pos) {
		if (pos > 0) return 0;
		if (pos < -_scrollSize) return -_scrollSize;
		return pos;
	}

	/// <summary>列の幅で割った余り (0以上)</summary>
	protected float _pagePos() {
		if (_columnSize <= 0) return 0;
		float p = _scrollPos % _columnSize;
		return p < 0 ? p + _columnSize : p;
	}
}
