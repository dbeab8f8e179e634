/// <summary>
/// ページ単位のタッチスクロール計算
/// Written from its callers (the side scroll): like CalcTouchScroll but unbounded, and a release
/// goes back to where the touch began unless _scrollOnTouchEndAfter picks a page boundary;
/// setAdjustScrollPos shifts everything when the owner turns the page.
/// </summary>
public class CalcPageTouchScroll : CalcTouchScroll {
	public void setAdjustScrollPos(float add) {
		_scrollPos += add;
		_accelStopPos += add;
		_touchStartScrollPos += add;
	}

	protected override float _touchEndStopPos() {
		return _touchStartScrollPos;
	}

	protected override float _clamp(float pos) {
		return pos;
	}
}
