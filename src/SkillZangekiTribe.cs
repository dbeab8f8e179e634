/// <summary>
/// A slashing skill that always hits targets of its chosen tribe, or metal targets for the metal
/// variant. Its damage comes from CalcDamageSkillZangekiTribe. checkHit first takes the general
/// resistance check. A matching target then forces a hit, and any other target falls back to the
/// parameter-based check. The static helpers let other code test a skill id or a metal match
/// without an instance.
/// </summary>
public class SkillZangekiTribe : SkillZangeki
{
	public	SkillZangekiTribe(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override void  release()
	{
		base.release();
	}

	public static bool  checkTribeMetal(BattleMonster targetMons, AbilityParam skill)
	{
        // Returns true only for a non-trait ZANGEKI_METAL skill against a metal target. A null
        // skill, a non-metal target or a trait-level skill all give false.
        if (skill == null)
        {
            return(false);
        }
		if (MonsterCommon.checkMetal(targetMons.m_dispProfMons) == false)
		{
			return(false);
		}
		if (skill.m_hierarchy == (int)Const.AbilityHierarchy.TRAIT)
		{
			return(false);
		}
		return(skill.m_id == (int)Const.AbilityEffect.ZANGEKI_METAL);
	}

	public override HitResultInfo  checkHit(BattleMonster target, bool bSimulation, bool bReflect, HitResultInfo info = null)
	{
		HitResultInfo ret = HitInfoHelper.getInstance().checkHitBySkillEffect(_mons, target, m_skillParam, bSimulation, bReflect);
		// Result 1 is returned at once, before the tribe match can override it.
		if (ret.m_hitCheckResult == 1) 
		{	//	反射以外の耐性
			return(ret);
		}

		if (checkTribe(target))
		{
			// A matching tribe forces a hit, so the parameter-based check is skipped.
			ret.m_hitCheckResult = 0;
		}
		else
		{
			ret = _checkHitBySkillParam(target, bReflect, ret);
		}

		return(ret);
	}

	protected override void  _createCalcDamageObj()
	{
		// Replaces the base damage calculator so the tribe-specific formula is used for this
		// skill.
		_calcDmgObj = new CalcDamageSkillZangekiTribe();
	}

	
	public bool  checkTribe(BattleMonster target)
	{
		int tgTribe = -1;
		switch (m_skillParam.m_id)
		{
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_DRAGON:
			tgTribe = (int)MonsterCommon.Tribe.DRAGON;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_BIRD:
			tgTribe = (int)MonsterCommon.Tribe.BIRD;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_BEAST:
			tgTribe = (int)MonsterCommon.Tribe.BEAST;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_NATURE:
			tgTribe = (int)MonsterCommon.Tribe.NATURE;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_AMORPHA:
			tgTribe = (int)MonsterCommon.Tribe.AMORPHA;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_UNDEAD:
			tgTribe = (int)MonsterCommon.Tribe.UNDEAD;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_SPIRIT:
			tgTribe = (int)MonsterCommon.Tribe.SPIRIT;
			break;
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_DEMON:
			tgTribe = (int)MonsterCommon.Tribe.DEMON;
			break;
		// The metal variant matches on the metal check alone and ignores the species tribe.
		case (int)Const.AbilityEffect.ZANGEKI_METAL:
			return(MonsterCommon.checkMetal(target.m_dispProfMons));
		}
		// For the tribe variants a metal target never matches, whatever its species tribe.
		if(MonsterCommon.checkMetal(target.m_dispProfMons))
		{
			return(false);
		}
		return(target.m_dispProfSpecies.m_tribe == tgTribe);
	}

	/// <summary>
	/// True for the eight tribe ids plus ZANGEKI_METAL, and false for every other id.
	/// </summary>
	public static bool  isZangekiTribe(int id)
	{
		switch (id)
		{
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_DRAGON:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_BIRD:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_BEAST:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_NATURE:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_AMORPHA:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_UNDEAD:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_SPIRIT:
		case (int)Const.AbilityEffect.ZANGEKI_TRIBE_DEMON:
		case (int)Const.AbilityEffect.ZANGEKI_METAL:
			return(true);
		}
		return(false);
	}
}
