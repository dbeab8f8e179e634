/// <summary>
/// Instant-death skill. hit builds a DamageInfo without calculating any damage and passes it to
/// _hitCore, which kills the target outright. When the DamageInfo carries the trait flag, _hitCore
/// also runs the end-of-damage handling on both monsters. Simulation always predicts a kill.
/// </summary>
public class SkillZaki : SkillBase
{
	public	SkillZaki(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public override SkillHitResult  hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		SkillHitResult ret = new SkillHitResult(0, false);
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);

		ret = _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);

		return(ret);
	}

	/// <summary>
	/// Kept separate from hit so that a caller holding its own DamageInfo can reuse the kill step.
	/// The same ret object is returned.
	/// </summary>
	protected SkillHitResult  _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		targetMons.dieInstantly(0, dmg, _mons);

		// The end-of-damage handlers on the target and then the attacker run only for
		// trait-flagged damage.
		if (dmg.m_bTrait)
		{
			targetMons.haveDamageEnd(_mons, dmg);
			_mons.doDamageEnd(targetMons);
		}
		return ret;
	}

	/// <summary>
	/// No damage formula runs here. The base damage copies whatever value the new DamageInfo starts
	/// with, and the record mainly carries the skill id and the reflect source.
	/// </summary>
	protected override DamageInfo  _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo dmg = new DamageInfo(_mons.m_uniqId, targetMons.m_uniqId);
		dmg.m_useSkillId = _id;
		dmg.m_baseDamage = dmg.m_value;
		dmg.m_reflectId  = reflectId;

		return(dmg);
	}

	protected override SkillSimulationHitInfo  _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		// The simulation never checks the target, so every target is scored as killed.
		return new SkillSimulationHitInfo(){bKill = true};
	}
}
