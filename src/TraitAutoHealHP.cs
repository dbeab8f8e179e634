/*
 * Trait that heals the owner's HP at the end of each action by _calcRatioNumber of max HP. The
 * heal is applied to itself as a fixed-value HP-heal damage record.
 */
using System.Collections;

public class TraitAutoHealHP : TraitBase
{
	public	TraitAutoHealHP(int skillId, BattleMonster mons) : base(skillId, mons)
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
		// Skipped when the trait cannot fire or HP is already full, so a full monster never shows
		// the trait firing.
		if (_checkExecute() && _mons.m_status.m_hp < _mons.m_status.m_hpmax)
		{
			int val = _calcRatioNumber(_mons.m_status.m_hpmax);

			DamageInfo dmg = new DamageInfo(_mons.m_uniqId, _mons.m_uniqId, (int)Const.DamageType.HEAL_HP, val, (int)Const.DamageCalcType.FIXVAL);
			dmg.m_useTraitId = _id;
			dmg.m_bTrait = false;
			_mons.addDamage(_mons, dmg, 0, false, false, (int)Const.AbilityHierarchy.TRAIT, 1, true, false, false);
			// Fires only after the heal has been applied.
			_mons.executeTrait(m_id, _mons.m_uniqId);
		}
	}
}
