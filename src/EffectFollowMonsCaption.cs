using pumpkin.display;

/// <summary>
/// A caption clip kept over a monster's head while the clip plays (the cancel mark of a dragged
/// monster).
/// </summary>
public class EffectFollowMonsCaption : EffectOneMc
{
	protected MCMonster _mcMons;

	public EffectFollowMonsCaption(MovieClip mc, DisplayObjectContainer parent, MCMonster mcMons)
	{
		_mcMons = mcMons;
		construct(mc, parent, mcMons.m_captionGlobalPos);
	}

	public override void control()
	{
		if (_pauseCount > 0 || _mcMons == null) return;
		setGlobalPos(_mcMons.m_captionGlobalPos);
	}

	public override void release()
	{
		_mcMons = null;
		base.release();
	}
}
