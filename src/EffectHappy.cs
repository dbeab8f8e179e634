/*
 * Plays the happy clip at the monster's caption point and moves it back there on every unpaused
 * frame until released.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// Happy mark over a praised monster; it follows the monster.
/// </summary>
public class EffectHappy : EffectOneMc
{
	public EffectHappy(DisplayObjectContainer parent, MCMonster mcMons, int type)
	{
		_mcMons = mcMons;
		construct(ResourceManager.getInstance().createResource("HappyEffectMc", getSwfPath()), parent, mcMons.m_captionGlobalPos);
	}

	protected MCMonster _mcMons;

	public override void control()
	{
		if (_pauseCount > 0 || _mcMons == null) return;
		setGlobalPos(_mcMons.m_captionGlobalPos);
	}

	/// <summary>
	/// With _mcMons null, any later control call returns early.
	/// </summary>
	public override void release()
	{
		_mcMons = null;
		base.release();
	}

	public static string getSwfPath()
	{
		return "Effect/happyEffect.swf";
	}
}
