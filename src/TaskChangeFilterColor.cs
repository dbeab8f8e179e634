/*
 * Animation task bound to a MovieClip whose start does only what the base task's start does.
 */
using UnityEngine;
using pumpkin.display;
internal class TaskChangeFilterColor : AnimetionTask
{
	public TaskChangeFilterColor(MovieClip targetMc, int filterIndex, int toColor)
        : base(targetMc)
    {
	}
	public override void start()
    {
		base.start();
	}
};
