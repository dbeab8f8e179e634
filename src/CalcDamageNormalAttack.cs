/*
 * Computes normal-attack damage. Parameters are set along with the attacker's combo count and an
 * attack ratio, and the base physical damage is computed using that ratio as the multiplier. The
 * ReviseHelperNormalAttack helper then corrects the result, which is split across the combo hits.
 * The simulation variant runs the same pipeline with fixed values.
 */
using UnityEngine;

// ========================================================================================
// CalcDamageNormalAttack
/** 通常攻撃のダメージ計算 */
// ========================================================================================
public class CalcDamageNormalAttack : CalcDamageBase
{
	protected int				_totalComboNum;	// コンボ数
	protected float				_ratio;			// 攻撃力倍率
    
    /** コンストラクタ */
	public CalcDamageNormalAttack()
	{
		m_totalComboNum = 1;
		_ratio = 1.0f;
	}
    /** コンボ数 */
	public int m_totalComboNum
	{
        get{ return _totalComboNum; }
        set{ _totalComboNum = value; }
	}
    /** 倍率 */
	public float m_ratio{
        get{ return _ratio; }
        set{ _ratio = value; }
    }
	/// 削除
	public override void release(){
		base.release();
	}
	/** 補正の作成 */
	protected override void _createRevise()
	{
		_calcRevise = new ReviseHelperNormalAttack();
	}
	ReviseHelperNormalAttack m_calcRevise
	{ 
		get{ return _calcRevise as ReviseHelperNormalAttack; }
	}

	/** パラメータのセット */
	public void setParamNormalAttack( BattleMonster fromMons, BattleMonster targetMons, int tension, int criticalType, float ratio, int reflectId )
	{
        _setParamBase( fromMons, targetMons, tension, criticalType, reflectId, null );
		// Read from the attacker at set time, so combo changes made after this call are not seen.
		m_totalComboNum = m_fromMons.m_numCombo;
		m_ratio = ratio;
		
		m_calcRevise.setParam( tension );
	}
	
	/** パラメータのセット/シミュレーション用 */
	public void setSimulationParamNormalAttack( BattleMonster fromMons, BattleMonster targetMons, float ratio, int tension )
	{
		setParamNormalAttack( fromMons, targetMons, tension, 2, ratio, -1 );
		// Set after setParamNormalAttack because _setParamBase clears the flag.
		m_bSimulation = true;
	}

    /** ダメージ計算 */
	public override DamageInfo calcDamage()
	{
		_dmg = _createDamageInfo();
		// Keeps the pre-correction value; _calcBaseDamage also writes it into m_value for the
		// helper to correct.
		_dmg.m_baseDamage = _calcBaseDamage( m_ratio );
		_dmg = m_calcRevise.reviseDamage( _dmg, m_fromMons, _random, _hitResultInfo );
		// コンボの場合は、総ダメージをコンボ数で割る
		if( _dmg.m_value > 0 && m_totalComboNum > 1 ){
			_dmg.m_value = ZnUtils.limit( AScomp.toInt(Mathf.Round( (float)(_dmg.m_value / m_totalComboNum) )), 1, 999999 );
		}
		return _dmg;
	}
	
	/** ダメージシミュレーション */
	public override DamageInfo simulationDamage() { return calcDamage(); }
}
