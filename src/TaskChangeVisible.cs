/*
 * Sets the target clip's visibility when started. It sets it again on forceEnd, so a forced finish
 * leaves the same visible state as a normal run.
 */
using UnityEngine;
using pumpkin.display;
internal class TaskChangeVisible : AnimetionTask
{
	private bool _bVisible;
	public TaskChangeVisible(MovieClip target, bool bVisible)
        : base(target)
    {
		_bVisible = bVisible;
	}
	public override void start()
    {
		base.start();
		_targetMc.visible = _bVisible;
	}
	public override void forceEnd()
    {
		base.forceEnd();
		_targetMc.visible = _bVisible;
	}
};
