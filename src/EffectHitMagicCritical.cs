using System.Collections;
using pumpkin.display;

/// <summary>
/// Mark shown over a monster that casts a critical spell; the player side and the enemy side have their own symbol.
/// </summary>
public class EffectHitMagicCritical : EffectOneMc
{
	public EffectHitMagicCritical(DisplayObject parent, AsPoint pos, bool bPlayer)
	{
		construct(ResourceManager.getInstance().createResource(bPlayer ? "MagicCriticalMc" : "MagicCriticalEnemyMc", getSwfPath()), parent, pos);
	}

	public static string getSwfPath()
	{
		return "Effect/ParadeEffect.swf";
	}
}
