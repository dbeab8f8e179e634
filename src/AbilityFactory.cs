/*
 * Turns ability ids into concrete skill and trait objects. createSkill looks up the SkillParam,
 * rejects ids that have no param or no m_swf, tries an explicit id switch, and then falls back on
 * the param's m_hierarchy. createTrait looks up the TraitParam, tries an id switch, and otherwise
 * walks an if-else chain on m_traitType that ends in a plain TraitBase. Both methods are virtual,
 * so a subclass can replace the mapping.
 */
using System;

public class AbilityFactory {

  public AbilityFactory() {
  }

  /// <summary>
  /// Returns null when the param is missing, when m_swf is null, or when neither the id nor the
  /// hierarchy matches. Callers must handle a null result.
  /// </summary>
  public virtual SkillBase createSkill(int skillId, BattleMonster mons) {
    SkillBase resSkill = null;
    SkillParam prm = SkillManager.getInstance().getSkillParam((object)skillId);
    if(prm == null) {
      return null;
    }

    // A param without m_swf is rejected, even if its id would otherwise match a case below.
    if(prm.m_swf == null) {
      return null;
    }

    // An explicit id match always wins over the hierarchy fallback below.
    switch(skillId) {
    // Eight ids share SkillHealHp. Each instance receives its own skillId, the same key used for
    // the param lookup.
    case (int)EFFECT_SKILL.HEAL_HP:                     // おまじない
    case (int)EFFECT_SKILL.UP_HEAL_HP:                  // ホイミ
    case (int)EFFECT_SKILL.SUPER_UP_HEAL_HP:            // ベホイミ
    case (int)EFFECT_SKILL.ALL_HEAL_HP:                 // ベホマラー
    case (int)EFFECT_SKILL.HEAL_ONESELF_HP:             // ベホマ
    case (int)EFFECT_SKILL.EX_ALL_HEAL_HP:              // ジゴスパーク(味方回復)
    case (int)EFFECT_SKILL.EX_ONESELF_HEAL_HP:          // ジゴスパーク(自分回復)
    case (int)EFFECT_SKILL.ALL_HEAL_HP_WITHOUT_RUNAWAY: // メラゾーマ(味方回復)
      resSkill = new SkillHealHp(skillId, mons);
      break;
    // Both revive ids map to one class.
    case (int)EFFECT_SKILL.RIVIVE:          // ザメハ
    case (int)EFFECT_SKILL.RIVIVE_RED:      // ザオラル
      resSkill = new SkillRivive(skillId, mons);
      break;
    // Both MP-absorb ids share SkillAbsorbMp.
    case (int)EFFECT_SKILL.ABSORB_MP:           // ドレイン
    case (int)EFFECT_SKILL.EX_ABSORB_MP:        // れんごくフレイム
      resSkill = new SkillAbsorbMp(skillId, mons);
      break;
    case (int)EFFECT_SKILL.STUN:            // マヒャド
      resSkill = new SkillMahoyaru(skillId, mons);
      break;
    case (int)EFFECT_SKILL.SLEEP:           // マフラー
      resSkill = new SkillMafueru(skillId, mons);
      break;

    // The YAMIJIGOKU family ids each map to their own class.
    case (int)EFFECT_SKILL.YAMIJIGOKU:      // ヤミジゴク
      resSkill = new SkillItetsukuhadou(skillId, mons);
      break;
    case (int)EFFECT_SKILL.ALL_YAMIJIGOKU:  // ヤミザキ
      resSkill = new SkillYaminohadou(skillId, mons);
      break;
    case (int)EFFECT_SKILL.ALL_REGEN_HP:           // ヒカリノハドー
      resSkill = new SkillHikarinohadou(skillId, mons);
      break;
    case (int)EFFECT_SKILL.ALL_FOG:         // クロイキリ
      resSkill = new SkillKuroikiri(skillId, mons);
      break;
    // DAMAGE_MP and FULL_DAMAGE_MP share SkillDamageMp.
    case (int)EFFECT_SKILL.DAMAGE_MP:           // マインドアタック
    case (int)EFFECT_SKILL.FULL_DAMAGE_MP:      // だんだん坂を転がるスライム
      resSkill = new SkillDamageMp(skillId, mons);
      break;
    // The three dispel ids share SkillRemoveCondition.
    case (int)EFFECT_SKILL.DISPEL_ALL:          // ディスペル
    case (int)EFFECT_SKILL.DISPEL_UP:           // バイキルト
    case (int)EFFECT_SKILL.DISPEL_DOWN:         // スカラ
      resSkill = new SkillRemoveCondition(skillId, mons);
      break;
    // The three confusion ids share SkillZaki.
    case (int)EFFECT_SKILL.CONFUSION_SINGLE:    // チャザ
    case (int)EFFECT_SKILL.CONFUSION_ALL:       // チャルメラ
    case (int)EFFECT_SKILL.CONFUSION_RUNAWAY:   // マドゥーサ
      resSkill = new SkillZaki(skillId, mons);
      break;
    case (int)EFFECT_SKILL.ABSORB_RUNAWAY:      // メタビッシュ
      resSkill = new SkillMegante(skillId, mons);
      break;
    // Both absorb-buff ids map to SkillMegazaru.
    case (int)EFFECT_SKILL.ABSORB_BUFF:         // マホトラ
    case (int)EFFECT_SKILL.EX_ABSORB_BUFF:
      resSkill = new SkillMegazaru(skillId, mons);
      break;
    case (int)EFFECT_SKILL.GAUGE_SUP:         // マムド
      resSkill = new SkillTentionUp(skillId, mons);
      break;
    case (int)EFFECT_SKILL.DESTROY_CARRIAGE:    // マジンギリ
      resSkill = new SkillMajingiri(skillId, mons);
      break;
    case (int)EFFECT_SKILL.DODOME:              // ミナゴロシ
      resSkill = new SkillMinagorosi(skillId, mons);
      break;
    case (int)EFFECT_SKILL.COVER:           // ナカマヲヨブ
      resSkill = new SkillNakamawoyobu(skillId, mons);
      break;
    case (int)EFFECT_SKILL.STRENGTHEN_ABSORB_MP:   // モシャス
      resSkill = new SkillMosyasu(skillId, mons);
      break;
    case (int)EFFECT_SKILL.ABSORB_STATUS_UP:    // なめまわす
    case (int)EFFECT_SKILL.ABSORB_ALL_STATUS_UP:    // なめまわす(味方)
      resSkill = new SkillBetan(skillId, mons);
      break;
    // All nine DECLARATION ids share SkillZangekiTribe.
    case (int)EFFECT_SKILL.DECLARATION_ATTACK:  // りゅうのきば
    case (int)EFFECT_SKILL.DECLARATION_DEFENDER:// おおばくはつ
    case (int)EFFECT_SKILL.DECLARATION_MAGIC:   // メガトンハンマー
    case (int)EFFECT_SKILL.DECLARATION_IDENTIFY:// かがやくいき
    case (int)EFFECT_SKILL.DECLARATION_AVOID:   // じゅうたんばくだん
    case (int)EFFECT_SKILL.DECLARATION_HATE:    // さそうおどり
    case (int)EFFECT_SKILL.DECLARATION_COUNTER: // あぶないみずぎ
    case (int)EFFECT_SKILL.DECLARATION_DEFENDER2:   // おおばくはつ(通常の守備力減少の2倍)
    case (int)EFFECT_SKILL.DECLARATION_MAGIC_COUNTER: // フルパワーじこかいふく
      resSkill = new SkillZangekiTribe(skillId, mons);
      break;
    case (int)EFFECT_SKILL.CONFUSION_METAL:         // ベロベロバー
      resSkill = new SkillBasirura(skillId, mons);
      break;
    // The explicit id gets SkillAddCondition, the same class the fallback picks for zero-damage
    // condition skills.
    case (int)EFFECT_SKILL.ADD_CONDITION_SKILL:     // 偽スキル
      resSkill = new SkillAddCondition(skillId, mons);
      break;
    }

    if(resSkill == null) {
      // Runs only when no explicit id matched. Only the hierarchies listed here produce a skill.
      switch(prm.m_hierarchy) {
      case (int)EClass.SKILL_TYPE.SUPPORT: // サポート
      case (int)EClass.SKILL_TYPE.ATTACK_GROUP: // 範囲攻撃
      case (int)EClass.SKILL_TYPE.BREATH: // ブレス
      case (int)EClass.SKILL_TYPE.BREATH_GROUP: // ブレス(全体)
        // 攻撃力がゼロなら状態異常のみのスキルとする
        if(prm.m_damageNumber == 0F && 0 < prm.m_aConditionId.Count) {
          resSkill = new SkillAddCondition(skillId, mons);
        } else {
          // Only BREATH gets SkillBreath. BREATH_GROUP, SUPPORT and ATTACK_GROUP with damage all
          // get SkillDamageHp.
          resSkill = prm.m_hierarchy == (int)EClass.SKILL_TYPE.BREATH ? new SkillBreath(skillId, mons) : new SkillDamageHp(skillId, mons);
        }
        break;
      // ATTACK_SINGLE gets SkillZangeki whatever its damage or conditions.
      case (int)EClass.SKILL_TYPE.ATTACK_SINGLE: // 単体攻撃
        resSkill = new SkillZangeki(skillId, mons);
        break;
      case (int)EClass.SKILL_TYPE.HARMLESS:
        resSkill = new SkillHarmless2(skillId, mons);
        break;
      }
    }

    // Any other hierarchy value leaves resSkill null, so no skill is created.
    if(resSkill == null) {
      return null;
    }

    return resSkill;
  }

  /// <summary>
  /// Returns null only when the TraitParam lookup fails. Every branch of the fallback chain creates
  /// an object with new.
  /// </summary>
  public virtual TraitBase createTrait(int traitId, BattleMonster mons) {
    TraitBase resTrait = null;
    TraitParam prm = SkillManager.getInstance().getTraitParam((object)traitId);
    if(prm == null) {
      return null;
    }

    // Explicit ids win over the trait-type chain below.
    switch(traitId) {
    case (int)EFFECT_TRAIT.METALBODY:   // メタルボディ
      resTrait = new TraitMetalBody(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DOUBLE:  // ツインヘッド
    case (int)EFFECT_TRAIT.DOUBLE_HEAD:  // トリプルヘッド
    case (int)EFFECT_TRAIT.PROTECT:  // みがわり「庇う」の判定はひとまず特性に統合
      // Three ids, including PROTECT, share TraitDouble.
      resTrait = new TraitDouble(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DIVIDE_AGAIN: // サイジョノアガキ
    case (int)EFFECT_TRAIT.DIVIDE_BODY: // 分裂
      resTrait = new TraitSplit(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.SPECIAL_COUNTER:
    case (int)EFFECT_TRAIT.ADD_NEGAERI_GAUGE:    // ぶつかり稽古
      resTrait = new TraitNegaeri(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.GAUGE_GASOMAGASO: // 最後のアガキ
      resTrait = new TraitSaigonoagaki(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.MAHOTORA_DAMAGE: // マホトラ抵抗
      resTrait = new TraitMahotoraKougeki(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.ZAKI_DAMAGE: // 魔封じ抵抗
      resTrait = new TraitZakiKougeki(traitId, mons);
      break;
    // All five NEGAERI ids share TraitTensionEncount.
    case (int)EFFECT_TRAIT.NEGAERI1: // テンションＵＰ値ダメージ判定
    case (int)EFFECT_TRAIT.NEGAERI2: // テンションＵＰ値ダメージ判定
    case (int)EFFECT_TRAIT.NEGAERI3: // テンションＵＰ値ダメージ判定
    case (int)EFFECT_TRAIT.NEGAERI4: // テンションＵＰ値ダメージ判定
    case (int)EFFECT_TRAIT.NEGAERI5: // テンションＵＰ値ダメージ判定
      resTrait = new TraitTensionEncount(traitId, mons);
      break;
    // All three EXPEND_MP ids share TraitExpendMpScale.
    case (int)EFFECT_TRAIT.EXPEND_MP_ASC:      // MP消費ダメージ判定(100%から+基準値)
    case (int)EFFECT_TRAIT.EXPEND_MP_PAR:      // MP消費ダメージ判定(割合)
    case (int)EFFECT_TRAIT.EXPEND_MP_DEC:      // MP消費ダメージ判定(100%から-基準値)
      resTrait = new TraitExpendMpScale(traitId, mons);
      break;
    // All twenty SUCKERPUNCH ids map to one TraitSuckerPunch class.
    case (int)EFFECT_TRAIT.SUCKERPUNCH1:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH2:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH3:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH4:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH5:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH6:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH7:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH8:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH9:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH10:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH11:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH12:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH13:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH14:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH15:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH16:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH17:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH18:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH19:   // ひきょうなてだめだ
    case (int)EFFECT_TRAIT.SUCKERPUNCH20:   // ひきょうなてだめだ
      resTrait = new TraitSuckerPunch(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.SMART_KILL:   // アイアスブレード
      resTrait = new TraitIatsu(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.PRESSURE:      // プレッシャー
      // These cases build their trait through static generators. If a generator returns null, the
      // trait falls through to the type chain below.
      resTrait = TraitPressure.generateTraitPressure(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.GOGGLE:      // ゴーグル
      resTrait = TraitPressure.generateTraitGoggle(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.LOVELY:      // らぶりー
      resTrait = TraitPressure.generateTraitLovely(traitId, mons);
      break;
    // All three SULK ids share TraitSulk.
    case (int)EFFECT_TRAIT.SULK:        // すねる
    case (int)EFFECT_TRAIT.SULK1:       // すねる1
    case (int)EFFECT_TRAIT.SULK2:       // すねる2
      resTrait = new TraitSulk(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.AUTO_HEAL_HP:    // 自動回復HP
      resTrait = new TraitAutoHealHP(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.AUTO_HEAL_MP:    // 自動回復MP
      resTrait = new TraitAutoHealMP(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.AUTO_DOWN_MP:    // 自動減少MP
      resTrait = new TraitAutoDownMP(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.CRITICAL_TENSHION:       // キョクタンナキメ
    case (int)EFFECT_TRAIT.CRITICAL_TENSHION_ALIVE: // キョクタンウゴキ
      resTrait = new TraitCriticalTenshion(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DYING_TENSHION:  // テンションキョクタン
      resTrait = new TraitDyingTenshion(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.KILL_TENSHION:  // テンションアゲアゲハッスル
      resTrait = new TraitKillTenshion(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.MAGURE:  // 天使の気紛れ
      resTrait = new TraitTenshinokimagure(traitId, mons);
      break;

    // The three COUNTER ids share TraitCounterAttack.
    case (int)EFFECT_TRAIT.COUNTER_DAMAGE: // かげうち
    case (int)EFFECT_TRAIT.COUNTER_ATTACK: // きみがらの盾
    case (int)EFFECT_TRAIT.COUNTER_HOJO: // てきぶん
      resTrait = new TraitCounterAttack(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.GAMBLE_BODY: // けいにんかかあ
      resTrait = new TraitGambleBody(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DYING_HEAL_MP: // したにみぬびと
      resTrait = new TraitDyingHealMP(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DYING_CURE_CONDITION: // かぜよみ
      resTrait = new TraitDyingCureCondition(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.KOKORO_KUJIKEN: // あばれころし
      resTrait = new TraitKujikenuKokoro(traitId, mons);
      break;
    // Each of these two ids uses its own TraitTsuneniCanta generator.
    case (int)EFFECT_TRAIT.TSUNENI_ATTACK: // つねにせめのカンタ
      resTrait = TraitTsuneniCanta.generateAttackcanta(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.TSUNENI_MAHO: // つねにまほうのカンタ
      resTrait = TraitTsuneniCanta.generateMahocanta(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.DISP_ONLY: // ディールオンリー
    case (int)EFFECT_TRAIT.DYUMANOHOHYO: // 悪魔の瞳
      resTrait = new TraitDispOnly(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.TAIDENTAISHITSU: // 堕天体質
      resTrait = TraitSpecialCounterAttack.generateTaidentaishitsu(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.KYOSENSHI: // 教唆師
      // This case and ATEZUPPOU receive this factory instance, so an overriding subclass is the
      // one passed to them.
      resTrait = new TraitKyosenshi(traitId, mons, this);
      break;
    case (int)EFFECT_TRAIT.ATEZUPPOU: // あてずっぽう
      resTrait = new TraitAtezuppou(traitId, mons, this);
      break;
    case (int)EFFECT_TRAIT.SHIPPEGAESHI: // しっぺ返し
      resTrait = new TraitShippegaeshi(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.PANDEMIC: // 疫病
      // Uses the same TraitSpecialCounterAttack generator family as TAIDENTAISHITSU.
      resTrait = TraitSpecialCounterAttack.generatePandemic(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.NOU_NO_SHIZEN: // 脳の主
      resTrait = new TraitShizenchiyu(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.SUPPORT_BOOST: // 腐殺の徒氏
      resTrait = new TraitFukutsunotoushi(traitId, mons);
      break;

    // All five SKILLDAMAGE ids share TraitCalcSkillHierarchyBonus.
    case (int)EFFECT_TRAIT.SKILLDAMAGE1: // 魔法師
    case (int)EFFECT_TRAIT.SKILLDAMAGE2: // 術師師
    case (int)EFFECT_TRAIT.SKILLDAMAGE3: // 呪術師
    case (int)EFFECT_TRAIT.SKILLDAMAGE4: // 精霊術師
    case (int)EFFECT_TRAIT.SKILLDAMAGE5: // 熟練の技
      resTrait = new TraitCalcSkillHierarchyBonus(traitId, mons);
      break;

    case (int)EFFECT_TRAIT.FRIENDSHIP_HIGH: // 懐かれ体質
      // FRIENDSHIP_HIGH and LOVE_HIGH use two generators of TraitFriendshipPower.
      resTrait = TraitFriendshipPower.generateFriendshipPower(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.LOVE_HIGH: // 愛情体質
      resTrait = TraitFriendshipPower.generateLovePower(traitId, mons);
      break;
    case (int)EFFECT_TRAIT.METAL_KILLER: // メタルキラー
      resTrait = new TraitMetalKiller(traitId, mons);
      break;
    }

    if(resTrait == null) {
      // The exact kind matches are checked before TraitStatusUp.checkTraitType, so a kind that
      // matches both takes the earlier class. After those, any trait with condition ids becomes
      // TraitAttackCondition, and anything left becomes TraitBase.
      if(prm.m_traitType == (int)TableEquipment.KIND.COMBO) {
        // きずなのチカラ
        resTrait = new TraitCombo(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.KOKOROE) {
        // 個性
        resTrait = new TraitKokoroe(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.KILLER) {
        // キラー
        resTrait = new TraitKiller(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.SKILL_TECHNIQUE) {
        // ワザキョウテキ
        resTrait = new TraitSkillTechnique(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.CONDITION_MASTER) {
        // 状態異常キョウテキ
        resTrait = new TraitConditionMaster(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.GUARD_DAMAGE) {
        // 攻撃軽減
        resTrait = new TraitGuardDamage(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.GUARD_PROBABILITY) {
        // 確率軽減
        resTrait = new TraitGuardProbability(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.RESIST_SET_TARGET) {
        // ターゲット耐性付与
        resTrait = new TraitResistSetTarget(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.DAMAGE_CUT) {
        // 受けるダメージ量のカット
        resTrait = new TraitDamageCut(traitId, mons);
      } else if(prm.m_traitType == (int)TableEquipment.KIND.GUARD_SKILL) {
        // 防御力増減(スキル)
        resTrait = new TraitGuardSkill(traitId, mons);
      } else if(TraitStatusUp.checkTraitType(prm.m_traitType)) {
        // 能力増減
        resTrait = new TraitStatusUp(traitId, mons);
      } else if(prm.m_aConditionId.Count > 0) {
        // 状態攻撃
        resTrait = new TraitAttackCondition(traitId, mons);
      } else {
        // 特に何もなし
        resTrait = new TraitBase(traitId, mons);
      }
    }

    if(resTrait == null) {
      return null;
    }

    return resTrait;
  }


}
