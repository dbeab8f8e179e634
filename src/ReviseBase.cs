/*
 * Defines the damage-correction steps that ReviseHelper classes can chain. ReviseBase exposes
 * reviseDamage, which passes straight to the virtual _reviseDamageCore; the base version returns
 * the record unchanged. The subclasses store their inputs through setParam and restore defaults in
 * reset. In _reviseDamageCore, most of them find the defender by dmg.m_defenceMonsterId through
 * the attacker's manager, then adjust the DamageInfo's value or flags and return it. The steps
 * cover resistance, skill criticals, slayer, parade rules, tension, traits, equipment and metal
 * bodies.
 */
using UnityEngine;
using System.Collections;

// ========================================================================================
// ReviseBase
// ========================================================================================
/** 補正の基底クラス */
public class ReviseBase : IReviseDamage
{	
	/** コンストラクタ */
	public ReviseBase(){ }
    /** リセット */
	public virtual void reset(){ }
    /** ダメージ補正開始 */
	public DamageInfo reviseDamage( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
	{
		// A non-virtual entry point, so subclasses change behaviour only through
		// _reviseDamageCore.
		return _reviseDamageCore( dmg, fromMons, random, info );
	}
    /** ダメージ計算 */
    protected virtual DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
        return dmg;
    }
}
// ========================================================================================
// ReviseResist
// ========================================================================================
/**
 * へんか or 属性耐性の補正
 */
public class ReviseResist : ReviseBase
{
	protected SkillParam _skill;
	protected int _resistType;
    protected int _resistId;
    
    /** コンストラクタ */
	public ReviseResist(){ setParam( null, -1, -1 ); }
    /** パラメータのセット */
	public void setParam( SkillParam skill, int resistType, int resistId )
    {
		_skill = skill;
		_resistType = resistType;
		_resistId = resistId;
	}
    /** リセット */
	public override void reset()
    { 
		base.reset();
		setParam( null, -1, -1 );
	}
    /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
	{
		// Zero damage skips this step entirely, leaving m_resist, m_resistId and
		// m_resistDamageRatio untouched.
		if( dmg.m_value == 0 ){
			return dmg;
		}
		
		// _skill must be set before this runs. A reflect type of 1 forces resist type 1, type 2
		// also marks the record as type 6, and 3 or above collapses to 1. The forced value is
		// stored in _resistType and persists until setParam or reset is called.
		if( _skill.m_reflectType == 1 ){
			_resistType = 1;
		}
		else if( _resistType == 2 ){
			dmg.m_type = 6;
		}
		else if( _resistType >= 3 ){
			_resistType = 1;
		}
		
		// Example: 100 damage with ratio 0.5 gives 50. With ratio 0.004 it rounds to 0 and is
		// clamped up to 1, so only a ratio of exactly 0 nullifies damage.
		float resistRatio = SkillTable.getDamageResistRatio( _resistType );
		dmg.m_resistDamageRatio = resistRatio;
        if( resistRatio == 0 ){
			dmg.m_value = 0;
		}
		else{
			dmg.m_value = ZnUtils.limit( AScomp.toInt(Mathf.Round( AScomp.toFloat(dmg.m_value) * resistRatio )), 1, 999999 );
		}
		dmg.m_resist = _resistType;
		dmg.m_resistId = _resistId;
		return dmg;
    }
}
// ========================================================================================
// ReviseSkillCritical
// ========================================================================================
/**
 * スキルのクリティカル補正
 */
public class ReviseSkillCritical : ReviseBase
{
	protected SkillBase _skill;
    protected bool _bCritical;
    
    /** コンストラクタ */
    public ReviseSkillCritical(){ setParam( null, false ); }
    /** パラメータのセット */
    public void setParam( SkillBase skill, bool bCritital )
    {
        _skill = skill;
		_bCritical = bCritital;
    }
    /** リセット */
    public override void reset()
    {
        base.reset();
		setParam( null, false );
    }
	/** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		// The skill is told the critical outcome on every call, even when no critical multiplier
		// is applied.
		_skill.setCritical( _bCritical );

    	// かいしんディフェンス
    	if( !_bCritical ){
    		return dmg;
    	}
    	BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );
    	// Category 2 skills bypass the defender's critical guard; otherwise a guarded critical
    	// deals 0 and is not marked critical. Example: 40 damage with m_critical 1.5 becomes 60.
    	if( _skill.m_skillParam.m_category != 2 && targetMons.checkKaishinGuard() ) {
    		dmg.m_value = 0; // 会心ガード
    	}
    	else {
    		dmg.m_value = AScomp.toInt(dmg.m_value * _skill.m_skillParam.m_critical);
    		dmg.m_bCritical = true;
    	}
		return dmg;
    }
}
// ========================================================================================
// ReviseSlayer
// ========================================================================================
/**
 * スレイヤーの補正
 */
public class ReviseSlayer : ReviseBase
{
    /** コンストラクタ */
	public ReviseSlayer(){ setParam(); }
    /** パラメータのセット */
	public void setParam()
    { 
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam();
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );
		
		// スレイヤー
		dmg = fromMons.m_manager.m_battleParam.m_SlayerMonster.calcSlayerDamage( dmg, fromMons, targetMons );
		return dmg;
    }
}
// ========================================================================================
// ReviseParadeRule
// ========================================================================================
/**
 * パレードルールの補正
 */
public class ReviseParadeRule : ReviseBase
{
	protected SkillParam _skill;
    
    /** コンストラクタ */
	public ReviseParadeRule(){ setParam( null ); }
    /** パラメータのセット */
	public void setParam( SkillParam skill )
    { 
		_skill = skill;
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam( null );
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		// With no skill set, the physical rule applies, so a null skill stands for a normal
		// attack.
		if( _skill == null ){
			dmg.m_value = fromMons.m_manager.m_battleParam.m_paradeRule.calcPhysicalDamage( dmg.m_value );
		}
		else{
			dmg.m_value = fromMons.m_manager.m_battleParam.m_paradeRule.calcSkillDamage( _skill, dmg.m_value );
		}
		return dmg;
    }
}
// ========================================================================================
// ReviseTension
// ========================================================================================
/**
 * テンション値の補正
 */
public class ReviseTension : ReviseBase
{
	protected int _tension;
	protected SkillParam _skill;
    
    /** コンストラクタ */
	public ReviseTension(){ setParam( 0, null ); }
    /** パラメータのセット */
	public void setParam( int tension, SkillParam skill )
    { 
		_tension = tension;
		_skill = skill;
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam( 0, null );
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		bool bValidTension = true;

		// May be null. The metal-body check guards against that, and the skill check does not use
		// the defender.
		BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );

		// メタルボディでテンション値は影響を受けない
 		if( targetMons != null && targetMons.hasMetalBodyTrait() ){
 			bValidTension = false;
 		}
 		// 特定のスキルはテンション値の影響を受けない
 		else if( _skill != null ){
 			// A skill of category 3 with damage type 3 ignores tension.
 			bValidTension = !(_skill.m_category == 3 && _skill.m_damageType == 3);
 		}

		// Tension 0 or zero damage leaves the value alone. Tension n reads row n-1 of
		// Config.A_TENSION_UP_DATA and multiplies by its mag; for example, 50 damage with mag 1.7
		// gives 85, clamped to 0..999999.
		if( bValidTension && dmg.m_value != 0 && _tension > 0 ){
			Hashtable tensionInfo = Config.A_TENSION_UP_DATA[ _tension-1 ] as Hashtable;
			if( tensionInfo != null ){
				dmg.m_value = ZnUtils.limit( AScomp.toInt( Mathf.Round(dmg.m_value* AScomp.toFloat( tensionInfo[ "mag" ] ) ) ), 0, 999999 );
			}
		}
		
		// Recorded even when the multiplier was skipped, so the record holds the configured
		// tension, not whether it was applied.
		dmg.m_tension		= _tension;
		return dmg;
    }
}
// ========================================================================================
// ReviseTrait
// ========================================================================================
/**
 * 特徴の補正
 */
public class ReviseTrait : ReviseBase
{
	protected AbilityParam _ability;
 
    /** コンストラクタ */
	public ReviseTrait(){ setParam(null); }
    /** パラメータのセット */
	public void setParam( AbilityParam ability )
    {
		_ability = ability;
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam(null);
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
        BattleAbilityManager abilityManager = fromMons.m_abilityManager;
		BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );
		
		// A null ability selects the normal-attack pair. Either way the offence correction runs
		// before the defence correction, so the defence step sees the offence-adjusted record.
		if( _ability == null ){
			dmg = abilityManager.reviseTraitOffenceNormalAttack( dmg, targetMons );
			dmg = abilityManager.reviseTraitDefenceNormalAttack( dmg, targetMons );
		}
		else{
			dmg = abilityManager.reviseTraitOffenceAbility( dmg, targetMons, _ability );
			dmg = abilityManager.reviseTraitDefenceAbility( dmg, targetMons, _ability );
		}
		return dmg;
    }
}
// ========================================================================================
// ReviseEquip
// ========================================================================================
/**
 * 装備の補正
 */
public class ReviseEquip : ReviseBase
{
	protected AbilityParam _ability;
 
    /** コンストラクタ */
	public ReviseEquip(){ setParam(null); }
    /** パラメータのセット */
	public void setParam( AbilityParam ability )
    {
		_ability = ability;
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam(null);
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );
		// The damage cut comes from the defender's equipment, not the attacker's, and _ability may
		// be null here.
		dmg = targetMons.m_profMons.m_equipStatus.calcEquipDamageCut( dmg, _ability );
		return dmg;
    }
}
// ========================================================================================
// ReviseMetalBody
// ========================================================================================
/**
 * メタルボディの補正
 */
public class ReviseMetalBody : ReviseBase
{
	protected SkillParam _skill;
 
    /** コンストラクタ */
	public ReviseMetalBody(){ setParam(null); }
    /** パラメータのセット */
	public void setParam( SkillParam skill )
	{
		_skill = skill;
	}
    /** リセット */
	public override void reset()
    {
		base.reset();
		setParam(null);
	}
     /** ダメージ補正 */
    protected override DamageInfo _reviseDamageCore( DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info )
    {
		BattleMonster targetMons = fromMons.m_manager.getMonster( dmg.m_defenceMonsterId );
		// If the attacker's metal-killer check passes, the metal-body step is skipped entirely.
		// Otherwise the defender's ability manager applies it, using the skill's tribe check and
		// the result of fromMons.checkKougekiHitchu().
		if( !fromMons.checkMetalKiller( dmg, targetMons ) ){
			dmg = targetMons.m_abilityManager.calcMetalBodyDamage( dmg, SkillZangekiTribe.checkTribeMetal( targetMons, _skill ), fromMons.checkKougekiHitchu() );
		}
		return dmg;
    }
}
