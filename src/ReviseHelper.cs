using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダメージ計算修正システム・ヘルパ共通クラス
/// </summary>
public class ReviseHelperBase {
	/// <summary>
	/// 修正インターフェース
	/// </summary>
	protected		IReviseDamage			_reviseDamage;

	/// <summary>
	/// 耐性修正
	/// </summary>
	protected		ReviseResist			_resist;
	/// <summary>
	/// 特技クリティカル補正
	/// </summary>
	protected		ReviseSkillCritical		_skillCritical;
	/// <summary>
	/// かばうキャラの決定ルール
	/// </summary>
	protected		ReviseParadeRule		_paradeRule;
	/// <summary>
	/// 災厄の盾判定
	/// </summary>
	protected		ReviseSlayer			_slayer;
	/// <summary>
	/// テンション補正
	/// </summary>
	protected		ReviseTension			_tension;
	/// <summary>
	/// 効果特性のパラメータによる修正
	/// </summary>
	protected		ReviseTrait				_trait;
	/// <summary>
	/// 装備補正
	/// </summary>
	protected		ReviseEquip				_equip;
	/// <summary>
	/// メタルボディ修正
	/// </summary>
	protected		ReviseMetalBody			_metal;
	/// <summary>
	/// ヤバい体修正
	/// </summary>
	protected		ReviseGambleBody		_gamble;
	/// <summary>
	/// アビリティツリー
	/// </summary>
	protected		RevisePassive			_passive;
	/// <summary>
	/// 状態異常
	/// </summary>
	protected		ReviseCondition			_condition;
	/// <summary>
	/// ダメージ上限
	/// </summary>
	protected		ReviseLimit				_limit;

	/// <summary>
	/// 状態異常の修正
	/// </summary>
	protected		ReviseConditionLimit	_conditionLimit;

	/// <summary>
	/// 計算クラスのリスト
	/// </summary>
	protected		List<IReviseDamage>		_aReviseList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseHelperBase() {
		_resist = null;
		_skillCritical = null;
		_paradeRule = null;
		_slayer = null;
		_tension = null;
		_trait = null;
		_equip = null;
		_metal = null;
		_gamble = null;
		_passive = null;
		_condition = null;
		_limit = null;
		_conditionLimit = null;
		_aReviseList = new List<IReviseDamage>();
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	virtual public void			release() {
	}

	/// <summary>
	/// リセット（クリア）
	/// </summary>
	/// <returns></returns>
	virtual public void			reset() {
		// Only modifiers created so far are in the list, so a reset before any setup does nothing.
		foreach(IReviseDamage	a in _aReviseList) {
			a.reset();
		}
	}

    /// <summary>
	/// 計算する
	/// </summary>
	/// <returns></returns>
	virtual public DamageInfo	reviseDamage(DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info) {
		// Modifiers run in the order they were first added to the list, and each one receives the
		// previous result. A helper's first setParam call therefore fixes the order for the life
		// of the helper.
		foreach(IReviseDamage	a in _aReviseList) {
			dmg = a.reviseDamage(dmg, fromMons, random, info);
		}
		return	dmg;
	}

	/// <summary>
	/// 耐性修正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setResit(SkillParam skill, int resistType, int resistId) {
		// Each modifier is created once and reused on later calls. Only its parameters are
		// replaced, so the list never holds duplicates.
		if(_resist == null) {
			_resist = new ReviseResist();
			_aReviseList.Add(_resist);
		}
		_resist.setParam(skill, resistType, resistId);
	}
	
	/// <summary>
	/// 特技クリティカル補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setSkillCritical(SkillBase skill) {
		if(_skillCritical == null) {
			_skillCritical = new ReviseSkillCritical();
			_aReviseList.Add(_skillCritical);
		}
		// The skill must be non-null, because its critical value is read here.
		_skillCritical.setParam(skill, skill.getCritical());
	}
	
	/// <summary>
	/// かばうキャラの決定ルールを設定
	/// </summary>
	/// <returns></returns>
	protected void		_setParadeRule(SkillParam skill) {
		if(_paradeRule == null) {
			_paradeRule = new ReviseParadeRule();
			_aReviseList.Add(_paradeRule);
		}
		_paradeRule.setParam(skill);
	}

	/// <summary>
	/// 災厄の盾を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setSlayer() {
		if(_slayer == null) {
			_slayer = new ReviseSlayer();
			_aReviseList.Add(_slayer);
		}
		_slayer.setParam();
	}

	/// <summary>
	/// テンション補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setTension(int tension, SkillParam skill) {
		if(_tension == null) {
			_tension = new ReviseTension();
			_aReviseList.Add(_tension);
		}
		_tension.setParam(tension, skill);
	}

	/// <summary>
	/// パラメータによる修正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setTrait(AbilityParam ability) {
		if(_trait == null) {
			_trait = new ReviseTrait();
			_aReviseList.Add(_trait);
		}
		_trait.setParam(ability);
	}

	/// <summary>
	/// 装備補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setEquip(AbilityParam ability) {
		if(_equip == null) {
			_equip = new ReviseEquip();
			_aReviseList.Add(_equip);
		}
		_equip.setParam(ability);
	}

	/// <summary>
	/// メタルボディを設定
	/// </summary>
	/// <returns></returns>
	protected void		_setMetal(SkillParam skill) {
		if(_metal == null) {
			_metal = new ReviseMetalBody();
			_aReviseList.Add(_metal);
		}
		_metal.setParam(skill);
	}

	/// <summary>
	/// ヤバい体を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setGamble() {
		if(_gamble == null) {
			_gamble = new ReviseGambleBody();
			_aReviseList.Add(_gamble);
		}
		_gamble.setParam();
	}
	
	/// <summary>
	/// アビリティツリーを設定
	/// </summary>
	/// <returns></returns>
	protected void		_setPassive(AbilityParam ability, ConditionData condition) {
		if(_passive == null) {
			_passive = new RevisePassive();
			_aReviseList.Add(_passive);
		}
		_passive.setParam(ability, condition);
	}
	
	/// <summary>
	/// 状態補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setCondition(AbilityParam ability) {
		if(_condition == null) {
			_condition = new ReviseCondition();
			_aReviseList.Add(_condition);
		}
		_condition.setParam(ability);
	}
	
	/// <summary>
	/// ダメージ上限補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setLimit(AbilityParam ability) {
		if(_limit == null) {
			_limit = new ReviseLimit();
			_aReviseList.Add(_limit);
		}
		_limit.setParam(ability);
	}

	/// <summary>
	/// 状態用ダメージ上限補正を設定
	/// </summary>
	/// <returns></returns>
	protected void		_setConditionLimit(ConditionData condition) {
		if(_conditionLimit == null) {
			_conditionLimit = new ReviseConditionLimit();
			_aReviseList.Add(_conditionLimit);
		}
		_conditionLimit.setParam(condition);
	}

}

/// <summary>
/// ダメージ計算修正システム・共通攻撃用ヘルパ共通クラス
/// </summary>
public class ReviseHelperNormalAttack : ReviseHelperBase {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReviseHelperNormalAttack() {
    }

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="tension">テンション</param>
	/// <returns></returns>
	public void	setParam(int tension) {
		// リセット
		reset();

		// Normal attacks have no resist or skill-critical step. Slayer runs first, and the damage
		// limit runs last after conditions.
		_setSlayer();
		// Null skill arguments mark this as a plain physical attack, which the passive step treats
		// as physical damage.
		_setParadeRule(null);
		_setTension(tension, null);
		_setTrait(null);
		_setEquip(null);
		_setMetal(null);
		_setGamble();
		_setPassive(null, null);
		_setCondition(null);
		_setLimit(null);
	}
}

/// <summary>
/// ダメージ計算修正システム・特技ヘルパ共通クラス
/// </summary>
public class ReviseHelperSkill : ReviseHelperBase {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReviseHelperSkill() {
    }

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="skill">特技</param>
	/// <param name="resist">耐性</param>
	/// <param name="tension">テンション</param>
	/// <returns></returns>
	public void	setParam(SkillBase skill, AbilityResistParam resist, int tension) {
		// リセット
		reset();

		// The resist step comes first so every later modifier works on the resisted value. skill
		// and resist must both be non-null.
		_setResit(skill.m_skillParam, resist.m_type, resist.m_id);
		_setSkillCritical(skill);
		_setSlayer();
		_setParadeRule(skill.m_skillParam);
		_setTension(tension, skill.m_skillParam);
		_setTrait(skill.m_skillParam);
		_setEquip(skill.m_skillParam);
		_setMetal(skill.m_skillParam);
		// Passing no condition makes the passive step take the ability branch rather than a
		// condition branch.
		_setPassive(skill.m_skillParam, null);
		_setCondition(skill.m_skillParam);
		_setLimit(skill.m_skillParam);
	}
}

/// <summary>
/// ダメージ計算修正システム・効果特性ヘルパ（マホトーラ）クラス
/// </summary>
public class ReviseHelperTraitMahotora : ReviseHelperBase {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReviseHelperTraitMahotora() {
    }

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="trait">効果特性</param>
	/// <returns></returns>
	public void	setParam(TraitParam trait) {
		// リセット
		reset();

		// Mahotora uses only the trait modifier and the cap, with no resist, tension or passive
		// step.
		_setTrait(trait);
		_setLimit(trait);
	}
}

/// <summary>
/// ダメージ計算修正システム・効果特性ヘルパ（最後の悪あがき）クラス
/// </summary>
public class ReviseHelperTraitSaigonoagaki : ReviseHelperBase {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReviseHelperTraitSaigonoagaki() {
    }
    /// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <returns></returns>
	public void	setParam(TraitParam trait) {
		// リセット
		reset();

		// The trait is handed to the passive step as its ability. That branch only acts when the
		// trait is a SkillParam with passives enabled.
		_setPassive(trait, null);
		_setLimit(trait);
	}
}

/// <summary>
/// ダメージ計算修正システム・特定状態異常（毒）計算クラス
/// </summary>
/// <remarks></remarks>
public class ReviseHelperConditionPoison : ReviseHelperBase {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReviseHelperConditionPoison() {
    }

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <returns></returns>
	public void	setParam(ConditionData condition) {
		// リセット
		reset();
		// Poison gets the equip step, then passives, then the condition's own cap, then the
		// generic limit. The condition cap comes before the general limit.
		_setEquip(null);
		_setPassive(null, condition);
		_setConditionLimit(condition);
		_setLimit(null);
	}
}

/// <summary>
/// ダメージ計算修正システム・令和の罠状態異常計算クラス
/// </summary>
/// <remarks></remarks>
public class ReviseHelperConditionRehoimi : ReviseHelperBase {

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseHelperConditionRehoimi() {
	}
	
	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <returns></returns>
	public void	setParam(ConditionData condition) {
		// リセット
		reset();
		// Only passives and the condition cap apply here; the generic damage limit is not added.
		_setPassive(null, condition);
		_setConditionLimit(condition);
	}
}

/// <summary>
/// ダメージ計算・特技共通クラス
/// </summary>
public class CalcDamageSkill : CalcDamageBase {
	/// <summary>
	/// 反射の種類(SkillBase.reflectCheck)：全部を跳ね返すか、追加効果だけか
	/// </summary>
	public const int REF_TYPE_REFLECT = ConstDefine.SKILL_REFLECT_TYPE_ALL;
	public const int REF_TYPE_EFFECT = ConstDefine.SKILL_REFLECT_TYPE_ADDITIONAL;
	/// <summary>
	/// 使用特技
	/// </summary>
	protected	SkillBase	_skill;
	/// <summary>
	/// 減少クリティカル量
	/// </summary>
	protected	float		_crtDecrease;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkill() {
		// Goes through the property so the backing field is set the same way as in later
		// assignments.
		m_skill = null;
		_crtDecrease = 0.0f;
	}

	/// <summary>
	/// 使用特技
	/// </summary>
	protected SkillBase			m_skill {
		get { return _skill; }
		set { _skill = value; }
	}
	/// <summary>
	/// 使用特技パラメータ
	/// </summary>
	protected SkillParam		m_skillParam {
		get { return m_skill.m_skillParam; }
	}

	/// <summary>
	/// 計算システム
	/// </summary>
	protected ReviseHelperSkill	m_calcRevise {
		get { return _calcRevise as ReviseHelperSkill; }
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// 計算システムの生成
	/// </summary>
	/// <returns></returns>
	override protected void		_createRevise() {
		_calcRevise = new ReviseHelperSkill();
	}

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="fromMons"></param>
	/// <param name="targetMons"></param>
	/// <param name="skill"></param>
	/// <param name="resist"></param>
	/// <param name="tension"></param>
	/// <returns></returns>
	public void		setParamSkill(BattleMonster fromMons, BattleMonster targetMons, SkillBase skill, AbilityResistParam resist, int tension, int reflectId, HitResultInfo info) {
		// Base setup must run first, because the skill's critical type and the reflect id are
		// stored there.
		_setParamBase(fromMons, targetMons, tension, skill.getCriticalTypeForCalcDamage(), reflectId, info);
		m_skill = skill;
		int		hit = skill.getHitCount();
		_crtDecrease = 0.0f;
		if(hit > 1) {
			// The critical reduction is spread across hits so the last hit is scaled by 0.1. For
			// example, 4 hits give 0.3 per hit, and hit 4 gets 1 - 0.3*3 = 0.1.
			_crtDecrease = 0.9f / (m_skill.getHitCount() - 1);
		}
		m_calcRevise.setParam(skill, resist, tension);
	}

	/// <summary>
	/// パラメータをシミュレーション専用に設定する
	/// </summary>
	/// <param name="fromMons"></param>
	/// <param name="targetMons"></param>
	/// <param name="skill"></param>
	/// <param name="resist"></param>
	/// <param name="tension"></param>
	/// <returns></returns>
	public void		setSimulationParamSkill(BattleMonster fromMons, BattleMonster targetMons, SkillBase skill, AbilityResistParam resist, int tension) {
		setParamSkill(fromMons, targetMons, skill, resist, tension, -1, null);
		// Critical type 2 and the simulation flag are set after setParamSkill so it cannot
		// overwrite them.
		m_criticalType = 2;
		m_bSimulation = true;
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		return _createDamageInfo();
	}

	/// <summary>
	/// ダメージの作成
	/// </summary>
	/// <returns></returns>
	override protected DamageInfo		_createDamageInfo() {
		_dmg = base._createDamageInfo();
		_dmg.m_useSkillId = m_skill.m_id;
		return _dmg;
	}

	/// <summary>
	/// ダメージのシミュレーション
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		simulationDamage() {
		return calcDamage();
	}

	/// <summary>
	/// クリティカル減少量を取得する
	/// </summary>
	/// <returns></returns>
	override protected float		_getCriticalMag() {
		// The first hit gets the full 1.0 and each later hit loses _crtDecrease. This relies on
		// m_numHit counting from 1.
		return 1.0f - _crtDecrease * (m_skill.m_numHit - 1);
	}
}

/// <summary>
/// ダメージ計算・特技クラス（ベタン系）
/// </summary>
public class CalcDamageSkillBetan : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillBetan() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		// Damage is a fraction of the target's current HP, rounded up. For example, 101 HP at 0.5
		// gives 51.
		_dmg.m_value = AScomp.toInt(Mathf.Ceil(AScomp.toFloat(m_targetMons.m_hp) * m_skillParam.m_damageNumber));
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・特技クラス（固定系）
/// </summary>
public class CalcDamageSkillFix : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillFix() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		// Fixed damage rolled between m_damage and m_damageMax before modifiers run.
		_dmg.m_value = _random.getRange16(m_skillParam.m_damage, m_skillParam.m_damageMax);
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}



/// <summary>
/// ダメージ計算・特技クラス（最大ＨＰ割合系）
/// </summary>
public class CalcDamageSkillHpRatio : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillHpRatio() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		float blowNumber = m_skillParam.m_damageNumber;
		if(m_skillParam.m_damageMaxNumber > 0.0f){
			// The min and max ratios are scaled by 100 to roll an integer, then divided back. For
			// example, 0.10 to 0.25 rolls 10 to 25, which gives 0.10 to 0.25 in steps of 0.01.
			blowNumber = _random.getRange16(AScomp.toInt(m_skillParam.m_damageNumber * 100.0f),AScomp.toInt(m_skillParam.m_damageMaxNumber * 100.0f)) / 100.0f;
		}
		// Based on max HP, rounded up, so any positive ratio deals at least 1.
		_dmg.m_value = AScomp.toInt(Mathf.Ceil(m_targetMons.m_status.m_hpmax * blowNumber));
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}

}

/// <summary>
/// ダメージ計算・特技クラス（知力依存系）
/// </summary>
public class CalcDamageSkillInt : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillInt() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		const int	CAP	= 999;
		const int	CAP_MAX	= 9000;
		_dmg = _createDamageInfo();
		// The second tier applies only when the skill defines a cap max and intelligence exceeds
		// 999.
		int		capApplied = (m_skillParam.m_damageCapMax > 0 && m_fromMons.m_status.m_int > CAP) ? 1 : 0;
		int		intApplied = (capApplied > 0) ? m_fromMons.m_status.m_int - CAP : m_fromMons.m_status.m_int;
		int		capCurrent = capApplied > 0 ? CAP_MAX : CAP;
		int		paramMin = (capApplied > 0) ? m_skillParam.m_damageMax : m_skillParam.m_damage;
		int		paramMax = (capApplied > 0) ? m_skillParam.m_damageCapMax : m_skillParam.m_damageMax;
		// The ratio is clamped to 1. For example, intelligence 1998 in the second tier gives
		// 999/9000, about 0.111, which lands near m_damageMax plus 11% of the gap up to
		// m_damageCapMax.
		float	param = ZnUtils.minNumber(1.0f, AScomp.toFloat(intApplied) / AScomp.toFloat(capCurrent));
		float	damage = (paramMax - paramMin) * param + paramMin;
		// A random 95 to 100 percent multiplier is applied before truncating to an int.
		damage *= _random.getRange16(95, 100) / 100.0f;
		_dmg.m_value = AScomp.toInt(damage);
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・特技クラス（最大ＭＰ割合系）
/// </summary>
public class CalcDamageSkillMpRatio : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillMpRatio() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		float blowNumber = m_skillParam.m_damageNumber;
		if(m_skillParam.m_damageMaxNumber > 0.0f){
			blowNumber = _random.getRange16(AScomp.toInt(m_skillParam.m_damageNumber * 100.0f),AScomp.toInt(m_skillParam.m_damageMaxNumber * 100.0f)) / 100.0f;
		}
		_dmg.m_value = AScomp.toInt(Mathf.Ceil(m_targetMons.m_status.m_mpmax * blowNumber));
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・特技クラス（物理系）
/// </summary>
public class CalcDamageSkillPhysical : CalcDamageSkill {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageSkillPhysical() {
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		_dmg.m_value = _calcBaseDamage(m_skillParam.m_damageNumber);
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・特技クラス　（斬撃・種族専用）
/// </summary>
public class CalcDamageSkillZangekiTribe : CalcDamageSkillPhysical {

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CalcDamageSkillZangekiTribe() {
	}
	
	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = _createDamageInfo();
		_dmg.m_value = _calcBaseDamage(m_skillParam.m_damageNumber);
		_dmg.m_baseDamage = _dmg.m_value;
		// ぎらぎら斬り固有処理
		SkillZangekiTribe		glitter = m_skill as SkillZangekiTribe;
		// glitter is dereferenced below, so a wrong skill type fails after this assert.
		DebugUtil.assert(glitter != null, "とくぎとダメージ計算が合っていない - CalcDamageSkillZangekiTribe.calcDamage");
		// Skill id 108 never gets the tribe bonus. m_damageMaxNumber is reused here as the bonus
		// multiplier.
		if(m_skill.m_id != 108 && glitter.checkTribe(m_targetMons) == true) {
			_dmg.m_value = (int)Mathf.Round(_dmg.m_value * m_skillParam.m_damageMaxNumber);
		}
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		return _dmg;
	}
}



/// <summary>
/// ダメージ計算・効果特性クラス
/// </summary>
public class CalcDamageTrait : CalcDamageBase {
	/// <summary>
	/// 使用効果特性
	/// </summary>
	protected	TraitBase	_trait;
	/// <summary>
	/// 耐性タイプの設定
	/// </summary>
	protected	int			_resistType;
	/// <summary>
	/// 耐性ＩＤの設定
	/// </summary>
	protected	int			_resistId;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageTrait() {
		m_trait = null;
		// -1 means no resist type or id has been set.
		m_resistType = -1;
		m_resistId = -1;
	}

	/// <summary>
	/// 使用効果特性
	/// </summary>
	protected TraitBase			m_trait {
		get { return _trait; }
		set { _trait = value; }
	}
	/// <summary>
	/// 使用効果特性パラメータ
	/// </summary>
	protected TraitParam		m_traitParam {
		get { return m_trait.m_param; }
	}
	/// <summary>
	/// 耐性タイプの設定
	/// </summary>
	public int					m_resistType {
		get { return _resistType; }
		set { _resistType = value; }
	}
	/// <summary>
	/// 耐性ＩＤの設定
	/// </summary>
	public int					m_resistId {
		get { return _resistId; }
		set { _resistId = value; }
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="fromMons"></param>
	/// <param name="targetMons"></param>
	/// <param name="trait"></param>
	/// <param name="resistType"></param>
	/// <param name="resistId"></param>
	/// <param name="tension"></param>
	/// <returns></returns>
	virtual public void		setParamTrait(BattleMonster fromMons, BattleMonster targetMons, TraitBase trait, int resistType, int resistId, int tension = 0) {
		// Traits never carry a critical type or a reflect id, and they have no hit info.
		_setParamBase(fromMons, targetMons, tension, 0, -1, null);
		m_trait = trait;
		m_resistType = resistType;
		m_resistId = resistId;
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = base._createDamageInfo();
		_dmg.m_useTraitId = m_trait.m_id;
		// Root 3 tags the damage as coming from a trait.
		_dmg.m_root = 3;
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・効果特性クラス　（マホトーラ専用）
/// </summary>
public class CalcDamageTraitMahotora : CalcDamageTrait {
	/// <summary>
	/// マホトーラの最大ダメージ定数
	/// </summary>
	protected	const int	_MAHOTORA_DAMAGE_MAX = 250;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageTraitMahotora() {
		// 魔法耐性で良い
		m_resistId = 21;
	}

	/// <summary>
	/// 計算システム
	/// </summary>
	protected ReviseHelperTraitMahotora	m_calcRevise {
		get { return _calcRevise as ReviseHelperTraitMahotora; }
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// 計算システムの生成
	/// </summary>
	/// <returns></returns>
	override protected void		_createRevise() {
		_calcRevise = new ReviseHelperTraitMahotora();
	}

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="fromMons"></param>
	/// <param name="targetMons"></param>
	/// <param name="trait"></param>
	/// <param name="resistType"></param>
	/// <param name="resistId"></param>
	/// <param name="tension"></param>
	/// <returns></returns>
	override public void		setParamTrait(BattleMonster fromMons, BattleMonster targetMons, TraitBase trait, int resistType, int resistId, int tension = 0) {
		// 継承元
		base.setParamTrait(fromMons, targetMons, trait, resistType, resistId, tension);
		// Must follow the base call, which fills the trait and monster fields first.
		m_calcRevise.setParam(trait.m_param);
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		_dmg = base.calcDamage();
		_dmg.m_type = 2;
		_dmg.m_resistId = m_resistId;
		// For example, level 30 with a roll of 20 gives 80. The sum is capped at 250 before
		// modifiers run.
		int		value = m_fromMons.m_level * 2 + _random.getRange16(m_traitParam.m_damage, m_traitParam.m_damageMax);
		_dmg.m_value = Mathf.Min(value, _MAHOTORA_DAMAGE_MAX);
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		// Applied after modifiers so the drain never exceeds the target's current MP.
		_dmg.m_value = Mathf.Min(_dmg.m_value, m_targetMons.m_mp);
		return _dmg;
	}
}

/// <summary>
/// ダメージ計算・効果特性クラス
/// </summary>
public class CalcDamageTraitSaigonoagaki : CalcDamageTrait {
	/// <summary>
	/// 精霊の使用した魔法MPを格納
	/// </summary>
	protected	int	_damagePoint;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalcDamageTraitSaigonoagaki() {
		// Defaults to 1 MP until setParamTraitSaigonoagaki supplies the real amount.
		_damagePoint = 1;
	}

	/// <summary>
	/// 計算システム
	/// </summary>
	protected ReviseHelperTraitSaigonoagaki	m_calcRevise {
		get { return _calcRevise as ReviseHelperTraitSaigonoagaki; }
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// 計算システムの生成
	/// </summary>
	/// <returns></returns>
	override protected void		_createRevise() {
		_calcRevise = new ReviseHelperTraitSaigonoagaki();
	}

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="fromMons">攻撃したキャラ＝精霊</param>
	/// <param name="targetMons">ターゲットキャラ</param>
	/// <param name="trait">情報の切り替え</param>
	/// <param name="damagePoint">精霊がつかったmpの量</param>
	/// <returns></returns>
	public void		setParamTraitSaigonoagaki(BattleMonster fromMons, BattleMonster targetMons, TraitBase trait, int damagePoint) {
		// 継承元
		base.setParamTrait(fromMons, targetMons, trait, -1, -1, 0);
		_damagePoint = damagePoint;
		m_calcRevise.setParam(trait.m_param);
	}

	/// <summary>
	/// ダメージの計算
	/// </summary>
	/// <returns></returns>
	override public DamageInfo		calcDamage() {
		base.calcDamage();
		// 計算
		int	max = AScomp.toInt(m_traitParam.m_damageMaxNumber * 100);
		int	min = AScomp.toInt(m_traitParam.m_damageNumber * 100);
		// Rolls in 0.01 steps between the two ratios. For example, 0.5 to 1.0 with a roll of 20
		// gives 0.70.
		float	percent = AScomp.toFloat(_random.getRange16(0, max - min)) / 100.0f + m_traitParam.m_damageNumber;
		// For example, 40 MP at 0.70 rounds up to 28, then it is capped by the trait's damage
		// limit.
		int	value = AScomp.toInt(Mathf.Min(Mathf.Ceil(_damagePoint * percent), m_traitParam.m_damageLimit));
		// ダメージ値の設定
		_dmg.m_value = value;
		_dmg.m_baseDamage = _dmg.m_value;
		_dmg = m_calcRevise.reviseDamage(_dmg, m_fromMons, _random, _hitResultInfo);
		// Cleared after modifiers so the result is not treated as trait damage, and it is marked
		// area of effect instead.
		_dmg.m_bTrait = false;
		// 範囲魔法扱いにする
		_dmg.m_bAreaOfEffect = true;
		return _dmg;
	}
}
