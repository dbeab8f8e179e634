/*
 * Counts a text field linearly between two integers, formatting each value with comma separators
 * inside the format string. start shows the begin value immediately. Each control call shows the
 * next step, so the task needs _frame + 1 control calls. forceEnd jumps straight to the end value.
 * When playSe is set, a sound effect plays whenever the shown integer changes and begin differs
 * from end.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

internal class TaskIntTextAnim : AnimetionTask
{
	private TextField _fextField;
	private string _format;
	private int _frame;
	private int _nowFrame;
	private int _begin;
	private int _end;
	private bool _playSe = false;
	private float _prevValue = 0;

	public TaskIntTextAnim(TextField fextField, string format, int begin, int end, int frame, bool playSe)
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
        foreach (AnimetionTask task in _aChild)
        {
            task.release();
        }
        _aChild = new ArrayList();
		_targetMc = null;
	}
	public override void start()
    {
		base.start();
		_nowFrame = 0;
		TextControl.setText(_fextField, Printf.printf(new object[] { _format, ZnUtils.numberPlusStringComma(_begin) }));

	}
	public override void control()
    {
		base.control();
		// Linear step: with begin 100, end 200 and frame 4, the counter values 0 to 4 give 100,
		// 125, 150, 175 and 200.
		int value = _begin + AScomp.toInt((_end - _begin) * (AScomp.toFloat(_nowFrame) / AScomp.toFloat(_frame)));
		// With zero frames the interpolation divides by zero, so the end value is used directly.
		if (_frame == 0)
        {
			value = _end;
		}

		if (_playSe == true && _prevValue != value && _begin != _end)
        {
			AsSoundManager.getInstance().playSe(32, 1.0f);
		}
		_prevValue = value;
		TextControl.setText(_fextField, Printf.printf(new object[] { _format, ZnUtils.numberPlusStringComma(value) }));
		_nowFrame++;
	}
	public override bool isEnd()
    {
		bool bEnd = base.isEnd();
		if (bEnd == false)
        {
			return false;
		}
		// With _frame 4 the task ends after the fifth control call, once _nowFrame reaches 5.
		return _bStarted && _frame < _nowFrame;
	}
	public override void forceEnd()
    {
		base.forceEnd();

		TextControl.setText(_fextField, Printf.printf(new object[] { _format, ZnUtils.numberPlusStringComma(_end) }));
		// Moves the counter past _frame so isEnd's frame check passes without further control
		// calls.
		_nowFrame = _frame + 1;
	}
};
