/*
 * Creates a resource clip on start, attaches it to the synthesis icon and plays its "in" label.
 * The task counts as ended once the clip sits on the "end" label. forceEnd stops the clip at
 * "end", so isEnd is satisfied right after a forced finish.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

internal class TaskFineAnim : AnimetionTask
{
	private SynthesizeIcon _targetIcon;
	private MovieClip _animeMc;

	public TaskFineAnim(SynthesizeIcon targetIcon)
        : base(null)
    {
		_targetIcon = targetIcon;
	}
	public override void release()
    {
		base.release();
		_targetIcon = null;
		_animeMc = null;
	}
	public override void start()
    {
		base.start();

		// 表示
		_animeMc = ResourceManager.getInstance().createResource("monsAnimMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string);
		_targetIcon.setAnime(_animeMc);

		ZnUtils.playLabel(_animeMc, "in");
	}
	public override void forceEnd()
    {
		base.forceEnd();
		if (_animeMc != null)
        {
			ZnUtils.StopLabel(_animeMc, "end");
		}
	}
	public override bool isEnd()
    {
		if (base.isEnd() == false)
        {
			return false;
		}
		return _animeMc.currentLabel == "end";
	}
};
