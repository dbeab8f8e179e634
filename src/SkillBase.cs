/*
 * Holds the shared rules for battle skills and one concrete skill built on them. SkillBase loads
 * its SkillParam by id and picks a damage calculator from the param's damage type. It works out MP
 * cost, finds the monsters a skill's bound covers (single, circle, slash, line, radiation, whole
 * division or random) and runs hit checks through HitInfoHelper. Its simulation method adds up
 * per-target predictions into a SkillSimulationInfo, while the base hit, exec and _simulationHit
 * return empty results. SkillBasirura screens targets before the normal hit check and applies an
 * exclusion whose length shrinks as the target's cost rises; multiDecide replays that on
 * MultiBattleMonster targets from a Hashtable.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

// スキルビヘイビア規定クラス
public class SkillBase:AbilityBase{
	/// <summary>
	/// Starts usable, with one attack and one landed hit and no trait as its source; getHitCount
	/// recomputes _hitCount later from the param's attack range.
	/// </summary>
	public SkillBase(int skillId, BattleMonster mons) : base(skillId, mons) {
		_profMonsSkill = null;
		_useFlag = true;
		_abilityType = 0;
		_useByTrait = null;
		_hitCount = 1;
		_numHit = 1;
	}
	
	/// <summary>
	/// _param must be set before _createCalcDamageObj runs, because that method reads
	/// m_skillParam.m_damageType to choose the calculator.
	/// </summary>
	protected override void _createParam() {
		_param = SkillManager.getInstance().getSkillParam(_id);
		DebugUtil.assert(_param != null, Printf.printf("スキルパラメータ参照失敗 _id = %d", _id));
		
		_createCalcDamageObj();
	}
	
	/// <summary>
	/// Releases the damage calculator before the base release and nulls it, so a second release
	/// call skips it.
	/// </summary>
	public override void release() {
		if (_calcDmgObj != null) {
			_calcDmgObj.release();
			_calcDmgObj = null;
		}
		base.release();
	}
	
	/// <summary>
	/// Clears the critical flag so a critical set for one action does not carry into criticalPer on
	/// the next one.
	/// </summary>
	public void actionEnd() {
		setCritical(false);
	}
	
	// 名前取得
	public override string m_name {
		get {
			// A non-empty whimsy message replaces the normal name everywhere m_name is read.
			if (string.IsNullOrEmpty(m_whimsyMessage)) {
				return base.m_name;
			} else {
				return m_whimsyMessage;
			}
		}
	}
	
	public virtual SkillParam m_skillParam { 
		get {
			// The "as" cast yields null when _param is not a SkillParam, and most members below
			// dereference the result without a check.
			return _param as SkillParam; 
		}
	}
	
	/// <summary>
	/// Stays null when the damage type matches none of the cases in _createCalcDamageObj; both
	/// damage cores assert on that.
	/// </summary>
	protected CalcDamageSkill _calcDmgObj;
	
	protected int					_hitCount;						// 攻撃回数
	protected int					_numHit;						// 攻撃HIT回数
	protected TraitUseSkill			_useByTrait;					// 使用元の特性
	protected bool _bCritical;
	protected ProfileMonsterSkill	_profMonsSkill;					// モンスタースキルマスタパラメータ
	protected bool					_useFlag;						// スキル使用判定フラグ
	protected int					_hitResult;
	public virtual ProfileMonsterSkill m_profMonsSkill {
		get {
			return _profMonsSkill;
		}
		set {
			_profMonsSkill = value;
		}
	}
	
	// アクセサ
	public int m_numHit {
		get {
			return _numHit;
		}
		set {
			_numHit = value;
		}
	}
	
	public TraitUseSkill m_useByTrait {
		get {
			return _useByTrait;
		}
	}
	
	public void setUseByTrait(int traitId) {
		if (traitId != -1) {
			_useByTrait = _mons.getTrait(traitId) as TraitUseSkill;
		}
	}
	
	public void resetUseByTrait() {
		_useByTrait = null;
	}
	
	// ターン消費判定
	public virtual bool m_bClearTension() {
		return true;
	}
	
	// 使用可能フラグ
	public virtual bool m_useFlag {
		get {
			// Both conditions must hold, so setting the flag to true does not make the skill
			// usable if the parade rule rejects this SkillParam.
			return _useFlag && _mons.m_manager.m_battleParam.m_paradeRule.canUseSkill(m_skillParam);
		}
		set {
			_useFlag = value;
		}
	}
	
	public virtual bool m_bUseCritical {
		get {
			// Criticals are switched off entirely while tutorial resources are loaded.
			if (ResourceManager.getInstance().m_bTutorialResourceLoad) {
				return false;
			}
			// Only leader-tier skills with a multiplier above 1 qualify: 1.5 passes, 1.0 does not.
			return m_skillParam.m_hierarchy == SkillParam.HIERARCHY_LEADER && m_skillParam.m_critical > 1f;
		}
	}

	public void setCritical(bool bCritical) {
		_bCritical = bCritical;
	}

	public bool getCritical() {
		return _bCritical;
	}

	/// <summary>
	/// Returns the skill's own m_critical only when the critical flag is set and the target has no
	/// kaishin guard; in every other case it falls back to the base rate.
	/// </summary>
	public override float criticalPer(BattleMonster targetMons = null) {
		// When _bCritical is false, the left side short-circuits. A null targetMons has no guard
		// to check.
		if (_bCritical == false || (targetMons != null && targetMons.checkKaishinGuard())) {
			return base.criticalPer(targetMons);
		} else {
			return m_skillParam.m_critical;
		}
	}

	/// <summary>
	/// A trait that used the skill decides the cost on its own. When expendMp exceeds needMp, the
	/// raw needMp comes back with no modifiers (need 10, expend 20 gives 10). When the two are
	/// equal, metal body, then trait bonus, then passive apply in that order. When expend is lower,
	/// only metal body applies.
	/// </summary>
	public virtual int calcNeedMp() {
		if (m_useByTrait != null) {
			return m_useByTrait.getNeedMp();
		}
		
		int ret = m_skillParam.m_needMp;
		if (m_skillParam.m_expendMp > ret) {
			return ret;
		}
		
		// メタルボディ発動中
		TraitMetalBody traitMetal = _mons.findTraitByClass(TraitBase.CLASS_METAL_BODY) as TraitMetalBody;
		if (traitMetal != null) {
			ret = TraitMetalBody.CalcNeedMpMetalBody(ret);
		}
		
		// Trait bonus and passive reductions apply only to skills whose spend equals their
		// requirement.
		if (m_skillParam.m_expendMp == m_skillParam.m_needMp) {
			ret = _mons.calcTraitBonusNeedMp(ret, this);
		}
		
		if (m_skillParam.m_expendMp == m_skillParam.m_needMp) {
			// スキルパッシブ効果
			ret = _mons.m_profMons.m_passiveSkill.calcExpendMp(ret, _mons, _mons.m_manager.getAliveMonsters(_mons.m_division));
		}
		return ret;
	}
	
	/// <summary>
	/// Caps the spend at the caster's max MP, then raises it to at least needMp, adjusted for metal
	/// body. The floor wins over the cap: expend 50, need 40 and mpMax 30 give min(50, 30) = 30,
	/// then max(30, 40) = 40.
	/// </summary>
	public virtual int calcExpendMp() {
		if (m_useByTrait != null) {
			return m_useByTrait.getExpendMp();
		}
		
		int ret = Math.Min(m_skillParam.m_expendMp, _mons.m_mpMax);
		
		int minMp = m_skillParam.m_needMp;
		
		// メタルボディ発動中
		TraitMetalBody traitMetal = _mons.findTraitByClass(TraitBase.CLASS_METAL_BODY) as TraitMetalBody;
		if (traitMetal != null) {
			minMp = TraitMetalBody.CalcNeedMpMetalBody(minMp);
		}
		
		ret = Math.Max(ret, minMp);
		
		// As in calcNeedMp, the trait and passive modifiers apply only when expendMp equals
		// needMp.
		if (m_skillParam.m_expendMp == m_skillParam.m_needMp) {
			ret = _mons.calcTraitBonusExpendMp(ret, this);
		}
		if (m_skillParam.m_expendMp == m_skillParam.m_needMp) {
			// スキルパッシブ効果
			ret = _mons.m_profMons.m_passiveSkill.calcExpendMp(ret, _mons, _mons.m_manager.getAliveMonsters(_mons.m_division));
			// Keeps the passive from lowering a positive cost to zero: need 5 gives a floor of 1,
			// while need 0 gives a floor of 0.
			ret = Mathf.Max(ret, Mathf.Min(m_skillParam.m_needMp, 1));
		}
		return ret;
	}
	
	/// <summary>
	/// Runs three stages on one shared HitResultInfo: skill-effect check, reflect check, then the
	/// param-specific check. Only a CHECK_SKIP from the first stage stops the chain early.
	/// </summary>
	public virtual HitResultInfo checkHit(BattleMonster target, bool bSimulation, bool bReflect, HitResultInfo info = null) {
		if (info == null) {
			info = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
		} 
		info = HitInfoHelper.getInstance().checkHitBySkillEffect(_mons, target, m_skillParam, bSimulation, bReflect, info);
		if (info.m_hitCheckResult == HitInfoHelper.CHECK_SKIP) { // 敵の反射でスキル無効気絶
			return info;
		}
		info =  HitInfoHelper.getInstance().checkHitReflect(_mons, target, m_skillParam, bReflect, info);
		
		info = _checkHitBySkillParam(target, bReflect, info);
		
		return info;
	}

	protected virtual HitResultInfo _checkHitBySkillParam(BattleMonster target, bool bReflect, HitResultInfo info = null) {
		if (info == null) {
			info = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
		}
		// Reflected hits are forced to success before the type-specific check, so the physical and
		// fixed-lot branches leave them as successes.
		info.m_hitCheckResult = bReflect ? HitInfoHelper.CHECK_SUCCESS : info.m_hitCheckResult;
		info.setResistType(AbilityParam.RESIST_NUMERATOR_DEFAULT);
		// Hit-check values other than the four cases leave info as it came in.
		switch (_param.m_hitCheck) {
		  case SkillParam.CHECK_PHYSIC: 
			// 物理ヒット計算
			if (!bReflect) {
				info = HitInfoHelper.getInstance().checkHitPhysicalInfo(_mons, target, info);
			}
			break;
		  case SkillParam.CHECK_SURE: 
			// 確実ヒット計算
			info.m_hitCheckResult = HitInfoHelper.getInstance().checkHitSurely(_param, info);
			break;
		  case SkillParam.CHECK_TABLE:
			// 条件成功判定・耐性判定
			info.m_resistInfo = HitInfoHelper.getInstance().getResist(_mons, target, _param, bReflect, info);
			info = HitInfoHelper.getInstance().checkHitTable(_mons, target, this, info.m_resistInfo.m_type, info);
			break;
		  case SkillParam.CHECK_SURE_THIS_TIME:
			if (bReflect) {
				// 反射の場合は、機能させない
			} else {
				// A null info is passed here, so the lot result is taken only from the param.
				info.m_hitCheckResult = HitInfoHelper.getInstance().checkHitFixLot(_param, null);
			}
			break;
		}
		
		return info;
	}
	
	/// <summary>
	/// Returns false here; SkillBasirura does not override it either.
	/// </summary>
	public virtual bool exec() {
		return false;
	}
	
	/// <summary>
	/// Records numHit even though it returns a placeholder result, so overrides that call base.hit,
	/// as SkillBasirura does, keep m_numHit current.
	/// </summary>
	public virtual SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		_numHit = numHit;
		return new SkillHitResult(-1, false);
	}
	
	/// <summary>
	/// Adds nothing when checkReflectAddSuccess returns its empty list.
	/// </summary>
	public void additionalReflect(BattleMonster targetMons) {
		// 条件が別で用意されている場合のみ
		ArrayList reflectAddConds = checkReflectAddSuccess();
		foreach (int reflectAddCond in reflectAddConds) {
			targetMons.addCondition(reflectAddCond);
		}
	}
	
	/// <summary>
	/// Returns the skill's condition list only when the param has conditions and the success check,
	/// run with the caster and true, passes; otherwise it returns a new empty list.
	/// </summary>
	public ArrayList checkReflectAddSuccess() {
		if (_param.m_aConditionId.Count > 0) {
			int judge = _checkSuccessCondition(_mons, true);
			if (judge == HitInfoHelper.CHECK_SUCCESS) {
				return getConditionAry();
			}
		}
		return new ArrayList();
	}
	
	/// <summary>
	/// Treats any reflectId other than -1 as a reflected hit when reading the resist. No hit result
	/// exists at this point, so null goes to both getResist and the real calculation. Both paths
	/// tag the result with the SKILL root.
	/// </summary>
	protected virtual DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation) {
		DamageInfo dmg;
		HitResultInfo _hitResultTemp = null;
		// 属性耐性
		AbilityResistParam resist = HitInfoHelper.getInstance().getResist(mons, targetMons, _param, !(reflectId == -1), _hitResultTemp);
		
		if (!bSimulation) {
			dmg = _calcDamageCore(targetMons, resist, tension, reflectId, _hitResultTemp);
		} else {
			dmg = _simulationDamageCore(targetMons, resist, tension);
		}
		dmg.m_root = DamageRoot.SKILL;
	
		return dmg;
	}
	
	// ダメージ計算オブジェクト生成
	protected virtual void _createCalcDamageObj() {
		_calcDmgObj = null;
		
		switch (m_skillParam.m_damageType) {
		  case SkillParam.TYPE_FIXED:
			// 固定ダメージ
			_calcDmgObj = new CalcDamageSkillFix();
			break;
		  case SkillParam.TYPE_PHYSICAL:
			// 物理ダメージ
			_calcDmgObj = new CalcDamageSkillPhysical();
			break;
		  case SkillParam.TYPE_INT:
			// 魔法ダメージ
			_calcDmgObj = new CalcDamageSkillInt();
			break;
		  case SkillParam.DAMAGE_HP_RATIO:
			// HP依存
			_calcDmgObj = new CalcDamageSkillHpRatio();
			break;
		  case SkillParam.DAMAGE_MP_RATIO:
			// MP依存
			_calcDmgObj = new CalcDamageSkillMpRatio();
			break;
		}
	}
	
	// 実ダメージ計算
	protected virtual DamageInfo _calcDamageCore(BattleMonster targetMons, AbilityResistParam resist, int tension, int reflectId, HitResultInfo info) {
		DebugUtil.assert(_calcDmgObj != null, "ダメージ計算オブジェクトを生成していない - SkillBase._calcDamageCore : " + m_name);
		
		// The calculator object is reused across targets, so its parameters are set again before
		// every calculation.
		_calcDmgObj.setParamSkill(_mons, targetMons, this, resist, tension, reflectId, info);
		return _calcDmgObj.calcDamage();
	}
	
	// 予想ダメージ計算
	protected virtual DamageInfo _simulationDamageCore(BattleMonster targetMons, AbilityResistParam resist, int tension) {
		DebugUtil.assert(_calcDmgObj != null, "ダメージ計算オブジェクトを生成していない - SkillBase._simulationDamageCore : " + m_name);
		
		// Uses the separate simulation setters, which take no reflect id or hit info.
		_calcDmgObj.setSimulationParamSkill(_mons, targetMons, this, resist, tension);
		return _calcDmgObj.simulationDamage();
	}
	
	public virtual bool m_bNeedSingleTarget {
		get {
			return m_skillParam.m_bNeedSingleTarget;
		}
	}
	
	public virtual bool m_bNeedTarget {
		get {
			return m_skillParam.m_bNeedTarget;
		}
	}

	public virtual bool isBoundFriend() {
		return m_skillParam.isBoundFriend();
	}
	
	public virtual bool isBoundRival() {
		return m_skillParam.isBoundRival();
	}
	
	public virtual bool isBoundAlive() {
		return m_skillParam.isBoundAlive();
	}

	public virtual bool isBoundRivivable() {
		return m_skillParam.isBoundRivivable();
	}
	
	public virtual bool isBoundTargetPlural() {
		return m_skillParam.isBoundTargetPlural();
	}
	
	// W-6-2 追加対応 タッチ位置範囲指定スキル存在のため、絶対座標受取り追加
	public virtual ArrayList searchBoundMonster(BattleMonster targetMons, AsPoint targetPos = null) {
		switch(m_skillParam.m_bound) {
		  case SkillParam.BOUND_0:
		  case SkillParam.BOUND_2:
		  case SkillParam.BOUND_8:
		  case SkillParam.BOUND_9:
			if (isTargettable(targetMons)) {
				// A rival target needs a rival-bound skill; a same-side target, the caster
				// included, needs a friend-bound one.
				if (_mons.isRival(targetMons) ? isBoundRival() : isBoundFriend()) {
					return new ArrayList(new BattleMonster[] { targetMons });
				}
			}
			break;
		  case SkillParam.BOUND_5:
			// An explicit touch position takes precedence; the target's position is used only when
			// none was given.
			if ((targetMons != null) && (targetPos == null)) {
				targetPos = targetMons.m_pos;
			}
			return _searchBoundCircleMonster(targetPos);
		  case SkillParam.BOUND_15:
			if ((targetMons != null) && (targetPos == null)) {
				targetPos = targetMons.m_pos;
			}
			return _searchBoundSlashMonster(targetPos);
		  case SkillParam.BOUND_16:
			if ((targetMons != null) && (targetPos == null)) {
				targetPos = targetMons.m_pos;
			}
			return _searchBoundLineMonster(targetPos);
		  case SkillParam.BOUND_7:
			if (isTargettable(_mons)) {
				return new ArrayList(new BattleMonster[] { _mons });
			}
			break;
		  case SkillParam.BOUND_6:
			targetPos = _mons.m_pos;
			return _searchBoundCircleMonster(targetPos);
		  case SkillParam.BOUND_13:
		  case SkillParam.BOUND_14:
			return _searchRandomMonster(searchBoundMonsterDivision());
		  case SkillParam.BOUND_1:
		  case SkillParam.BOUND_3:
		  case SkillParam.BOUND_11:
			return searchBoundMonsterDivision();
		  case SkillParam.BOUND_10:
		  {
			ArrayList tAllKind = searchBoundMonsterDivision();
			// Splices only when the caster is actually present in the division list.
			int idx = AScomp.indexOf(tAllKind, _mons);
			if (idx >= 0) {
				AScomp.splice(tAllKind, idx, 1);
			}
			return tAllKind;
		  }
		  case SkillParam.BOUND_4:
			return _searchBoundRadiationMonster();
		  case SkillParam.BOUND_12:
			return new ArrayList();
		}
		return new ArrayList();
	}
	
	// ランダム選択ソート
	protected ArrayList _searchRandomMonster(ArrayList aMons) {
		ArrayList alives = new ArrayList();
		foreach (BattleMonster mons in aMons) {
			if (mons.m_bAlive) {
				alives.Add(mons);
			}
		}
		
		if (alives.Count == 0) {
			// 生存していないのに選択判定は流れで行っているのでそこは確保
			return alives;
		}
		
		ZnRandom rand = new ZnRandom();
		int randomIdx = rand.getRange16(0, alives.Count - 1);
		
		return new ArrayList(new BattleMonster[] { alives[randomIdx] as BattleMonster });
	}
	
	// 攻撃対象モンスター選択 - 円ソート
	protected virtual ArrayList _searchBoundCircleMonster(AsPoint centerPos) {
		ArrayList foeMonsters = new ArrayList();
		
		if (centerPos != null) {
			// 範囲距離
			int distance = m_skillParam.m_distance;
			// A zero distance would divide by zero below, so it is raised to 1.
			if (distance == 0) {
				distance = 1;
			}
			
			// 対象になる陣営モンスターを引っ張る
			ArrayList mFoeMonsters = searchBoundMonsterDivision();
		
			// 陣営中からAdd情報を順に絞り込む
			foreach (BattleMonster mons in mFoeMonsters) {
				// Ellipse test: the half-width is distance along X and 0.3 * distance along Y.
				// With distance 100, an offset of (50, 20) gives 0.25 + 0.44 ≤ 1 and is included;
				// (0, 40) gives 1.78 and is not.
				AsPoint fPos = mons.m_pos.subtract(centerPos);
				float sqx = fPos.x / distance;
				float sqy = fPos.y / (distance * 0.3f);
				if ((sqx * sqx + sqy * sqy) <= 1.0) {
					foeMonsters.Add(mons);
				}
			}
		}
		return foeMonsters;
	}

	//ソート
	protected virtual ArrayList _searchBoundSlashMonster(AsPoint centerPos) {
		ArrayList foeMonsters = new ArrayList();

		if (centerPos != null) {
			// 範囲距離
			int distance = m_skillParam.m_distance / 2;
			float rangeY = Mathf.Sin(EffectSkillBoundSlash.SLASH_ANGLE);

			ArrayList mFoeMonsters = searchBoundMonsterDivision();
			foreach (BattleMonster mons in mFoeMonsters) {
				// Shifts the monster's X by its depth offset from the far background line times
				// sin of the slash angle, so the band slants; the monster is included when the
				// shifted X lies strictly within distance of the center X.
				float fY = mons.m_posX + (BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f - (mons.m_posY - BattleConfig.BATTLE_BACKGROUND_FAR)) * rangeY;
				if (Mathf.Abs(fY - centerPos.x) < distance) {
					foeMonsters.Add(mons);
				}
			}
		}
		return foeMonsters;
	}
	
	

	protected virtual ArrayList _searchBoundLineMonster(AsPoint targetPos) {
		ArrayList foeMonsters = new ArrayList();

		if (targetPos != null) {
			// 範囲距離
			int distance = m_skillParam.m_distance / 2;
			ArrayList mFoeMonsters = searchBoundMonsterDivision();

			foreach (BattleMonster mons in mFoeMonsters) {
				// && binds tighter than ||, so this reads as (player caster and target at larger
				// X) or (enemy caster and target at smaller X).
				if (_mons.m_bDivPlayer && (_mons.m_posX < mons.m_posX) || _mons.m_bDivEnemy && (_mons.m_posX > mons.m_posX)) {
					// Despite the name, dx is a Y gap; the comparison with the half distance is
					// strict.
					float dx = Mathf.Abs(mons.m_posY - targetPos.y);
					if (dx < distance) {
						foeMonsters.Add(mons);
					}
				}
			}
		}
		return foeMonsters;

	}

	// Hitありきの対象取得
	public ArrayList fixTargetMonster(BattleMonster targetMons, AsPoint targetPos = null) {
		ArrayList foeMonsters = searchBoundMonster(targetMons, targetPos);
		switch(m_skillParam.m_bound) {
		  case SkillParam.BOUND_13:
		  case SkillParam.BOUND_14:
			foeMonsters = searchBoundMonsterDivision();
			break;
		  
		}
		
		return foeMonsters;
	}
	
	/// <summary>
	/// Random bounds choose one living monster from the given list; all other bounds pass it
	/// through unchanged.
	/// </summary>
	public ArrayList getHitTargets(ArrayList aTarget) {
		switch(m_skillParam.m_bound) {
		  case SkillParam.BOUND_13:
		  case SkillParam.BOUND_14:
			return _searchRandomMonster(aTarget);
		  default:
			return aTarget;
		}
	}
	
	/// <summary>
	/// Half-angle of the radiation cone: ±30 degrees around the breath direction.
	/// </summary>
	protected static readonly float _BREATH_RADIAN = ZnUtils.deg2rad(30f);
	protected const float _CIRCUL_SCALE_DOWN = 0.8f;
	
	/// <summary>
	/// Rotating by the negative breath angle turns the breath direction into +X. Each monster's
	/// offset from the breath center is mirrored in X when the caster is flipped, then kept if it
	/// lies within m_distance and within the cone.
	/// </summary>
	protected virtual ArrayList _searchBoundRadiationMonster() {
		ArrayList foeMonsters = new ArrayList();
		
		// 呪縛範囲中心位置を計算
		// 特性の呪縛中心位置（グローバル）からこのキャラクタ直下属アニメーション上のグローバル座標へ変換
		AsPoint centerPos = _mons.globalToLayer(_mons.m_breathGlobalPos);
		float breathRad = ZnUtils.deg2rad(_mons.m_breathAngle);

		Matrix mtx = new Matrix();
		mtx.rotate(-breathRad);
			
		// 対象陣営の中から呪縛可能なモンスターを拾い上げる
		ArrayList mFoeMonsters = searchBoundMonsterDivision();
		foreach (BattleMonster mons in mFoeMonsters) {
			// 敵がいる場所を求める
			AsPoint fPos = mons.globalToLayer(mons.m_collisionGlobalPos);
			
			// 中心位置からの相対位置を取る
			fPos = fPos.subtract(centerPos);
			// 反転状態に合わせて原点の場合のX値を求める&座標から原点を求める
			fPos.x *= _mons.m_bFlipX ? -1 : 1;
			
			// 距離比較
			float posDistance = fPos.length;
			if (posDistance <= m_skillParam.m_distance) {
				// The rotation preserves length, so checking distance first and angle after gives
				// the same result as the reverse order.
				fPos = new AsPoint(mtx.transformPoint(fPos.v));
				float atan2 = Mathf.Atan2(fPos.y, fPos.x);
				if (atan2 >= -_BREATH_RADIAN && atan2 <= _BREATH_RADIAN) {
					foeMonsters.Add(mons);
				}
			}
		}

		return foeMonsters;
	}

	// 対象陣営モンスターを抽出
	public virtual ArrayList searchBoundMonsterDivision() {
		ArrayList divMonsters = new ArrayList();
		if (isBoundFriend()) {
			divMonsters.AddRange(_mons.m_manager.getCreatures(_mons.m_division));
		}
		if (isBoundRival()) {
			divMonsters.AddRange(_mons.m_manager.getCreatures(_mons.m_rivalDivision));
		}
		
		bool bAlive = isBoundAlive();
		bool bRevivable = isBoundRivivable();
		
		ArrayList foeMonsters = new ArrayList();
		foreach (BattleMonster mons in divMonsters) {
			// 自身はisRival == falseが返る
			if (mons.isSkillTargettable(this, _mons)) {
				if ((bAlive && mons.m_bAlive) || (bRevivable && mons.m_bRevivable)) {
					foeMonsters.Add(mons);
				}
			}
		}
		
		return foeMonsters;
	}
	
	/// <summary>
	/// Null targets fail; otherwise this applies the same alive-or-revivable rule as
	/// searchBoundMonsterDivision.
	/// </summary>
	public virtual bool isTargettable(BattleMonster targetMons) {
		if ((targetMons != null) && targetMons.isSkillTargettable(this, _mons)) {
			if ((targetMons.m_bAlive && isBoundAlive()) || (targetMons.m_bRevivable && isBoundRivivable())) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only single-target skills can fizzle here, when the id resolves to a monster that is no
	/// longer targetable; all other skills start.
	/// </summary>
	public virtual bool isSkillStartByTarget(BattleMonster mons, int targetId) {
		if (m_bNeedSingleTarget) {
			// ターゲットが無効なら、不発
			BattleMonster target = _mons.m_manager.getMonster(targetId);
			if (!isTargettable(target)) {
				return false;
			}
		}
		return true;
	}
	
	protected int	_evalAI;			// 行動AI評価値
	public virtual int m_evalAI {
		get {
			return _evalAI;
		}
		set {
			_evalAI = value;
		}
	}
	
	/// <summary>
	/// Same-division targets never reflect; full reflection is checked before partial reflection,
	/// so a full-reflect resist maps to REF_TYPE_REFLECT.
	/// </summary>
	protected virtual int reflectCheck(BattleMonster targetMons) {
		if (_mons.m_division == targetMons.m_division) {
			return -1;
		}
		if (getResist(targetMons) == AbilityParam.RESIST_NUMERATOR_REFLECT_ALL) {
			// 全吸収
			return CalcDamageSkill.REF_TYPE_REFLECT;
		} 
		if (getResist(targetMons) == AbilityParam.RESIST_NUMERATOR_REFLECT) {
			// 反射
			return CalcDamageSkill.REF_TYPE_EFFECT;
		}
		return -1;
	}
	
	/// <summary>
	/// Predicts a skill's outcome without applying it. A null result means no monster was in range.
	/// </summary>
	public virtual SkillSimulationInfo simulation(BattleMonster targetMons) {
		AsPoint targetPos;
		if (targetMons != null) {
			targetPos = targetMons.m_pos;
		} else {
			// Without a target, a default AsPoint is passed, so position-based bounds still get a
			// non-null center.
			targetPos = new AsPoint();
		}
		
		SkillSimulationInfo info = new SkillSimulationInfo();
		
		ArrayList hitInfo = new ArrayList();
		ArrayList reflectInfo = new ArrayList();
		ArrayList reflectHit = new ArrayList();
		ArrayList foeMonsters = new ArrayList();
		
		// Repeating the search numAtkMax times puts a monster in the list once per pass. A
		// single-target skill with numAtkMax 3 that hits every time yields combo 3. With numAtkMax
		// 0 the list stays empty and null is returned.
		for (int i = 0; i < m_skillParam.m_numAtkMax; i++) {
			foeMonsters.AddRange(searchBoundMonster(targetMons, targetPos));
		}
		if (foeMonsters.Count == 0) {
			return null;
		}
		
		foreach (BattleMonster foeMonster in foeMonsters) {
			HitResultInfo hitResult = checkHit(foeMonster, true, false);
			// Targets whose reflect triggers are handled separately below and get no combo entry.
			if (hitResult.m_hitCheckResult == HitInfoHelper.CHECK_REFLECT) {
				// 相手が反射を持っていて、発動した
				reflectHit.Add(foeMonster.m_uniqId);
			} else if (hitResult.m_hitCheckResult == HitInfoHelper.CHECK_SUCCESS) {
				// 成功
				bool bChange = true;
				// Merges repeat successes on the same monster into one entry with an incremented
				// combo.
				foreach (Hashtable hit in hitInfo) {
					if (Convert.ToInt32(hit["targetId"]) == foeMonster.m_uniqId) {
						hit["combo"] = Convert.ToInt32(hit["combo"])+1;
						bChange = false;
						break;
					}
				}
				if (bChange) {
					Hashtable hit = new Hashtable();
					hit["targetId"] = foeMonster.m_uniqId;
					hit["combo"] = 1;
					hitInfo.Add(hit);
				}
			}
		}
		
		foreach (Hashtable hit in hitInfo) {
			//ダメージダミー代入
			BattleMonster foeMonster = _mons.m_manager.getMonster(Convert.ToInt32(hit["targetId"]));
			// Entries whose monster is no longer targetable are dropped from every total.
			if (!isTargettable(foeMonster)) {
				continue;
			}
			SkillSimulationHitInfo hitRet = _simulationHit(foeMonster, _mons.m_tensionValue, Convert.ToInt32(hit["combo"]), -1);
			
			if (foeMonster.m_bTacticalSky) {
				info.skyTargetNum++;
			}
			
			// 条件付加
			if (hitRet.bReflectAdd) {
				reflectInfo.Add(foeMonster.m_uniqId);
			}
			
			// 吸収技判定
			if (hitRet.bAbsorb) {
				// An absorbed hit adds only to the absorb count and healed HP; it is left out of
				// every other total.
				info.absorbNum ++;
				info.absorbHealHp += hitRet.healHp;
				continue;
			}
			
			// 優先判定
			if (hitRet.prioValue > info.prioValue) {
				info.prioValue = hitRet.prioValue;
			}
			// A zero-effect hit is left out of hitNum, but its damage and heal figures are still
			// added below.
			if (!hitRet.bZero) {
				info.hitNum ++;
			}
			
			// 撃破コスト
			if (hitRet.bKill) {
				info.killNum += 1;
			}
			// 復活適応
			if (hitRet.bRevive) {
				info.reviveNum += 1;
			}
			
			// ダメージ予測
			info.totalDamageHp += hitRet.damageHp;
			info.totalDamageMp += hitRet.damageMp;
			
			// 回復予想
			info.totalHealHp += hitRet.healHp;
			info.totalHealMp += hitRet.healMp;
			
			// プラス・マイナス状態付加量
			info.conditionValue += hitRet.conditionValue;
			info.conditionPlusValue += hitRet.conditionPlusValue;
			info.conditionMinusValue += hitRet.conditionMinusValue;
		}
		
		foreach (int reflectHitMons in reflectHit) {
			
			// Each reflection is simulated as a single hit on the caster, with the reflecting
			// monster's id as the reflect source.
			SkillSimulationHitInfo refRet = _simulationHit(_mons, _mons.m_tensionValue, 1, reflectHitMons);
			info.reflectNum ++;
			info.refDamageHp += refRet.damageHp;
		}
		info.refConditionNum+= reflectInfo.Count;
		
		info.parent = this;
		// A null target leaves targetId at its default.
		if (targetMons != null) {
			info.targetId = targetMons.m_uniqId;
		}
		// calcRatio runs only after every total above has been added.
		info.calcRatio();
		info.totalHp = _mons.m_hp;
		
		return info;
	}
	
	//ダメージ計算
	protected virtual SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		return new SkillSimulationHitInfo();
	}
	
	//!< モンスターの抽出
	public virtual ArrayList filterMonster(ArrayList aCheckMons) {
		return aCheckMons;
	}
	
	// スキル攻撃発動時間
	public virtual int getHitFrame(int defFrame, int hitCount) {
		return defFrame;
	}
	
	//!< スキル攻撃HITカウント
	public virtual int getHitCount(bool bCalc = true) {
		// With bCalc false, this returns the count from the previous roll, or the constructor's 1
		// if none happened.
		if (!bCalc) {
			return _hitCount;
		}
		_hitCount = m_skillParam.m_numAtkMin;
		int addCount = m_skillParam.m_numAtkMax - m_skillParam.m_numAtkMin;
		if (addCount > 0) {
			// Adds floor(Random.value * (addCount + 1)): with min 2 and max 4, a value of 0.5
			// gives 2 + floor(1.5) = 3.
			_hitCount += Convert.ToInt32(Mathf.Floor(UnityEngine.Random.value * (addCount+1)));
		}

		return _hitCount;
	}
	
	public virtual int getCriticalTypeForCalcDamage() {
		return 0;
	}
	
	// 状態付加
	protected virtual void _hitCondition(BattleMonster targetMons) {
		// Expects the param to list conditions, and passes the caster as their source.
		DebugUtil.assert(_param.m_aConditionId.Count > 0, "SkillBase.as:521");
		targetMons.addConditionFromMonster(_mons, getConditionAry());
	}
	
	// 状態除去
	protected virtual void _removeCondition(BattleMonster targetMons) {
		// Removes by the raw condition ids from the param.
		targetMons.removeConditionByArray(_param.m_aConditionId);
	}

	// ダメージの優先度決定
	protected virtual int _decidePraiseTypeInHpDamage(BattleMonster targetMons, DamageInfo dmg, int preHp) {
		int praise = -1;
		// Praise 0 needs both positive damage and an actual HP change; otherwise -1.
		if (dmg.m_value > 0 && preHp != targetMons.m_hp) {
			praise = 0;
		}
		return praise;
	}
	
	public virtual void multiDecide(Hashtable param) {
	}
	
	/// <summary>
	/// When set to a non-empty string, this replaces m_name.
	/// </summary>
	public string m_whimsyMessage {
		get;
		set;
	}

}


/// バジリュラ移植
public class SkillBasirura : SkillBase {
	
	// 基礎値
	const int _COST_MIN		= 8;
	const int _COST_MAX		= 100;
	
	// 除外時間の最大時間
	public static int m_maxExcludeFrame = 0;
	
	public const int ID = (int)EFFECT_SKILL.CONFUSION_METAL;	// AbilityFactory が SkillBasirura を作るスキルID
	
	// パラメータ
	public const string PARAM_TARGET		= "target";			// 対象
	public const string PARAM_START			= "bStart";			// 除外ステータス
	public const string PARAM_FRAME			= "frame";			// 経過フレーム
	
	public SkillBasirura(int skillId, BattleMonster mons) : base(skillId, mons) {
		// The field is static, so each new instance overwrites the one shared value with
		// m_damageMax * 30.
		m_maxExcludeFrame = m_skillParam.m_damageMax * 30;
	}

	public override void release() {
		base.release();
	}
	
	/// <summary>
	/// Targets that fail checkValid get CHECK_FAIL at once; the rest go through the full base check
	/// with the caller's info.
	/// </summary>
	public override HitResultInfo checkHit(BattleMonster target, bool bSimulation, bool bReflect , HitResultInfo info = null) {
		HitResultInfo result = new HitResultInfo(_mons.m_uniqId, target.m_uniqId);
		result.m_hitCheckResult = HitInfoHelper.CHECK_FAIL;
		
		if (!checkValid(target, bSimulation, bReflect)) {
			return result;
		}
		
		result.m_hitCheckResult = HitInfoHelper.CHECK_SUCCESS;
		return base.checkHit(target, bSimulation, bReflect, info);
	}
	
	// 攻撃
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		return _hitCore(targetMons);
	}
	
	// 除外値を設定
	protected SkillHitResult _hitCore(BattleMonster targetMons) {
		SkillHitResult hitResult = new SkillHitResult(-1, false);
		// Maps cost onto the 8–100 range, with the ratio capped at 1: cost 54 gives (54 - 8) / 92
		// = 0.5, so tRate is 0.5; cost 100 or more gives 0.
		float tRate = 1.0f - ZnUtils.minNumber(1.0f, (float)(targetMons.m_dispProfMons.m_cost - _COST_MIN) / (_COST_MAX - _COST_MIN));
		// Interpolates from m_damage up to m_damageMax: damage 2, damageMax 10 and tRate 0.5 give
		// toInt(4) + 2 = 6, then 6 * 30 goes to startBasirura.
		int tFrame = AScomp.toInt((m_skillParam.m_damageMax - m_skillParam.m_damage) * tRate) + m_skillParam.m_damage;
		
		targetMons.startBasirura(tFrame * 30);

		// モンスターの除外
		hitResult.m_praise = SkillHitResult.HIT_NORMAL;
		return hitResult;
	}
	
	/// <summary>
	/// The checks run in order and the first rejection wins. The skill-effect check here repeats
	/// inside base.checkHit for targets that pass.
	/// </summary>
	public bool checkValid(BattleMonster mons, bool bSimulation, bool bReflect) {
		if (bReflect) {
			// 呪縛は反射効果が機能しないことにする
			return false;
			
		}
		if (mons.m_bEat) {
			// 食べられたモンスターには無効
			return false;
		}
		if (mons.isCondition(MasterDefine.CONDITION_SKIP)) {
			// スキップ状態という状態異常はそもそも効かないことにする
			return false;
		}
		if (mons.checkSkillValid(m_skillParam.m_id)) {
			// 自分と同じスキルの無効状態異常は無効
			return false;
		}
		
		HitResultInfo info = HitInfoHelper.getInstance().checkHitBySkillEffect(_mons, mons, m_skillParam, bSimulation, bReflect);
		if (info.m_hitCheckResult == HitInfoHelper.CHECK_SKIP) { // 敵の反射でスキル無効気絶
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Other monsters get a random HP damage figure between 1 and 99 and are never counted as
	/// kills; the caster gets an empty result.
	/// </summary>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo res = new SkillSimulationHitInfo();
		if (_mons.m_uniqId != targetMons.m_uniqId) {
			// 自分自身以外ならダメージ量を作る
			res.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
			res.bKill = false;
		}
		return res;
	}
	
	/// <summary>
	/// Missing keys read as 0 for the target id and false for bStart, since Convert maps null that
	/// way. Only MultiBattleMonster targets are handled; a false bStart ends the exclusion.
	/// </summary>
	public override void multiDecide(Hashtable param) {
		int targetId = Convert.ToInt32(param[SkillBasirura.PARAM_TARGET]);
		MultiBattleMonster target = _mons.m_manager.getMonster(targetId) as MultiBattleMonster;
		if (target == null) {
			return;
		}
		bool bStart = Convert.ToBoolean(param[SkillBasirura.PARAM_START]);
		if (bStart) {
			int startFrame = Convert.ToInt32(param[SkillBasirura.PARAM_FRAME]);
			target.startBasiruraSlave(startFrame);
		} else {
			target.endExclude();
		}
	}
	
}
