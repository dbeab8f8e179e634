using System.Collections;
using pumpkin.display;

/// <summary>
/// Bad-temper mark over a monster that ignores its order (MonsterBadtemper); it follows the monster.
/// </summary>
public class EffectBadtemper : EffectOneMc
{
	public EffectBadtemper(BattleMonster mons)
	{
		_mons = mons;
		construct(ResourceManager.getInstance().createResource("BadtemperEffectMc", getSwfPath()), mons.m_mcMons.m_sprFrontNorm, mons.m_captionGlobalPos);
	}

	protected BattleMonster _mons;

	public override void control()
	{
		if (_pauseCount > 0 || _mons == null) return;
		setGlobalPos(_mons.m_captionGlobalPos);
	}

	public override void release()
	{
		_mons = null;
		base.release();
	}

	public static string getSwfPath()
	{
		return "Effect/badtemperEffect.swf";
	}
}
