/*
 * Decides and replays a counter against the monster that just dealt damage. haveDamageEnd checks
 * the attack type, rolls success and records the attacker's id. On success it either builds a list
 * of condition ids to inflict or, when the trait's resist list holds 21, deals an MP-based counter
 * at once, and it reports the trigger through executeTrait. execute later plays the recorded
 * result and can pack it into a Hashtable; executeParam restores such a Hashtable and plays it the
 * same way, so all three share _bSuccess, _fromMonsId and _aCondition.
 */
using System.Collections;
using UnityEngine;

// counterの反撃判定処理
public class TraitCounterAttack : TraitBase
{

	/// <summary>
	/// Unique id of the attacker, -1 until a hit is handled; _executeCore uses it to look the
	/// attacker up again.
	/// </summary>
	protected int				_fromMonsId;
	/// <summary>
	/// Condition ids to inflict, one entry per application; null when no list was built.
	/// </summary>
	protected	ArrayList		_aCondition;
	
    public TraitCounterAttack( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_bSuccess = false;
		_fromMonsId = -1;
		_aCondition = null;
   }
	
	protected override void _createCalcDamageObj()
	{
		// Only trait id 205 gets its own damage calculator here, and _calcDamageMp calls whatever
		// _calcDmgObj holds.
		if (m_id == 205) {
			_calcDmgObj = new CalcDamageTraitMahotora();
		}
	}

	public override Hashtable execute( bool bCreateHash = false )
	{

		_executeCore();

		if ( bCreateHash )
		{
			Hashtable info = new Hashtable();

			info["bSuccess"] = _bSuccess;
			info["fromMonsId"] = _fromMonsId;

			// The key is left out when there is no list, and executeParam reads a missing key as
			// null.
			if (_aCondition != null) 
			{
				info["aCondition"] = _aCondition;
			}

			return info;
		}

		return null;
	}


	public override void executeParam( Hashtable info ) {

		_bSuccess	= AScomp.toBoolean(info["bSuccess"]);
		_fromMonsId	= AScomp.toInt(info["fromMonsId"]);
		// Cleared first so that a Hashtable without the key cannot leave the list from an earlier
		// hit in place.
		_aCondition = null;

		if ( info.ContainsKey("aCondition") ) 
		{
			_aCondition = info["aCondition"] as ArrayList;
		}
		
		_executeCore();
	}

	protected void _executeCore()
	{

		notifyStartTiming();

		// The start timing is notified even on failure; the hit timing and the conditions follow
		// only on success.
		if (!_bSuccess) return;

		notifyHitTiming();
		
		if (_aCondition != null && _aCondition.Count > 0)
		{
			// 反撃を喰らわせたモンスターにコンディションが付与される
			BattleMonster enemy = _mons.m_manager.getMonster( _fromMonsId );
			
			// An attacker that can no longer be found by id gets nothing, and a repeated id in the
			// list applies the same condition again.
			if ( enemy!=null ) {
				foreach(int condId in _aCondition){
					enemy.addCondition(condId);
				}
			}
		}

	}
	
	//-----------------------------------------------------
	// デメージ受けた後の処理を行う
	//-----------------------------------------------------
	public override void haveDamageEnd( BattleMonster fromMons , DamageInfo damageInfo ) {
		
        if ( !_checkTraitExecute(damageInfo) ) {
			// 特性メッセージを表示しない
			return;
		}

		_bSuccess = _checkTraitSuccess(fromMons);
		_fromMonsId = fromMons.m_uniqId;

		if ( _bSuccess ) 
		{
			_doCounter(fromMons, damageInfo);
		}
		
		// Reached whether or not the counter succeeded, once the attack-type check has passed.
		_mons.executeTrait( m_id , fromMons.m_uniqId );
		
	}

	protected virtual bool _checkTraitExecute(DamageInfo dmg)
	{
		if (_checkExecute())
		{
			bool isPhysical = _isPyhisicalAttack(dmg);
			// Example: a normal attack with m_numCombo 2 fails this test and passes only if it
			// also carries a skill of hierarchy 2.
			bool isContinue = isPhysical && dmg.m_numCombo == 1;
			// 物理なら連撃じゃないときにtrue
			return isContinue || _isSkillZangekiAttack(dmg);
		}
		return false;
	}

	protected bool _checkTraitSuccess(BattleMonster fromMons)
	{
		// _checkSuccessCondition reports success as 0, and any other result counts as failure.
		return ( _checkSuccessCondition( fromMons , false ) == 0 );
	}

	protected virtual void _doCounter(BattleMonster fromMons, DamageInfo damageInfo)
	{
		if (_isMahotoraCounter()) {
			 _doMahotoraCounter(fromMons);
		}
		else {
			 _doNormalCounter(fromMons);
		}
	}

	protected void _doNormalCounter( BattleMonster fromMons )
	{
		_aCondition = new ArrayList();

		foreach( int condId in m_param.m_aConditionId ) {
			
			// Each id is repeated max(1, m_conditionPower) times: ids [a, b] with power 3 give
			// [a,a,a,b,b,b], and power 0 still gives [a,b].
			int countCond = Mathf.Max(1, m_param.m_conditionPower);
			for(int i = countCond; i > 0; --i) {
				_aCondition.Add(condId);
			}
		}
	}

	protected bool _isMahotoraCounter()
	{
		return AScomp.indexOf(m_param.m_aResist, 21) != -1;
	}

	protected virtual void _doMahotoraCounter( BattleMonster fromMons )
	{
		DamageInfo info = _calcDamageMp( fromMons );
		// A null result from the calculator skips both damage applications.
		if (info == null) {
			return;
		}
		SkillParam zangeki = SkillManager.getInstance().getSkillParam(55);
		
		fromMons.addDamage( _mons, info, info.m_tension, false, false,  zangeki.m_hierarchy, 1, true, false, false, false );
		
		// A second DamageInfo carries the same value and this trait's id. It is applied to the
		// trait owner with the attacker as source, using the same tension and hierarchy as the
		// first.
		DamageInfo info2 = new DamageInfo( fromMons.m_uniqId, _mons.m_uniqId, 3, info.m_value, 1);
		info2.m_useTraitId = m_param.m_id;
		
		_mons.addDamage( fromMons, info2, info.m_tension, false, false, zangeki.m_hierarchy, 1, true, false, false, false );
	}

	protected DamageInfo _calcDamageMp(BattleMonster fromMons)
	{
		_calcDmgObj.setParamTrait(_mons, fromMons, this, -1, 21);
		return _calcDmgObj.calcDamage();
	}

	protected virtual bool _isPyhisicalAttack(DamageInfo dmg)
	{
		return dmg.m_bNormalAttack;
	}

	protected virtual bool _isSkillZangekiAttack(DamageInfo dmg)
	{
		if (dmg.m_useSkillId == -1) {
			return false;
		}

		SkillParam skill = SkillManager.getInstance().getSkillParam (dmg.m_useSkillId);
		
		if (skill == null || skill.m_hierarchy != 2) {
			return false;
		}
		
		return true;
	}
}
