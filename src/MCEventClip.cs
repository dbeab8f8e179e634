/*
 * Drives one movie clip through three independent tweens (position, alpha and colour multipliers),
 * each armed by its own start method and advanced one frame per control() call. Each tween keeps
 * its start values, target and frame count, and the matching is*() query reports the tween
 * finished once its counter reaches that count. A frame count of zero or less sets the target at
 * once.
 */
using pumpkin.display;

/// <summary>
/// Stands in for the missing clip of an event scene held by EventClipManager: the movie clip, its
/// layer, and the move, fade and colour changes that control() carries out frame by frame.
/// </summary>
public class MCEventClip
{
	private float _fromX, _fromY, _toX, _toY;
	private int _moveFrame, _moveCount, _moveMode;
	private float _fromAlpha, _toAlpha;
	private int _fadeFrame, _fadeCount;
	private float[] _fromColor = new float[4], _toColor = new float[4];
	private int _colorFrame, _colorCount;

	public MCEventClip(int id, MovieClip mc, int layer)
	{
		m_id = id;
		m_mcObj = mc;
		m_layer = layer;
	}

	public int m_id { get; private set; }
	public MovieClip m_mcObj { get; private set; }
	public int m_layer { get; set; }

	/// <summary>
	/// With no tween ever started, both counters are zero, so each query reports finished.
	/// </summary>
	public bool isMoved() { return _moveCount >= _moveFrame; }
	public bool isFaded() { return _fadeCount >= _fadeFrame; }
	public bool isColored() { return _colorCount >= _colorFrame; }

	//! frameフレームで(x,y)へ移動する(mode 4:減速)
	public void move(float x, float y, int frame, int mode)
	{
		_fromX = m_mcObj.x;
		_fromY = m_mcObj.y;
		_toX = x;
		_toY = y;
		_moveFrame = frame;
		_moveCount = 0;
		_moveMode = mode;
		// A non-positive count leaves _moveCount >= _moveFrame, so control() skips the tween and
		// the clip is placed here instead.
		if (frame <= 0) {
			m_mcObj.x = x;
			m_mcObj.y = y;
		}
	}

	//! type 0:フェードイン 1:フェードアウト
	public void fade(int type, int frame)
	{
		// Fade-in always starts from transparent; fade-out starts from the current alpha, so a
		// half-faded clip fades out without a jump.
		_fromAlpha = (type == 0) ? 0f : m_mcObj.alpha;
		_toAlpha = (type == 0) ? 1f : 0f;
		_fadeFrame = frame;
		_fadeCount = 0;
		m_mcObj.visible = true;
		m_mcObj.alpha = (frame <= 0) ? _toAlpha : _fromAlpha;
	}

	//! 0-255 の乗算色
	public void color(int r, int g, int b, int a, int frame)
	{
		pumpkin.geom.ColorTransform ct = m_mcObj.colorTransform;
		_fromColor = new float[] { ct.redMultiplier, ct.greenMultiplier, ct.blueMultiplier, ct.alphaMultiplier };
		_toColor = new float[] { r / 255f, g / 255f, b / 255f, a / 255f };
		_colorFrame = frame;
		_colorCount = 0;
		// t=1 applies the target at once when frame<=0; t=0 rewrites the start multipliers, which
		// control() then moves away from.
		_applyColor((frame <= 0) ? 1f : 0f);
	}

	private void _applyColor(float t)
	{
		pumpkin.geom.ColorTransform ct = m_mcObj.colorTransform;
		ct.redMultiplier = _fromColor[0] + (_toColor[0] - _fromColor[0]) * t;
		ct.greenMultiplier = _fromColor[1] + (_toColor[1] - _fromColor[1]) * t;
		ct.blueMultiplier = _fromColor[2] + (_toColor[2] - _fromColor[2]) * t;
		ct.alphaMultiplier = _fromColor[3] + (_toColor[3] - _fromColor[3]) * t;
	}

	public void control()
	{
		if (_moveCount < _moveFrame) {
			_moveCount++;
			float t = (float)_moveCount / _moveFrame;
			// Mode 4 eases out: t=0.5 becomes 1-0.25=0.75, so three quarters of the distance is
			// covered at mid-tween.
			if (_moveMode == 4) t = 1f - (1f - t) * (1f - t);
			m_mcObj.x = _fromX + (_toX - _fromX) * t;
			m_mcObj.y = _fromY + (_toY - _fromY) * t;
		}
		if (_fadeCount < _fadeFrame) {
			_fadeCount++;
			m_mcObj.alpha = _fromAlpha + (_toAlpha - _fromAlpha) * _fadeCount / _fadeFrame;
		}
		if (_colorCount < _colorFrame) {
			_colorCount++;
			_applyColor((float)_colorCount / _colorFrame);
		}
	}
}
