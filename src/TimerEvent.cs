/*
 * Runs a stored callback each time the time fed to Move adds up to the interval.
 */
using UnityEngine;

[System.Serializable]
public class TimerEvent
{
	public delegate void EventCall();

	public float mTimer;
	public float mTimerCount;

	public EventCall mFunc;

	public int mRepeat; // -1 : Infinity

	public TimerEvent()
	{
		Reset();
	}

	public void Set(EventCall _Func, float _Timer)
	{
		Set(_Func, _Timer, -1);
	}

	public void Set(EventCall _Func, float _Timer, int _Repeat)
	{
		mFunc = _Func;
		mTimer = _Timer;
		mTimerCount = 0;
		mRepeat = _Repeat;
	}

	public void Reset()
	{
		// Clears only the callback, so IsSet becomes false while the interval and count stay as
		// they were.
		mFunc = null;
	}

	public bool IsSet()
	{
		return (mFunc != null);
	}

	public bool Move(float _Time)
	{
		mTimerCount += _Time;
		if(mTimerCount >= mTimer)
		{
			if(mFunc != null)
			{
				mFunc();
			}

			// Zeroing drops any overshoot: with mTimer 1, two steps of 0.6 fire on the second and
			// discard the extra 0.2.
			mTimerCount = 0;

			return true;
		}

		return false;
	}
}
