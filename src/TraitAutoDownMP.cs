/*
 * Trait that drains the owner's own MP at the end of each action. The amount comes from
 * _calcRatioNumber applied to max MP and is applied as fixed-value MP damage.
 */
using System.Collections;

public class TraitAutoDownMP : TraitBase
{
	public	TraitAutoDownMP(int skillId, BattleMonster mons) : base(skillId, mons)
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
		// Nothing is drained when the trait cannot fire or the MP is already 0.
		if (_checkExecute() && _mons.m_status.m_mp > 0)
		{
			int val = _calcRatioNumber(_mons.m_status.m_mpmax);

			DamageInfo dmg = new DamageInfo(_mons.m_uniqId, _mons.m_uniqId, (int)Const.DamageType.MP, val, (int)Const.DamageCalcType.FIXVAL);
			dmg.m_useTraitId = _id;
			dmg.m_bTrait = false;
			_mons.addDamage(_mons, dmg, 0, false, false, (int)Const.AbilityHierarchy.TRAIT, 1, true, false, false);
			// Fires only after the drain has been applied.
			_mons.executeTrait(m_id, _mons.m_uniqId);
		}
	}
}
