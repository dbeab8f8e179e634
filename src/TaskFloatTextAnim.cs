/*
 * Counts a text field from a start value to an end value over a number of frames, interpolating
 * with Interpolate.GetF. Each control call shows one step and advances the counter. The task
 * therefore needs _frame + 1 control calls, and with _frame of 0 a single call shows the end
 * value. When playSe is set, a sound effect plays whenever the shown value changes and the begin
 * and end values differ.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

internal class TaskFloatTextAnim : AnimetionTask
{
	private TextField _fextField = null;
	private string _format;
	private int _frame;
	private int _nowFrame;
	private float _begin;
	private float _end;
	private bool _playSe = false;
	private float _prevValue = 0;

	public TaskFloatTextAnim(TextField fextField, string format, float begin, float end, int frame, bool playSe)
        : base(null)
    {
		_fextField = fextField;
		_format = format;
		_frame = frame;
		_begin = begin;
		_end = end;
		_playSe = playSe;
	}
	public override void release()
    {
        // Releases child tasks and drops the clip and text field references.
        foreach (AnimetionTask task in _aChild)
        {
            task.release();
        }
        _aChild = new ArrayList();
		_targetMc = null;
		_fextField = null;
	}
	public override void start()
    {
		base.start();
		_nowFrame = 0;
	}
	public override void control()
    {
		base.control();

		float value = Interpolate.GetF(0, _frame, _begin, _end, 0, _nowFrame);
		if (_frame == 0)
        {
			value = _end;
		}

		if (_playSe == true && _prevValue != value && _begin != _end)
        {
			AsSoundManager.getInstance().playSe(32, 1.0f);
		}
		_prevValue = value;
		TextControl.setText(_fextField, value.ToString(_format));
		_nowFrame++;
	}
	public override bool isEnd()
    {
		bool bEnd = base.isEnd();
		if (bEnd == false)
        {
			return false;
		}
		// For example, with _frame 3 the task ends after the fourth control call, when _nowFrame
		// becomes 4.
		return _bStarted && _frame < _nowFrame;
	}
	public override void forceEnd()
    {
		base.forceEnd();

		TextControl.setText(_fextField, _end.ToString(_format));
		// Shows the end value and sets the counter past _frame, so the frame check in isEnd
		// passes.
		_nowFrame = _frame + 1;
	}
};
