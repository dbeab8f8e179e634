using System.Collections;
using pumpkin.display;

/// <summary>
/// Herb heal effect over a monster that a heal item reaches.
/// </summary>
public class EffectHerbHeal : EffectOneMc
{
	public EffectHerbHeal(DisplayObjectContainer parent, BattleMonster mons, AsPoint offset, int type)
	{
		AsPoint pos = mons.m_drawCenterGlobalPos;
		if (offset != null) pos = pos.add(offset);
		construct(ResourceManager.getInstance().createResource("HerbHealEffectMc", getSwfPath()), parent, pos);
	}

	public static string getSwfPath()
	{
		return "Effect/RecoveryEffect.swf";
	}
}
