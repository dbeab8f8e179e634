/// <summary>
/// LPが０になった時、発動する、テンション変化
/// </summary>
public class TraitDyingTenshion : TraitBase
{
    /// <summary>
    /// True once the tension boost has fired this battle; battleStart clears it.
    /// </summary>
    private bool		_bUse;
	
    public TraitDyingTenshion( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_bUse=false;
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
	
	/// <summary>
	/// Passes only while the monster is still targetable, at HP caution level 3, and not yet used
	/// this battle.
	/// </summary>
	protected bool _checkTraitSuccess() 
	{
        // 確定
        {
            // ０　LPが「死亡中」
            bool bRet = _mons.m_bTargettableAliveAction && _mons.m_status.calcHpCautition() == 3;
			bRet = bRet && (!_bUse);
			
			return bRet;
        }
	}
	
	public override void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo damageInfo){
		// Slip damage can trigger the boost just as direct damage does.
		_damageEnd(fromMons, damageInfo);
	}
	
	private void _damageEnd( BattleMonster fromMons , DamageInfo damageInfo ) {
		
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
			
			// 「テンション」が最大値まで上昇する
			_mons.addTension(Config.TENSION_UP_VAL_MAX);

			// Set after the timing notices, the report and the rise to Config.TENSION_UP_VAL_MAX,
			// so later hits this battle are refused.
			_bUse = true;
		}
		
	}

}
