using System.Collections;

/// <summary>
/// Home-run effect of a monster knocked out of the field; only its swf is preloaded by BattleBase.
/// </summary>
public class EffectHomerun : EffectOneMc
{
	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "Effect/homerunEffect.swf" });
	}
}
