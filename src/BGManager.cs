using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// The battle camera over the field background: its zoom (m_scale) and its horizontal offset
/// (m_offset) ease towards the values that setScale and setOffset ask for, once a frame in control,
/// unless a direction drives them itself (m_bDirect, m_bDirectScript) through setScaleAndOffset.
/// The result is written into BGInfo's screen scale and matrices, which place the game layers.
/// The background art of the field is not drawn here; loadInfo only records the map's path.
/// </summary>
public class BGManager
{
	protected const float _EASE_RATE = 0.1f;		// 目標値への追従率
	protected const float _DEFAULT_SCALE = 1.25f;

	protected PriorityBattle _priority;
	protected BGInfo _bgInfo;
	protected string _mapPath;
	protected bool _bLoaded;

	protected float _scale = _DEFAULT_SCALE;
	protected float _nextScale = _DEFAULT_SCALE;
	protected float _offset;
	protected float _nextOffset;
	protected float _returnOffset;

	protected bool _bSolidOffset;
	protected float _solidOffset;

	protected float _accelOffset;				// カメラを戻す時の加速
	protected float _moveSpeedOffset;			// 戦術ダッシュ時のカメラの先行
	protected int _moveSpeedOffsetFrame;

	public bool m_bDirect;						// 演出がカメラを制御中
	public bool m_bDirectScript;				// スクリプトがカメラを制御中

	public BGManager(PriorityBattle priority, BGInfo bgInfo)
	{
		_priority = priority;
		_bgInfo = bgInfo;
		_apply();
	}

	public void release()
	{
		_priority = null;
		_bgInfo = null;
	}

	public BGInfo m_bgInfo { get { return _bgInfo; } }
	public float m_scale { get { return _scale; } }
	public float m_nextScale { get { return _nextScale; } }
	public float m_offset { get { return _offset; } }
	public float m_solidOffset { get { return _solidOffset; } }

	public void loadInfo(string mapPath)
	{
		_mapPath = mapPath;
		_bLoaded = true;
	}

	public bool isLoaded() { return _bLoaded; }

	// 奥ゾーンの道幅
	public float getCenterRoad()
	{
		return Config.SCREEN_WIDTH / 2f / _scale;
	}

	public void setScale(float scale) { _nextScale = scale; }

	public void setOffset(float offset)
	{
		_nextOffset = _bSolidOffset ? _solidOffset : offset;
	}

	public void setScaleImmediately(float scale)
	{
		_scale = _nextScale = scale;
		_apply();
	}

	public void setOffsetImmediately(float offset)
	{
		_offset = _nextOffset = offset;
		_apply();
	}

	public void setScaleAndOffset(float scale, float offset)
	{
		_scale = _nextScale = scale;
		_offset = _nextOffset = offset;
		_apply();
	}

	// 固定オフセットの有効化(ボス戦など)
	public void enableSolidOffset(bool bEnable, float offset)
	{
		_bSolidOffset = bEnable;
		_solidOffset = offset;
		if (bEnable) {
			_returnOffset = _offset;
			_nextOffset = offset;
		}
	}

	// 固定前のオフセットへ戻す
	public void returnOffset()
	{
		_nextOffset = _returnOffset;
	}

	public void setupAccelOffset(float accel)
	{
		_accelOffset = accel;
	}

	public void changeMoveSpeedOffset(float rate, int frame)
	{
		_moveSpeedOffset = rate;
		_moveSpeedOffsetFrame = frame;
	}

	public void setColorTransform(object target, ColorTransform color, int priority)
	{
		if (_priority == null || color == null) return;
		ASutil.TransformColor(_priority.getPriorityMc(1), color);
	}

	public void control()
	{
		if (_bgInfo == null) return;
		if (!m_bDirect && !m_bDirectScript) {
			_scale += (_nextScale - _scale) * _EASE_RATE;
			if (_accelOffset != 0) {
				_offset += _accelOffset;
				_accelOffset *= 0.9f;
				if ((_accelOffset < 0 && _offset <= _nextOffset) || (_accelOffset > 0 && _offset >= _nextOffset) || Mathf.Abs(_accelOffset) < 1f) {
					_accelOffset = 0;
				}
			} else {
				_offset += (_nextOffset - _offset) * _EASE_RATE;
			}
			if (_moveSpeedOffsetFrame > 0) {
				_offset += _moveSpeedOffset;
				_moveSpeedOffsetFrame--;
			}
		}
		_apply();
	}

	// カメラの値を BGInfo に反映
	protected void _apply()
	{
		if (_bgInfo == null) return;
		_bgInfo.m_screenScale = _scale;
		Matrix m = new Matrix();
		m.translate(-(_bgInfo.m_scrollPos + _offset), 0);
		_bgInfo.m_localMatrix = m;
		Matrix s = new Matrix();
		s.scale(_scale, _scale);
		s.translate(-_offset * _scale, 0);
		_bgInfo.m_screenMatrix = s;
	}
}
