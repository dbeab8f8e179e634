/*
 * Computes a DamageInfo for one attacker and one defender. A caller first sets the participants,
 * tension, critical type, reflect skill ID and hit result through _setParamBase or
 * _setSimulationParamBase, then calls calcDamage or simulationDamage. _createDamageInfo builds the
 * record, and _calcBaseDamage fills in its value by choosing either the critical or the normal
 * physical formula. The simulation flag replaces every random draw with a fixed value. The
 * constructor calls the virtual _createRevise, so subclasses supply their own correction helper,
 * which release frees.
 */
using UnityEngine;

public class CalcDamageBase
{
    protected DamageInfo	_dmg;						// 出力
	protected ReviseHelperBase	_calcRevise;		// 補正
	protected ZnRandom	_random;					// ランダム
    
    protected BattleMonster _fromMons;				// こうげき者
	protected BattleMonster _targetMons;			// ぼうぎょ者
	protected int		_tension;					// テンション値
    protected int _criticalType;				// クリティカル
	protected int		_reflectId;					// はねかえすスキルのID
	protected bool		m_bSimulation;				// シミュレーションフラグ
	protected HitResultInfo	_hitResultInfo;			// ヒット判定の結果
	
	/** コンストラクタ */
	public CalcDamageBase()
	{
        // These assignments go through the public properties into the protected fields.
        // _createRevise runs last, and because it is virtual, a subclass override executes before
        // that subclass's own constructor body.
        m_fromMons = null;
		m_targetMons = null;
		m_tension = 0;
        m_criticalType = -1;
		m_reflectId = -1;
		m_bSimulation = false;
		_random = null;
		_dmg = null;
		_hitResultInfo = null;
		_createRevise();
	}
    
    /** ダメージ情報 */
    public DamageInfo m_dmg{ get{ return _dmg; } }
    /** こうげき者 */
    public BattleMonster m_fromMons
    {
        get { return _fromMons; }
        set { _fromMons = value; }
    }
    /** ぼうぎょ者 */
    public BattleMonster m_targetMons
    {
        get { return _targetMons; }
        set { _targetMons = value; }
    }
    /** テンション値0〜4 */
	public int m_tension
	{
        get { return _tension; }
        set { _tension = value; }
	}
    
    /** クリティカルタイプ */
    public int m_criticalType
    {
        get { return _criticalType; }
        set { _criticalType = value; }
    }
    /** はね返すスキルのID(-1はそんな感じのスキルがない) */
    public int m_reflectId
    {
        get { return _reflectId; }
        set { _reflectId = value; }
    }
    /** はね返すスキルある？ */
	protected bool m_bReflect{ get{ return m_reflectId != -1 ? true : false; } }
	
    /** 削除 */
    public virtual void release()
    {
		// 補正の削除
		if( _calcRevise != null ){
			_calcRevise.release();
			_calcRevise = null;
		}
    }
	
	/** 補正の作成 */
	protected virtual void _createRevise()
	{
		_calcRevise = new ReviseHelperBase();
	}
    /** パラメータのセット */
    protected void _setParamBase( BattleMonster fromMons, BattleMonster targetMons, int tension, int criticalType, int reflectId,
                                   HitResultInfo info )
    {
        m_fromMons = fromMons;
        m_targetMons = targetMons;
        m_tension = tension;
        m_criticalType = criticalType;
        m_reflectId = reflectId;
        m_bSimulation = false;
        _hitResultInfo = info;
        
		// A new ZnRandom is created on every call to _setParamBase, so each parameter set gets its
		// own generator instance.
		_random	= new ZnRandom();
	}
    
    /** パラメータのセット/シミュレーション */
    protected void _setSimulationParamBase( BattleMonster fromMons, BattleMonster targetMons, int tension )
    {
        // Simulation always uses critical type 2, no reflect skill and no hit result. The flag is
        // raised after _setParamBase because that method clears it.
        _setParamBase( fromMons, targetMons, tension, 2, -1, null );
        m_bSimulation = true;
    }
    
    /** ダメージ計算 */
    public virtual DamageInfo calcDamage()
	{
		return _createDamageInfo();
	}
    protected virtual DamageInfo _createDamageInfo()
	{
		// Requires m_fromMons and m_targetMons to be set. The value fields start at zero and are
		// filled in by later steps.
		_dmg = new DamageInfo( m_fromMons.m_uniqId, m_targetMons.m_uniqId, 0, 0, 0  );
		_dmg.m_bSimulation = m_bSimulation;
		_dmg.m_reflectId = m_reflectId;
		_dmg.m_criticalType = m_criticalType;
		return _dmg;
	}
	
	/** ダメージシミュレーション */
	public virtual DamageInfo simulationDamage()
	{
		return _createDamageInfo();
	}
    
    protected virtual int _calcBaseDamage( float mag )
    {
		bool bCritical = HitInfoHelper.getInstance().checkCritical( m_fromMons, null, m_criticalType, _getCriticalMag(), false );
		// A critical blocked by the defender's guard yields zero damage and returns before
		// m_bCritical is set, so the record is not marked critical.
		if( bCritical && m_targetMons.checkKaishinGuard() ){	// 会心ガード
			// クリティカル不発
			_dmg.m_value = 0;
			return _dmg.m_value;
		}
		_dmg.m_bCritical = bCritical;
		if( bCritical ){
			// クリティカル
			_calcPhysicalDamageCritical();
		}
		else{
			// その他
			_calcPhysicalDamageNormal(mag);
		}
		return _dmg.m_value;
    }
	/** 通常ダメージ計算 */
	protected void _calcPhysicalDamageNormal( float mag )
	{
		int			D = 0;
		int			P = m_fromMons.m_status.m_atk;				// こうげき者の「けんげき」能力値
		int			T = m_targetMons.m_status.m_def;			// ぼうぎょ者の「ぼうぎょ」能力値
		// Example: P=100 and T=60 give (100-30)/2 = 35, dmage16 = 6 and dmageVar = 2. In
		// simulation D = 35; otherwise D is 35 plus getRange16(0,4)-2 plus getRange16(0,2)-1. With
		// mag 1.5, 35 becomes Ceil(52.5) = 53.
		int			dmage = (P - AScomp.toInt(T/2))/2;
		int			dmage16 = P/16;					//  P / 16(小数点以下切り捨て)
		int			dmageVar = AScomp.toInt( dmage/16 );
		
		// シミュレーションならランダムを考慮しない、固定ダメージを計算
		if( dmage <= 0 ){
			D = m_bSimulation ? 1 : _random.getRange16( 0, 1 );
		}
		else if( dmage <= dmage16 ){
			D = m_bSimulation ? dmage16 : _random.getRange16( 0, dmage16 );
		}
		else{
			if( m_bSimulation ){
				D  = dmage;
			}
			else{
				D = dmage + (_random.getRange16( 0, dmageVar*2 ) - dmageVar ) + (_random.getRange16( 0, 2) - 1);
			}
		}
		D = ZnUtils.limit( AScomp.toInt(Mathf.Ceil( D * mag )), 0, 999999 );
		_dmg.m_value = D;
		_dmg.m_damageMag = mag;
	}
	/** クリティカルダメージ計算 */
	protected void _calcPhysicalDamageCritical()
    {
        // Critical damage ignores defence and the mag passed to _calcBaseDamage. Outside
        // simulation, attack is shifted by getRange16(0, atk/10) - atk/20; for example, atk 100
        // adds a draw from getRange16(0,10) minus 5.
        int			attack	= m_fromMons.m_status.m_atk;				// こうげき者の「けんげき」能力値
		
		if( !m_bSimulation ){
			attack += _random.getRange16( 0, m_fromMons.m_status.m_atk/10 ) - m_fromMons.m_status.m_atk/20;
		}
        _dmg.m_value = attack;
		_dmg.m_bCritical = true;
    }
    
	/** クリティカル倍率 */
	protected virtual float _getCriticalMag()
	{
		// Passed as the multiplier to the critical check; subclasses can override it to supply a
		// different value.
		return 1.0f;
	}
}
