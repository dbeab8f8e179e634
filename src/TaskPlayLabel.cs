/*
 * Plays a label on the target clip when started, and plays it again on forceEnd. When it ends is
 * left to the base task.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.utils;
internal class TaskPlayLabel : AnimetionTask
{
	private string _label;
	public TaskPlayLabel(MovieClip target, string label)
        : base(target)
    {
		_label = label;
	}
	public override void start()
    {
		base.start();
		ZnUtils.playLabel(_targetMc, _label);
	}
	public override void forceEnd()
    {
		base.forceEnd();
		ZnUtils.playLabel(_targetMc, _label);
	}
};
