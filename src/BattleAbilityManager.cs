/*
 * Builds one battle monster's skills and traits from its active profile, then routes battle events
 * and the resist, damage and status calculations through those traits. createSkill must run first:
 * it fills the skill list through the factory, fills the trait list by id while pulling in
 * connected traits recursively, and sorts the traits. Most queries and event forwarders loop over
 * a shallow clone from getAvailableTraitAry, so the loop is not disturbed if the list is replaced
 * during a callback. control, gameEnd and the calcStatus methods loop over the live list instead.
 * releaseSkill releases every skill and trait and then nulls both lists.
 */
using UnityEngine;
using System.Collections;

public class BattleAbilityManager
{
	// 参照先が小さいのでコピー処理
	protected BattleMonster _mons = null;
	
	// ビルダー
	protected AbilityFactory _factory = null;
	// スキル関連
	protected ArrayList _aSkill = null;
	// 特性関連
	protected ArrayList _aTrait = null;
	
	/// <summary>
	/// Both lists start empty, so forwarders do nothing and lookups find nothing until createSkill
	/// fills them; this one factory instance is reused for every skill and trait created.
	/// </summary>
	public BattleAbilityManager(BattleMonster mons)
	{
		_mons = mons;
		// ビルダーのインスタンス作成
		_factory = new AbilityFactory();
		// スキルの管理リストのインスタンス作成
		_aSkill = new ArrayList();
		// 特性の管理リストのインスタンス作成
		_aTrait = new ArrayList();
	}

    /// <summary>
    /// Since releaseSkill nulls both lists, nothing that reads them may run after this, including a
    /// second release.
    /// </summary>
    public void release()
	{
		// スキル用の配列をnullにしてゴミに
		releaseSkill();
		// ビルダーのインスタンスを破棄
		_factory = null;
	}

	/// <summary>
	/// Forwards control to each trait in sorted order, iterating the live list instead of a clone.
	/// </summary>
	public void control()
	{
		foreach (TraitBase trait in _aTrait) {
			trait.control();
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	///  スキル関連
	/////////////////////////////////////////////////////////////////////////////////////
	
	// 自分
	public BattleMonster m_mons{ get{ return _mons; } }
	// スキルの配列を取得する
	public ArrayList m_aSkill { get{ return _aSkill.Clone() as ArrayList; } }
	// 特性の配列を取得する
	public ArrayList m_aTrait { get{ return _aTrait.Clone() as ArrayList; } }
	
	/// <summary>
	/// プロファイル情報から、スキルの配列を作成する
	/// </summary>
	public void createSkill()
	{
         // もしーやすーを使っている時は必ずもしーやすーのもの
         ProfileMonster useProfattack=_mons.m_mosyasuProfile != null ? _mons.m_mosyasuProfile : _mons.m_profMons;

		// Each call rebuilds the skill list from scratch, using the chosen profile's available
		// skills.
		_aSkill = new ArrayList();
        //スキルを生成開始
        foreach (ProfileMonsterSkill skillProfile in useProfattack.m_aAvailableMonsSkill)
		{
            //スキル生成
            SkillBase skill = _factory.createSkill(skillProfile.m_skillId, _mons);
            // A null from the factory means no skill was built for that id, and the entry is
            // skipped.
            if (skill != null) {
            	// The profile entry is kept for the level check in getAvailableSkillAry and for
            	// matching in updateSkillPermit.
            	skill.m_profMonsSkill = skillProfile;

                    // 構築許可判定
		        	if (useProfattack.m_aPermitSkill.Count > 0) {
		        		// With a non-empty permit list, only skills the profile permits are
		        		// usable; for example, permits {A} with available {A, B} leaves B built
		        		// and listed but with m_useFlag false. An empty permit list enables every
		        		// skill.
		        		skill.m_useFlag = useProfattack.isSkillPermit(skillProfile);
		        	} else {
		        		skill.m_useFlag = true;
		        	}

				//== 敵専用スキルの場合、プレイヤーモンスターなら追加しない
				bool ADD_SKILL = (_mons.m_division == 1) || !skill.m_bEnemyOnly;
				
				// Only division 1 keeps skills marked enemy-only; for any other division such a
				// skill is released at once and never listed.
				if(ADD_SKILL) {
					_aSkill.Add(skill);
				} else {
					skill.release();	// 先に作成したスキルのリソースを開放しておく
				}
            }
        }
		
		//----------------------------------------
		// 特性生成開始
		_aTrait = new ArrayList();
		
		// Loops over a copy of the profile's trait id list, not the profile's own list.
		ArrayList aTraitId = useProfattack.m_aTraitId.Clone() as ArrayList;
		foreach (int traitId in aTraitId)
		{
			// One id can add several traits, since _createTrait follows connections.
			_createTrait(traitId);
		}

		// 自動ＭＰ回復持ちは後行するように並び替える
		_sortTrait();
	}
	
	/// <summary>
	/// Adds one trait and, recursively, every trait it connects to. It exits at once when the
	/// parade rule disables traits and skips ids already listed. For example, if A connects to B
	/// and B connects back to A, A is added, then B, and B's call for A stops at the duplicate
	/// check.
	/// </summary>
	private void _createTrait(int id)
	{
		// このバトルでは特性が使えないならすぐに帰る
		if ( ! _mons.m_manager.m_battleParam.m_paradeRule.m_bCanTrait) {
			return;
		}

		// 重複チェック
		foreach (TraitBase iTrait in _aTrait) {
			// Checked before the factory is called, which is also what ends connection cycles.
			if (id == iTrait.m_id) {
				return;
			}
		}
		
		TraitBase trait = _factory.createTrait(id, this._mons);
		if (trait != null)
		{				
			//== 敵専用特性の場合、プレイヤーモンスターなら追加しない
			bool ADD_TRAIT = (_mons.m_division == 1) || !trait.m_bEnemyOnly;
			
			if(ADD_TRAIT) {
				// Added before its connections are followed, so their duplicate checks already see
				// it.
				_aTrait.Add(trait);
			
				//== 連鎖特性の生成
				foreach(int connectionId in trait.m_param.m_aConnection) {
					this._createTrait(connectionId);
				}
			
			} else {
				// A trait dropped here does not pull in its connections.
				trait.release();	// 先に作成した特性のリソースを開放しておく
			}
		}
	}
	
	protected void _sortTrait()
	{
		AScomp.sort(_aTrait, new ZnCallback.SortCallback(_sortTraitList));
	}
	
	/// <summary>
	/// Returns true only when r is a TraitAutoDownMP and l is not; per the notes below, that keeps
	/// TraitAutoDownMP traits after the others. Pairs where both or neither are of that type return
	/// false.
	/// </summary>
	protected bool _sortTraitList(object l, object r)
	{
		TraitAutoDownMP left = (l as TraitAutoDownMP);
		if(left != null) {
			/// L は自動ＭＰ回復なので後ろ
			return false;
		}
		
		TraitAutoDownMP right = (r as TraitAutoDownMP);
		if(right != null) {
			/// R は自動ＭＰ回復なので後ろ
			return true;
		}
		
		/// どちらも該当しない
		return false;
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	///  スキル管理
	/////////////////////////////////////////////////////////////////////////////////////
	
	public void releaseSkill()
	{
		// スキル解放
		foreach(SkillBase skill in _aSkill) {
			// Each skill and then each trait is released before its list is dropped; methods that
			// iterate either list need a fresh createSkill after this.
			skill.release();
		}
		_aSkill = null;
		
		// 特性解放
		foreach(TraitBase trait in _aTrait) {
			trait.release();
		}
		_aTrait = null;
	}

	/// <summary>
	/// スキル一覧を取得
	/// </summary>
    public ArrayList getAvailableSkillAry()
	{
        // A skill is listed only if it is enabled, the monster's level reaches the profile level,
        // and current MP covers calcNeedMp. For example, at level 10 with 5 MP, a level-12 skill
        // or one needing 8 MP is left out.
        ArrayList availableSkillAry = new ArrayList();

		foreach(SkillBase skill in _aSkill) {
			// 無効なスキル
			if ( ! skill.m_useFlag) {
				continue;
			}
			// プロファイル参照が不正
			if ((skill.m_profMonsSkill != null) && (_mons.m_level < skill.m_profMonsSkill.m_level)) {
				continue;
			}
			// mpが足りない
			if(_mons.m_mp < skill.calcNeedMp()) {
				continue;
			}
			availableSkillAry.Add(skill);
		}
		
		return availableSkillAry;
	}

	/// <summary>
	/// カテゴリ指定でスキルを検索し、有効/無効を調べる
	/// </summary>
	/// <param name="category">スキルカテゴリ抽出</param>
	/// <returns>有効:true 無効:false</returns>
	public bool isAvailableSkillCategory(int category)
	{
		// Applies the same three filters as getAvailableSkillAry and returns true at the first
		// usable skill of the category; an empty list gives false.
		foreach(SkillBase skill in _aSkill) {
			// 無効なスキル
			if ( ! skill.m_useFlag) {
				continue;
			}
			// プロファイル参照が不正
			if ((skill.m_profMonsSkill != null) && (_mons.m_level < skill.m_profMonsSkill.m_level)) {
				continue;
			}
			// mpが足りない
			if(_mons.m_mp < skill.calcNeedMp()) {
				continue;
			}
			
			if(skill.m_skillParam.m_category == category) {
				// カテゴリが一致したら即返す
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 特性一覧を取得
	/// </summary>
    public ArrayList getAvailableTraitAry()
	{
        // The clone is shallow: callers get their own list, but the trait objects are shared, so
        // hooks called on them act on the managed traits.
        ArrayList availableTraitAry = _aTrait.Clone() as ArrayList;

		return availableTraitAry;
	}

	/// <summary>
	/// クラス指定で特性を検索する
	/// </summary>
	public TraitBase findTraitByClass(int classType)
	{
		// Returns the first match in sorted order, or null.
		foreach(TraitBase trait in getAvailableTraitAry()) {
			if(trait.m_classType == classType) {
				return trait;
			}
		}
		
		return null;
	}

	public ArrayList findTraitAryByClass(int classType)
	{
		// Collects every match, giving an empty list when none match.
		ArrayList findTraitAry = new ArrayList();
		
		foreach(TraitBase trait in getAvailableTraitAry()) {
			if(trait.m_classType == classType) {
				findTraitAry.Add(trait);
			}
		}
		
		return findTraitAry;
	}

	/// <summary>
	/// 構築スキルの有効、無効を設定
	/// </summary>
	public void updateSkillPermit(ProfileMonsterSkill targetSkill, bool enable)
	{
		foreach (SkillBase skill in _aSkill) {
			// スキルIDが一致した構築スキルを更新
			if (skill.m_profMonsSkill.equals(targetSkill, false)) {
				skill.m_useFlag = enable;
				break;
			}
		}
	}

	/// <summary>
	/// 特定の特性を検索
	/// </summary>
	public TraitBase getTrait(int traitId)
	{
		// Matches on the trait's m_id and returns null when absent.
		foreach(TraitBase trait in getAvailableTraitAry()) {
			if (trait.m_id == traitId) {
				return trait;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 特性を検索
	/// </summary>
	public ArrayList findTraitAryByType(int type)
	{
		ArrayList findTraitAry = new ArrayList();
		
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Filters on m_param.m_traitType; the type numbers passed by the methods below select
			// which traits take part in each calculation.
			if(trait.m_param.m_traitType == type) {
				findTraitAry.Add(trait);
			}
		}
		
		return findTraitAry;
	}

	/// <summary>
	/// 戦闘開始時
	/// </summary>
	public void battleStartOnFirst()
	{
		// This and most forwarders below call the same-named hook on each trait, in sorted order.
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.battleStartOnFirst();
		}
	}

	/// <summary>
	/// 戦闘開始時
	/// </summary>
	public void battleStart()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.battleStart();
		}
	}

	/// <summary>
	/// 戦闘終了時
	/// </summary>
	public void battleEnd()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.battleEnd();
		}
	}

	/// <summary>
	/// 命中判定する際のチェック
	/// </summary>
	public void doCheckHit(BattleMonster fromMons, SkillParam skill)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.doCheckHit(fromMons, skill);
		}
	}

	/// <summary>
	/// ＨＰダメージが発生する直前
	/// </summary>
	public void doHitHpDamage(BattleMonster targetMons)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.doHitHpDamage(targetMons);
		}
	}

	/// <summary>
	/// ＨＰダメージが発生した直後
	/// </summary>
	public void doDamageEnd(BattleMonster targetMons)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.doDamageEnd(targetMons);
		}
	}

	/// <summary>
	/// ＨＰダメージが発生する直前
	/// </summary>
	public void haveHitHpDamage(BattleMonster fromMons, DamageInfo damageInfo, int overDamage)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.haveHitHpDamage(fromMons, damageInfo, overDamage);
		}
	}

	/// <summary>
	/// ＨＰダメージが発生した直後
	/// </summary>
	public void haveDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.haveDamageEnd(fromMons, damageInfo);
		}
	}

	/// <summary>
	/// HPダメージスリップが発生した直後
	/// </summary>
	public void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Slip damage goes through the traits' haveDamageEnd hook, the same one that
			// haveDamageEnd above calls.
			trait.haveDamageEnd(fromMons, damageInfo);
		}
	}

	/// <summary>
	/// 自分にコンディション付与時
	/// </summary>
	public void addCondition(BattleMonster fromMons, ArrayList aConditionId)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.addCondition(fromMons, aConditionId);
		}
	}


	// レジストリチェック
	public int calcTraitResist(AbilityParam param, int resist)
	{
		ArrayList findTraitAry = this.findTraitAryByType(11);
		
		foreach (TraitBase trait in findTraitAry)
		{
			// Chains the value: each trait receives the previous trait's result, so with resist
			// 20, a first trait returning 30 hands 30 to the second.
			resist = trait.calcTraitResist(param, resist);
		}
		return resist;
	}

	// 相手のレジストリチェック
	public int calcTraitResistTarget(AbilityParam param, int resist, bool bReflect)
	{
		ArrayList findTraitAry = this.findTraitAryByType(15);
		
		foreach (TraitBase trait in findTraitAry)
		{
			// Chained the same way as calcTraitResist, with bReflect passed to each trait.
			resist = trait.calcTraitResistTarget(param, resist, bReflect);
		}
		return resist;
	}

	/// <summary>
	/// 相手の詠唱表示
	/// </summary>
	public void dispTraitPreChant(AbilityParam param)
	{
		// Type 33 traits also add damage in reviseTraitOffenceAbility.
		ArrayList findTraitAry = this.findTraitAryByType(33);

		foreach(TraitBase trait in findTraitAry)
		{
			trait.dispTraitPreChant(param);
		}
	}

	/// <summary>
	/// 自分のレジスト表示
	/// </summary>
	/// <param name="param"></param>
	public void dispTraitResist(AbilityParam param)
	{
		ArrayList findTraitAry = this.findTraitAryByType(11);
		
		foreach(TraitBase trait in findTraitAry)
		{
			trait.dispTraitResist(param);
		}
	}

	/// <summary>
	/// 相手のレジスト表示
	/// </summary>
	/// <param name="param"></param>
	public void dispTraitResistTarget(AbilityParam param)
	{
		ArrayList findTraitAry = this.findTraitAryByType(15);
		
		foreach(TraitBase trait in findTraitAry)
		{
			// Calls the dispTraitResist hook, the same one used for the monster's own resist, on
			// the type 15 traits that calcTraitResistTarget uses.
			trait.dispTraitResist(param);
		}
	}

	/// <summary>
	/// メタルボインチェック
	/// </summary>
	public bool hasMetalBody()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Matches m_param.m_id against a fixed id; the next three checks work the same way
			// with their own ids.
			if(trait.m_param.m_id == 230) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// メタルキラーチェック
	/// </summary>
	public bool hasMetalKiller()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			if(trait.m_param.m_id == 203) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 筐体の茨
	/// </summary>
	public bool hasAttackCanta()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			if(trait.m_param.m_id == 145) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 筐体の城壁
	/// </summary>
	public bool hasMahoCanta()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			if(trait.m_param.m_id == 144) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// コンディション治癒中スケール値の変更
	/// </summary>
	public float calcBadConditionHealFrameScale(float scale)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Chained, so each trait scales the result of the trait before it.
			scale = trait.calcBadConditionHealFrameScale(scale);
		}
		return scale;
	}

	/// <summary>
	/// 天真の気まぐれチェック
	/// </summary>
	public bool checkTenshinokimagure(DamageInfo dmgInfo)
	{
		// Returns false when no trait has that id or when the trait is not a
		// TraitTenshinokimagure.
		TraitTenshinokimagure trait = getTrait(165) as TraitTenshinokimagure;
		if (trait == null) {
			return false;
		}
		
		return trait.checkValid(dmgInfo);
	}

	/// <summary>
	/// よくないキゲン
	/// </summary>
	public bool checkBadTemper()
	{
		bool checkFlag = false;
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// The || short-circuits: once a trait returns true, checkBadTemper is not called on
			// the traits after it.
			checkFlag = checkFlag || trait.checkBadTemper();
		}
		return checkFlag;
	}

	/// <summary>
	/// 賭博ボディチェック
	/// </summary>
	public bool checkGambleBody(int attackMonsterId)
	{
		bool checkFlag = false;
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Same short-circuit: traits after the first true are not asked.
			checkFlag = checkFlag || trait.checkGambleBody(attackMonsterId);
		}
		return checkFlag;
	}

	/// <summary>
	/// 賭博可ダメージチェック
	/// </summary>
	public DamageInfo calcGambleBodyDamage(DamageInfo damageInfo)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Any value the trait call returns is discarded; every trait gets the same damageInfo
			// reference, and that reference is returned.
			trait.calcGambleBodyDamage(damageInfo);
		}
		return damageInfo;
	}

	/// <summary>
	/// メタルダメージチェック
	/// </summary>
	public DamageInfo calcMetalBodyDamage(DamageInfo damageInfo, bool bMetalGiri, bool bKougekihicchu)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Chained: each trait gets the DamageInfo the previous trait returned.
			damageInfo = trait.calcMetalBodyDamage(damageInfo, bMetalGiri, bKougekihicchu);
		}
		return damageInfo;
	}

	/// <summary>
	/// メタルキラーチェック
	/// </summary>
	public bool checkMetalKiller(DamageInfo dmgInfo, BattleMonster tagetMonster)
	{
		bool checkFlag = false;
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			// Short-circuits like checkBadTemper.
			checkFlag = checkFlag || trait.checkMetalKiller(dmgInfo, tagetMonster);
		}
		return checkFlag;
	}

	/// <summary>
	/// スキル防止チェック
	/// </summary>
	/// <returns>防止スキル true:防ぐ false:防がない</returns>
	public bool checkSkillValid(int skillId)
	{
		ArrayList findTraitAry = this.findTraitAryByType(14);
		foreach (TraitBase trait in findTraitAry)
		{
			TraitGuardSkill skill = trait as TraitGuardSkill;
			DebugUtil.assert((skill != null), "タイプと型が合ってない(TRAIT_TYPE_GUARD_SKILL) - BattleAbilityManager");
			// Returns true at the first trait that guards the skill, and false when none do or no
			// type 14 traits exist.
			if (skill.checkValid(skillId)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// ダメージ補正処理(攻撃時)
	/// ※Revised parade 仕様のみ
	/// </summary>
	/// <returns>The offence normal attack.</returns>
	/// <param name="dmg">Dmg.</param>
	public DamageInfo reviseTraitOffenceNormalAttack(DamageInfo dmg, BattleMonster targetMons)
	{
		int reviseDamage = 0;
		ArrayList findTraitAry = this.findTraitAryByType(1);
		foreach (TraitBase trait in findTraitAry)
		{
			TraitKiller kill = trait as TraitKiller;
			DebugUtil.assert((kill != null), "タイプと型が合ってない(TRAIT_TYPE_KILLER) - BattleAbilityManager");
			
			// Every killer trait sees the same unmodified dmg; the deltas are summed and applied
			// once, with the total floored at 0. For example, value 100 with deltas +30 and -150
			// gives max(-20, 0) = 0.
			reviseDamage += kill.checkReviseDamage(dmg, targetMons);
		}
		dmg.m_value = Mathf.Max(dmg.m_value + reviseDamage, 0);
		return dmg;
	}

	/// <summary>
	/// ダメージ補正処理(防御時)
	/// ※Revised parade 仕様のみ
	/// </summary>
	/// <returns>The offence normal attack.</returns>
	/// <param name="dmg">Dmg.</param>
	public DamageInfo reviseTraitDefenceNormalAttack(DamageInfo dmg, BattleMonster trgetMons)
	{
		// Returns dmg unchanged; targetMons is not read.
		return dmg;
	}

	/// <summary>
	/// ダメージ補正処理(攻撃時)
	/// ※Revised parade 仕様のみ
	/// </summary>
	/// <returns>The offence normal attack.</returns>
	/// <param name="dmg">Dmg.</param>
	public DamageInfo reviseTraitOffenceAbility(DamageInfo dmg, BattleMonster targetMons, AbilityParam ability)
	{
		int reviseDamage = 0;
		ArrayList findTraitAry = this.findTraitAryByType(0);
		foreach (TraitBase trait in findTraitAry)
		{
			TraitKokoroe kokoroe = trait as TraitKokoroe;
			DebugUtil.assert((kokoroe != null), "タイプと型が合ってない(TRAIT_TYPE_KOKOROE) - BattleAbilityManager");
			
			reviseDamage += kokoroe.checkReviseDamage(dmg, ability);
		}

		// 階級差ダメージ
		findTraitAry = this.findTraitAryByType(33);
		foreach (TraitBase trait in findTraitAry)
		{
			// Adds to the same total as the type 0 traits, before the single floor-at-0 update
			// below.
			reviseDamage += trait.calcHierarchyDamageMagnifi(dmg, ability);
		}

		dmg.m_value = Mathf.Max(dmg.m_value + reviseDamage, 0);

		return dmg;
	}

	/// <summary>
	/// ダメージ軽減処理(カオスシールドの特性による)
	/// ※Revised parade 仕様のみ
	/// </summary>
	/// <returns>The damage attack.</returns>
	public DamageInfo reviseTraitDefenceAbility(DamageInfo damageInfo, BattleMonster targetMons, AbilityParam ability)
	{
		int reviseDamage = 0;
		// Reads the type 12 traits of targetMons, not this monster's, so the reduction comes from
		// the monster passed in.
		ArrayList findTraitAry = targetMons.findTraitAryByType(12);
		foreach (TraitBase trait in findTraitAry)
		{
			TraitGuardDamage guarddamage = trait as TraitGuardDamage;
			DebugUtil.assert((guarddamage != null), "タイプと型が合ってない(TRAIT_TYPE_GUARD_DAMAGE) - BattleAbilityManager");
			
			reviseDamage += guarddamage.calcDamageDefence(damageInfo, ability);
		}

		// The summed deltas are applied once and floored at 0, as in the offence methods.
		damageInfo.m_value = Mathf.Max(damageInfo.m_value + reviseDamage, 0);

		return damageInfo;
	}

	/// <summary>
	/// ダメージリミット処理
	/// ※Revised parade 仕様のみ
	/// </summary>
	/// <returns>The damage limit.</returns>
	/// <param name="skill">Skill.</param>
	public DamageInfo calcDamageLimit(DamageInfo damageInfo, AbilityParam skill)
	{
		ArrayList findTraitAry = this.findTraitAryByType(16);
		foreach (TraitBase trait in findTraitAry)
		{
			TraitDamageCut damageCut = trait as TraitDamageCut;
			DebugUtil.assert((damageCut != null), "タイプと型が合ってない(TRAIT_TYPE_DAMAGE_CUT) - BattleAbilityManager");
			
			// Chained: each damage-cut trait limits the DamageInfo returned by the trait before
			// it.
			damageInfo = damageCut.calcDamageLimit(damageInfo, skill);
		}

		return damageInfo;
	}

	/// <summary>
	/// スキルを使う特性の有無をチェックし、有効な特性が見つかったならばそれを返す
	/// </summary>
	/// <returns>見つかった特性</returns>
	public TraitUseSkill checkSkillAction()
	{

		// かなり無駄な作りになってしまっているが、なるべく変更の影響を出さないようにあえてこうした

		TraitUseSkill retTrait = null;
		// checkValid is asked of every type 10 trait before one is picked, so each trait is
		// consulted even though at most one is returned.
		ArrayList traitAry = findTraitAryByType(10);
		ArrayList checkPassTraitAry = new ArrayList();

		// The foreach casts each element to TraitUseSkill, so every type 10 trait must be of that
		// class or an InvalidCastException is thrown.
		foreach (TraitUseSkill trait in traitAry) {
			if (trait.checkValid()) {
				checkPassTraitAry.Add(trait);
			}
		}

		// バリデーションチェック"も"通った特性が存在する場合
		if (checkPassTraitAry.Count > 0) {
			ZnRandom zRnd = ZnRandom.globalInstance();
			// Picks one passing trait using the global ZnRandom instance; with no passing trait,
			// the method returns null.
			int randomindex = zRnd.getRange16(0, checkPassTraitAry.Count - 1);
			retTrait = checkPassTraitAry[randomindex] as TraitUseSkill;
		}

		return retTrait;
	}
	
	/// <summary>
	/// アクション開始
	/// </summary>
	public void actionStart()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.actionStart();
		}
	}
	
	/// <summary>
	/// アクション完了
	/// </summary>
	public void actionEnd()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.actionEnd();
		}
	}
	
	/// <summary>
	/// スキル命中
	/// </summary>
	public void doSkillHit(AbilityParam param)
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.doSkillHit(param);
		}
	}

	public void doAttackHit()
	{
		foreach(TraitBase trait in getAvailableTraitAry())
		{
			trait.doAttackHit();
		}
	}

	public void criticalDamage(BattleMonster attack, BattleMonster defence)
	{
		ArrayList findTraitAry = this.findTraitAryByType(9);

		// As in checkSkillAction, each type 9 trait must be a TraitCriticalTenshion for the
		// foreach cast to succeed.
		foreach(TraitCriticalTenshion trait in findTraitAry)
		{
			trait.executeTenshion(attack, defence);
		}
	}

	/// <summary>
	/// パラメータ参照先を、重複ロジックとして実装する
	/// </summary>
	public int calcStatusHp(int hp, ArrayList aAlivePartyProfMons)
	{
		int plusHp = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			// Each trait sees the same base hp and only its difference is summed, so effects add
			// rather than compound. For example, hp 100 with traits returning 120 and 110 gives
			// 130, not 132. The other calcStatus methods follow this rule.
			plusHp += (trait.calcStatusHp(hp, aAlivePartyProfMons) - hp);
		}
		
		return hp + plusHp;
	}
	public int calcStatusMp(int mp, ArrayList aAlivePartyProfMons)
	{
		int plusMp = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusMp += (trait.calcStatusMp(mp, aAlivePartyProfMons) - mp);
		}
		
		return mp + plusMp;
	}
	public int calcStatusAtk(int atk, ArrayList aAlivePartyProfMons)
	{
		int plusAtk = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusAtk += (trait.calcStatusAtk(atk, aAlivePartyProfMons) - atk);
		}
		
		return atk + plusAtk;
	}
	public int calcStatusDef(int def, ArrayList aAlivePartyProfMons)
	{
		int plusDef = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusDef += (trait.calcStatusDef(def, aAlivePartyProfMons) - def);
		}
		
		return def + plusDef;
	}
	public int calcStatusAgl(int agl, ArrayList aAlivePartyProfMons)
	{
		int plusAgl = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusAgl += (trait.calcStatusAgl(agl, aAlivePartyProfMons) - agl);
		}
		
		return agl + plusAgl;
	}
	public int calcStatusInt(int inte, ArrayList aAlivePartyProfMons)
	{
		int plusInt = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusInt += (trait.calcStatusInt(inte, aAlivePartyProfMons) - inte);
		}
		
		return inte + plusInt;
	}
	public float calcStatusCrt(float crt, ArrayList aAlivePartyProfMons)
	{
		float plusCrt = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusCrt += (trait.calcStatusCrt(crt, aAlivePartyProfMons) - crt);
		}
		
		return crt + plusCrt;
	}
	public float calcStatusDdg(float ddg, ArrayList aAlivePartyProfMons)
	{
		float plusDdg = 0;
		
		foreach(TraitBase trait in _aTrait)
		{
			plusDdg += (trait.calcStatusDdg(ddg, aAlivePartyProfMons) - ddg);
		}
		
		return ddg + plusDdg;
	}

	/// <summary>
	/// ゲーム終了時にパーツ系特性が外れているか確認する
	/// </summary>
	public void gameEnd()
	{
		// Iterates the live list, like control.
		foreach (TraitBase trait in _aTrait) {
			trait.gameEnd();
		}
	}
}
