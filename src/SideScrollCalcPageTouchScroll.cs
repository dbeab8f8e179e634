/*
 * Adds a snap rule and events to the page scroll calculator. On release, a flick whose
 * display-scaled acceleration reaches 30 in either direction, or otherwise a drag past half a
 * column, sets the accel stop position toward the adjacent page and fires the matching
 * transitioning event. m_onAccelStarted fires once per accel phase, guarded by _fired; m_onStopped
 * fires when accel reaches phase 0 or when the stop phase runs, and the stop phase also clears
 * _fired.
 */
using System;

public class SideScrollCalcPageTouchScroll : CalcPageTouchScroll {
	private const float _PAGE_SCROLL_THRESHOLD_RATIO = 0.5f;
	private const float _FLICK_ACCEL_LENGTH = 30f;
	private bool _fired = false;
	
	public event Action m_onAccelStarted = () => {};
	public event Action	m_onStopped = () => {};
	public event Action m_leftTransitioning = () => {};
	public event Action m_rightTransitioning = () => {};
	public SideScrollCalcPageTouchScroll() {
		
	}
	public override void release() {
		base.release();
		m_onAccelStarted = null;
		m_onStopped = null;
		m_leftTransitioning = null;
		m_rightTransitioning = null;
	}

	protected override void _scrollOnTouchEndAfter( float startPos, float pos ) {
		// Example: column 200 gives a threshold of 100; start 40 with scroll -150 gives -110,
		// which snaps left.
		float threshold		= _columnSize * _PAGE_SCROLL_THRESHOLD_RATIO;
		float relativePos	= startPos + _scrollPos;

		if( _dragAccel * _displaySizeRatio <= -_FLICK_ACCEL_LENGTH ) {
			m_leftTransitioning();
			_accelStopPos = _scrollPos - pos;
		} else if( _dragAccel * _displaySizeRatio >= _FLICK_ACCEL_LENGTH ) {
			m_rightTransitioning();
			_accelStopPos = _scrollPos + ( _columnSize - pos );
		} else if( relativePos <= -threshold ) {
			m_leftTransitioning();
			_accelStopPos = _scrollPos - pos;
		} else if( relativePos >= threshold ) {
			m_rightTransitioning();
			_accelStopPos = _scrollPos + ( _columnSize - pos );
		}
	}

	protected override void _phaseAccel() {
		if( !_fired ) {
			m_onAccelStarted();
			_fired = true;
		}

		base._phaseAccel();

		if( _phase == 0 ) {
			m_onStopped();
		}
	}

	protected override void _phaseStop() {
		base._phaseStop();
		m_onStopped();
		_fired = false;
	}
}
