using System.Collections;
using pumpkin.display;

/// <summary>
/// Chant ring under a monster while it casts a skill (MonsterSkill); it follows the monster and ends with the chant.
/// </summary>
public class EffectChant : EffectOneMc
{
	public EffectChant(BattleMonster mons)
	{
		_mons = mons;
		construct(ResourceManager.getInstance().createResource("ChantEffectMc", getSwfPath()[0] as string), mons.m_mcMons.m_sprBackNorm, mons.m_bottomGlobalPos);
	}

	protected BattleMonster _mons;

	public override bool m_bRequestRelease { get { return _mons == null || !_mons.m_bChant || base.m_bRequestRelease; } }

	public override void control()
	{
		if (_pauseCount > 0 || _mons == null) return;
		setGlobalPos(_mons.m_bottomGlobalPos);
	}

	public override void release()
	{
		_mons = null;
		base.release();
	}

	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "Effect/chantEffect.swf" });
	}
}
