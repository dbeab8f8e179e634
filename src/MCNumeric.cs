using pumpkin.display;

/// <summary>
/// 数字ムービークリップ
/// Written from its callers: a number shown on a clip whose digit clips are named "n0" (ones),
/// "n1" (tens)... and take the frame digit+1, as the synthesis window sets them by hand.
/// Leading zeros are hidden below the SetShowZero digit count (int's ten digits at most). AddAnimation counts from one
/// number to another, and control returns true while it still counts.
/// </summary>
public class MCNumeric {
	private DisplayObjectContainer _mc;
	private NumericCount _count = new NumericCount(int.MinValue, int.MaxValue);
	private int _value;
	private int _showZero = 1;

	public MCNumeric(DisplayObject mc, float value = 0, bool bLeft = false, int showZero = 0, object option = null) {
		_mc = mc as DisplayObjectContainer;
		if (showZero > 0) _showZero = showZero;
		SetNumeric(value);
	}

	public void destruct() {
		_count.Release();
		_mc = null;
	}

	public bool m_bAnime { get { return _count.m_bAnime; } }

	public void SetShowZero(int digit) {
		_showZero = digit > 0 ? digit : 1;
		_draw();
	}

	public void SetNumeric(float value, string label = null, int showZero = -1) {
		if (label != null && _mc != null) ZnUtils.StopLabel(_mc, label);
		if (showZero > 0) _showZero = showZero;
		_value = (int)value;
		_count.SetNumeric(_value);
		_draw();
	}

	public int GetNumeric() {
		return _value;
	}

	public void AddAnimation(float from, float to, int frame) {
		_count.AddAnimation(from, to, frame);
	}

	public void ResetAnimation() {
		_count.ResetAnimation();
	}

	public bool control() {
		if (!_count.m_bAnime) return false;
		if (_count.Step()) {
			_value = (int)_count.GetNumeric();
			_draw();
		}
		return _count.m_bAnime;
	}

	private void _draw() {
		if (_mc == null) return;
		int rest = _value < 0 ? -_value : _value;
		for (int i = 0; i < 10; ++i) {
			MovieClip digitMc = _mc.getChildByNameNullable("n" + i) as MovieClip;
			if (digitMc == null) break;
			bool bShow = rest > 0 || i < _showZero;
			digitMc.visible = bShow;
			if (bShow) digitMc.gotoAndStop(rest % 10 + 1);
			rest /= 10;
		}
	}
}
