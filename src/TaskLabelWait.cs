/*
 * Plays nothing itself; it waits until the target clip's current label equals the given label,
 * after the base end check passes.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.utils;
internal class TaskLabelWait : AnimetionTask
{
	private string _label;
	public TaskLabelWait(MovieClip target, string label)
        : base(target)
    {
		_label = label;
	}
	public override bool isEnd()
    {
		if (base.isEnd() == false)
        {
			return false;
		}
		
		return _targetMc.currentLabel == _label;
	}
};
