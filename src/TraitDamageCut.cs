/*
 * Caps incoming damage at a per-trait limit and plays the trait's effect afterward.
 * calcDamageLimit runs after the damage value is final and stores the skill that caused it. When
 * _checkValid accepts the hit and the value exceeds m_damageLimit, it lowers the value to the
 * limit. haveDamageEnd then tests the same hit against the stored skill for the timing notices and
 * clears it, so the two calls must come in that order for each hit.
 */
using System.Collections;

/// <summary>
/// ダメージカットの計算
/// </summary>
public class TraitDamageCut : TraitBase
{
    /// <summary>
    /// Skill of the current hit; null means no skill, which only trait ids 298 and 299 can accept.
    /// </summary>
    private AbilityParam	_skill	= null;
	
    public TraitDamageCut( int traitId , BattleMonster mons ) : base(traitId , mons) {
		
    }
    
	public override void release() {
        base.release();
    }
	
	//------------------------------------------------
	
	
	protected bool _checkSuccessTrait(DamageInfo dmg)
	{
		if (_checkValid(dmg))
		{
			// Example: with a limit of 100, a value of 250 becomes 100, while a value of 100 or
			// less is left as is.
			return dmg.m_value > m_param.m_damageLimit;
		}
		return false;
	}
	
	//----------------------------------------------------
	// ダメージ計算後（固定でも乱数でも）増減率もかけ終わった後
	//----------------------------------------------------
	public override DamageInfo calcDamageLimit(DamageInfo dmg , AbilityParam skill  ) {
		
		_skill = skill;
		
		if ( !_checkExecute() ) { return dmg; }
		
		// ダメージ上限を決める
		if (_checkSuccessTrait(dmg))
		{
			dmg.m_value = m_param.m_damageLimit;
		}
		
		// Reported for every executed check outside simulation, even when the value was not
		// lowered.
		if ( !_mons.m_manager.m_battleParam.m_bCalcSimulate ) 
		{
			// ダメージカットが発動した
			_mons.executeTrait( m_id ,dmg.m_attackMonsterId );
		}
		
		return dmg;
	}
	
	//------------------------------------------------
	
	private bool _checkValid(DamageInfo dmg)
	{
		bool ret = false;
		if (m_id == 298) {
			// A hit without a skill passes only with the matching condition id and a trait resist
			// list that contains 20.
			if (_skill == null && dmg.m_conditionId == 1) {
				 ret = _checkResist(new ArrayList(new int[] { 20 }));
			}
		}
		else if (m_id == 299) {
			if (_skill == null && dmg.m_conditionId == 2) {
				ret = _checkResist(new ArrayList(new int[] { 20 }));
			}
		}
		else if (_skill == null) {
			ret = false;
		}
		else if (m_id == 300) {
			ret = SkillZangekiTribe.isZangekiTribe(_skill.m_id);
		}
		else if (m_id == 296) {
			ret = _skill.m_id == 33;
		}
		else if (m_id == 297) {
			ret = _skill.m_id == 34;
		}
		else {
			// Default rule: the hit passes if any resist id of the skill also appears in the
			// trait's list.
			ret = _checkResist(_skill.m_aResist);
		}
		return ret;
	}

		private bool _checkResist(ArrayList aResist) 
		{
			
			//属性の条件
			foreach (int attrId in aResist) {
				
				if (attrId == -1) { continue; }
				
				//あり得る属性と攻撃属性
				foreach ( int pictId in m_param.m_aResist ) {
					
					// Entries of -1 are skipped on both sides, so they never match each other.
					if (pictId == -1) { continue; }
					
					if (attrId == pictId) {
						return true;
					}
				}
			}
			return false;
		}
	
	public override void haveDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		if (_checkValid(damageInfo))
		{
			notifyStartTiming();
			notifyHitTiming();
		}
		
		// Reset so the next hit does not reuse this skill.
		_skill = null;
	}
	
	
}
