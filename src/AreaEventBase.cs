/// <summary>
/// Stands in for the missing base of the area map's moving shows (AreaEffect*): start begins it,
/// Control runs it once a frame and returns false when it has ended, Release drops it.
/// </summary>
public class AreaEventBase
{
	private static readonly int _STEP_FRAME = ASutil.Calc15FrameRateTo(8);

	protected AreaMapField _field;
	protected pumpkin.display.MovieClip _carriageMc;
	protected AreaCamp _fromCamp;
	protected AreaCamp _toCamp;
	protected int _step = -1;			// 進行中の段 (-1:開始前)
	protected int _count;

	public AreaEventBase(AreaMapField field, pumpkin.display.MovieClip carriageMc, AreaCamp fromCamp, AreaCamp toCamp)
	{
		_field = field;
		_carriageMc = carriageMc;
		_fromCamp = fromCamp;
		_toCamp = toCamp;
	}

	public virtual void start()
	{
		_setStep(0);
	}

	protected void _setStep(int step)
	{
		_step = step;
		_count = _STEP_FRAME;
		_onStep(step);
	}

	//! 段に入った (段が無ければ終わり)
	protected virtual void _onStep(int step)
	{
	}

	//! 段が終わったか
	protected virtual bool _isStepEnd()
	{
		return --_count <= 0 && !_field.isMove();
	}

	protected virtual int _lastStep { get { return 0; } }

	//! 続くあいだ true
	public bool Control()
	{
		if (_step < 0 || _step > _lastStep) return false;
		if (_isStepEnd()) _setStep(_step + 1);
		return _step <= _lastStep;
	}

	public virtual void Release()
	{
		_field = null;
		_carriageMc = null;
	}
}
