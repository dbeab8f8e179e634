/*
 * Task without a target clip that invokes its callback once, when started. A null callback is
 * skipped, and release clears the callback so it cannot fire afterwards.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

internal class TaskDispatchEvent : AnimetionTask
{
	private DefaultCallback _callback;
	public TaskDispatchEvent(DefaultCallback callback)
        : base(null)
    {
		_callback = callback;
	}

	public override void release()
	{
		base.release();
		_callback = null;
	}

	public override void start()
    {
		base.start();
		if (_callback != null)
        {
			_callback();
		}
	}

	public override void forceEnd()
    {
		base.forceEnd();
	}

};
