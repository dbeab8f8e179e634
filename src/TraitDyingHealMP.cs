/// <summary>
/// LPが０になった時、発動する、MP回復
/// </summary>
public class TraitDyingHealMP : TraitBase
{
    /// <summary>
    /// Set after the trait fires and cleared in battleStart, so the MP heal runs at most once per
    /// battle.
    /// </summary>
    private bool		_bUse;
    /// <summary>
    /// Last heal amount, kept after _calcHealMp returns.
    /// </summary>
    protected int		_healMp;
	
    public TraitDyingHealMP( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_bUse = false;
		_healMp = 0;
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

	/// <summary>
	/// Needs the monster to still be targetable and at HP caution level 3 after direct or slip
	/// damage, and not yet used.
	/// </summary>
	protected bool _checkTraitSuccess() 
	{
		// 確定
		{
			// ０　LPが「死亡中」
			_bSuccess = _mons.m_bTargettableAliveAction && _mons.m_status.calcHpCautition() == 3;
			_bSuccess = _bSuccess && (!_bUse);
		}
		
		return _bSuccess;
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
						
			// Recomputed on each trigger from the current max MP.
			int healMp = _calcHealMp();
			
			// Source and target are both the profile monster's id, and the value is the heal
			// amount.
			DamageInfo healMpInfo = new DamageInfo( _mons.m_profMons.m_uniqId, _mons.m_profMons.m_uniqId, 3, healMp , 3 );
			healMpInfo.m_useTraitId = _id;
			healMpInfo.m_bTrait = false;
			
			// Applied with the owner as both attacker and receiver, zero tension and hierarchy 7.
			_mons.addDamage( _mons , healMpInfo , 0 , false ,false, 7 , 1 , true, false, false, false );

			_bUse = true;
		}
		
	}
	
	protected int _calcHealMp()
	{
		// The amount is derived from m_mpmax by _calcRatioNumber and also kept in _healMp.
		_healMp = _calcRatioNumber(_mons.m_status.m_mpmax);

		return _healMp;
	}

}
