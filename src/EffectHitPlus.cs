using System.Collections;
using pumpkin.display;

/// <summary>
/// Mark shown over a monster hit on its weak point ("plus" hit).
/// </summary>
public class EffectHitPlus : EffectOneMc
{
	public EffectHitPlus(DisplayObject parent, AsPoint pos, int type)
	{
		construct(ResourceManager.getInstance().createResource("HitEffectPlusMc", getSwfPath()), parent, pos);
	}

	public static string getSwfPath()
	{
		return "Effect/ParadeEffect.swf";
	}
}
