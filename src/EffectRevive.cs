/*
 * Plays the revive clip at a position with a uniform scale.
 */
using pumpkin.display;
using pumpkin.geom;

/**
 * 蘇生エフェクト
 */
public class EffectRevive : EffectOneMc
{
	public EffectRevive(DisplayObjectContainer parent, AsPoint pos, float scale = 1)
	 : base(ResourceManager.getInstance().createResource("reviveEffectMc", EffectRevive.getSwfPath()), parent, pos)
	{
		// Runs after the base constructor, so a null clip leaves the scale unchanged.
		setScale(scale);
	}
	
	public override void release()
	{
		base.release();
	}
	
	static public string getSwfPath()
	{
		return "Effect/ReviveEffect.swf";
	}
}
