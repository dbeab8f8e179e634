/*
 * Boosts skills of one hierarchy: physical, magical, neutral, magical direct or magical indirect.
 * The trait's own id picks the hierarchy. A skill qualifies only when its hierarchy matches that
 * id and it has m_bTraitHierarchy set. Qualifying skills get m_damageMaxNumber as the lot bonus
 * and a damage correction from m_damageNumber.
 */
using UnityEngine;

public class TraitCalcSkillHierarchyBonus : TraitBase
{
	public	TraitCalcSkillHierarchyBonus(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public override float  calcAddLotTraitBonus(AbilityParam param)
	{
		if (_checkTraitExecute(param))
		{
			// For qualifying skills the trait's value replaces the base bonus.
			return(m_param.m_damageMaxNumber);
		}
		return(base.calcAddLotTraitBonus(param));
	}

	public override int  calcHierarchyDamageMagnifi(DamageInfo dmg, AbilityParam param)
	{
		if (!_checkTraitExecute(param))
		{
			return(0);
		}

		if (!_mons.m_manager.m_battleParam.m_bCalcSimulate)
		{
			// The trait firing is recorded only in real battle, not during a damage simulation.
			_mons.executeTrait(m_id, dmg.m_attackMonsterId);
		}
		
		//	ヒエラルキー別威力決定用トレイトは、威力補正積げで算出しているので、
		//	ここで加算してしまうと多重に加算されるので、補正値をそのまま返す。
		return((int)Mathf.Round(dmg.m_value * m_param.m_damageNumber) - dmg.m_value);
	}

	/// <summary>
	/// Before a chant, matching skills announce the trait's timings through _disp.
	/// </summary>
	public override void  dispTraitPreChant(AbilityParam param)
	{
		_disp(param);
	}


	protected bool  _checkTraitExecute(AbilityParam param)
	{
		// The trait must be able to fire and the skill's hierarchy must match.
		if (_checkExecute())
		{
			return(_isHierarchy(param));
		}
		return(false);
	}

	private bool  _isHierarchy(AbilityParam param)
	{
		// Each trait id pairs with exactly one hierarchy, and the skill must also set
		// m_bTraitHierarchy.
		if ((_id == (int)Const.AbilityEffect.TRAIT_CALC_HIERARCHY_PHYSICAL      && param.m_hierarchy == (int)Const.AbilityHierarchy.PHYSICAL)||
			(_id == (int)Const.AbilityEffect.TRAIT_CALC_HIERARCHY_MAGICAL       && param.m_hierarchy == (int)Const.AbilityHierarchy.MAGICAL)||
			(_id == (int)Const.AbilityEffect.TRAIT_CALC_HIERARCHY_NEUTRAL       && param.m_hierarchy == (int)Const.AbilityHierarchy.NEUTRAL)||
			(_id == (int)Const.AbilityEffect.TRAIT_CALC_HIERARCHY_MAGICAL_DIR   && param.m_hierarchy == (int)Const.AbilityHierarchy.MAGICAL_DIR)||
			(_id == (int)Const.AbilityEffect.TRAIT_CALC_HIERARCHY_MAGICAL_INDIR && param.m_hierarchy == (int)Const.AbilityHierarchy.MAGICAL_INDIR))
		{
			if (param.m_bTraitHierarchy)
			{
				return(true);
			}
		}
		return(false);
	}

	private void  _disp(AbilityParam param)
	{
		// Checks only the hierarchy, not _checkExecute, so the pre-chant timings can be announced
		// even when the trait would not fire.
		if (_isHierarchy(param))
		{
			notifyStartTiming();
			notifyHitTiming();
		}
	}
}
