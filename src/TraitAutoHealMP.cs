/*
 * Trait that restores the owner's MP at the end of each action by _calcRatioNumber of max MP.
 */
using System.Collections;

public class TraitAutoHealMP : TraitBase
{
	public	TraitAutoHealMP(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public override Hashtable  execute(bool bCreateHash = false)
	{
		// The start and hit timings are announced before the base execute runs.
		notifyStartTiming();
		notifyHitTiming();
		return base.execute(bCreateHash);
	}

	public override void  actionEnd()
	{
		// Skipped when the trait cannot fire or MP is already full.
		if (_checkExecute() && _mons.m_status.m_mp < _mons.m_status.m_mpmax)
		{
			int val = _calcRatioNumber(_mons.m_status.m_mpmax);

			// Attacker and target ids come from m_profMons, and the HEAL_FIX_NOT_OVER calc type is
			// used instead of FIXVAL.
			DamageInfo dmg = new DamageInfo(_mons.m_profMons.m_uniqId, _mons.m_profMons.m_uniqId, (int)Const.DamageType.HEAL_MP, val, (int)Const.DamageCalcType.HEAL_FIX_NOT_OVER);
			dmg.m_useTraitId = _id;
			dmg.m_bTrait = false;
			_mons.addDamage(_mons, dmg, 0, false, false, (int)Const.AbilityHierarchy.TRAIT, 1, true, false, false);
			// Fires only after the heal has been applied.
			_mons.executeTrait(m_id, _mons.m_uniqId);
		}
	}
}
