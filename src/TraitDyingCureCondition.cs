/*
 * Fires once per battle when direct or slip damage leaves the monster at HP caution level 3 while
 * still targetable. It notifies the timings, reports the trigger outside simulation and removes
 * every condition that ConditionDataManager lists as bad. _bUse blocks reuse until battleStart
 * clears it.
 */
using System.Collections;

/// <summary>
/// LPが０になった時、発動する状態異常回復
/// </summary>
public class TraitDyingCureCondition : TraitBase
{
    /// <summary>
    /// True once the trait has fired in this battle.
    /// </summary>
    private bool		_bUse;
	
    public TraitDyingCureCondition( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_bUse = false;
   }

	public override void release() {
        base.release();
    }
	
	//------------------------------------------------
	
	public override void battleStart(){
		_bUse = false;
		base.battleStart();
	}
	
	public override void haveDamageEnd(BattleMonster fromMons, DamageInfo damageInfo) {
		_damageEnd(fromMons, damageInfo);
	}
	
	public override void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo damageInfo){
		_damageEnd(fromMons, damageInfo);
	}
	
	protected bool _checkTraitSuccess() 
	{
		// 確定
		{
			// ０　LPが「死亡中」
			_bSuccess = _mons.m_bTargettableAliveAction && _mons.m_status.calcHpCautition() == 3;
			// A second lethal hit in the same battle fails here.
			_bSuccess = _bSuccess && (!_bUse);
		}
		
		return _bSuccess;
	}
	
	private void _damageEnd( BattleMonster fromMons , DamageInfo damageInfo) {
		
		// Direct and slip damage both end here. The timing notices, the report and the removal of
		// the copied bad-condition list run in that order.
		if ( _checkExecute()
		     && _checkTraitSuccess()
		     )
		{
			notifyStartTiming();
			notifyHitTiming();
			
			if (_bSuccess) 
			{
				if ( !_mons.m_manager.m_battleParam.m_bCalcSimulate ) {
					
					// 発動した
					_mons.executeTrait( m_id , _mons.m_uniqId );
				}
			}
			
			// 治療
			//（自分に悪影響のコンディションを解除）
			_mons.removeConditionByArray(new ArrayList(ConditionDataManager.getInstance().getBadConditionArray()));
			
			// Set last, so any later hit in this battle fails the check.
			_bUse = true;
		}
		
	}
	

}
