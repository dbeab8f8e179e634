/*
 * Builds damage records for status conditions that tick on the monster carrying them.
 * CalcDamageCondition sets that monster as both attacker and target, looks up the condition's
 * ConditionData, and tags the record with the condition ID and root 2. The poison subclass derives
 * HP loss from a percentage of max HP, while the Rehoimi subclass derives healing from max HP
 * divided by the data's power. Each subclass creates its own correction helper through
 * _createRevise, feeds it the condition data in setParamCondition, and runs the base record
 * through it in calcDamage.
 */
using UnityEngine;


// ========================================================================================
// CalcDamageCondition
/** 状態異常のダメージ計算 */
// ========================================================================================
public class CalcDamageCondition : CalcDamageBase
{
	protected Condition _condition;
	protected ConditionData _data;

	protected Condition m_condition		{ get{ return _condition; } set { _condition = value; } }		// ダメージ付与のおおもと
	protected ConditionData m_data		{ get{ return _data; } set { _data = value; } }					// condition.Conditionの情報

	/** コンストラクタ */
	public CalcDamageCondition()
	{
		m_condition = null;
		m_data = null;
	}

	/// 削除
	public override void release()
	{
	    base.release();
	}

	/** パラメータのセット */
	public virtual void setParamCondition( BattleMonster mons, Condition condition )
	{
        // Passes tension 0, critical type -1, no reflect skill and no hit result. condition must
        // be non-null because its ID is read immediately.
        _setParamBase( mons, mons, 0, -1, -1, null );
        m_condition = condition;
        m_data = ConditionDataManager.getInstance().getConditionData( m_condition.m_id );
	}
    
    /** ダメージ計算 */
	public override DamageInfo calcDamage()
	{
		// Both monster IDs are the owner's, so the damage applies to the monster that carries the
		// condition.
		_dmg = new DamageInfo( m_fromMons.m_uniqId, m_fromMons.m_uniqId, 0, 0, 0 );
		_dmg.m_conditionId = m_condition.m_id;
		_dmg.m_root = 2;
		return _dmg;
	}

}
// ========================================================================================
// CalcDamageConditionPoison
/** どく
ターン経過でHPを削る */
// ========================================================================================
public class CalcDamageConditionPoison : CalcDamageCondition
{
	public CalcDamageConditionPoison()
	{

	}
	/** 補正 */
	protected ReviseHelperConditionPoison m_calcRevise
	{ 
		// Casts the helper created by _createRevise; the override below creates it as this type.
		get{ return _calcRevise as ReviseHelperConditionPoison; } 
	}
	/// 削除
	public override void release()
	{
	    base.release();
	}
	/** 補正の作成 */
	protected override void _createRevise()
	{
		_calcRevise = new ReviseHelperConditionPoison();
	}
	/** パラメータのセット */
	public override void setParamCondition( BattleMonster mons, Condition condition )
	{
        base.setParamCondition( mons, condition );

		// The helper receives its own lookup of the same ConditionData that the base class stored
		// in m_data.
		m_calcRevise.setParam(  ConditionDataManager.getInstance().getConditionData( condition.m_id ) );
	}
    
    /** ダメージ計算 */
	public override DamageInfo calcDamage()
	{
		base.calcDamage();
		int damage = 1;
		// IDs 1 and 2 share one formula, and any other ID leaves damage at 1. Example: m_hpMax 200
		// with m_power 10 gives 20, and the result is never below 1.
		switch( m_condition.m_id )
		{
            case 1:
    		damage = ZnUtils.limit( AScomp.toInt(m_targetMons.m_hpMax * m_data.m_power / 100), 1, 999999 );
    		break;

            case 2:
    		damage = ZnUtils.limit( AScomp.toInt(m_targetMons.m_hpMax * m_data.m_power / 100), 1, 999999 );
    		break;
    	}
		_dmg.m_bSlipDamage = true;		// HPスリップ表示を行う	
		_dmg.m_value = damage;
        _dmg = m_calcRevise.reviseDamage( _dmg, m_fromMons, _random, _hitResultInfo );
        // In tutorial battles, a player-side target keeps at least 1 HP: with m_hp 15 and damage
        // 20, the value drops to 14.
        if( m_targetMons.m_manager.m_bTutorialBattleMode && m_targetMons.m_bDivPlayer ) {
            _dmg.m_value = ZnUtils.min( _dmg.m_value, m_targetMons.m_hp-1 );
        }

		return _dmg;
	}
    
}
// ========================================================================================
// CalcDamageConditionRehoimi
/** リホイミ 
ターン経過でHP回復 */
// ========================================================================================
public class CalcDamageConditionRehoimi : CalcDamageCondition
{
	public CalcDamageConditionRehoimi()
	{

	}
	/** 補正 */
	protected ReviseHelperConditionRehoimi m_calcRevise
	{ 
		get{ return _calcRevise as ReviseHelperConditionRehoimi; } 
	}
	/// 削除
	public override void release()
	{
	    base.release();
	}
	/** 補正の作成 */
	protected override void _createRevise()
	{
		_calcRevise = new ReviseHelperConditionRehoimi();
	}
	/** パラメータのセット */
	public override void setParamCondition( BattleMonster mons, Condition condition )
	{
        base.setParamCondition( mons, condition );
		m_calcRevise.setParam(  ConditionDataManager.getInstance().getConditionData( condition.m_id ) );
	}
    /** ダメージ計算 */
	public override DamageInfo calcDamage()
	{
		base.calcDamage();
        _dmg.m_type = 1;//回復
		_dmg.m_useSkillId = 65;
		// Example: m_hpMax 200 with m_power 8 heals 25, with a minimum of 1. Here m_power is a
		// divisor, not a percentage.
		_dmg.m_value = ZnUtils.limit( AScomp.toInt(m_targetMons.m_hpMax / _data.m_power ), 1, 999999 );
        _dmg = m_calcRevise.reviseDamage( _dmg, m_fromMons, _random, _hitResultInfo );
		// Healing is trimmed to the missing HP after correction: at m_hp 190 of 200, 25 healing is
		// reported as 10.
		if( m_targetMons.m_hp + _dmg.m_value > m_targetMons.m_hpMax ) {
			_dmg.m_value = m_targetMons.m_hpMax - m_targetMons.m_hp;
		}
		return _dmg;
	}
}
