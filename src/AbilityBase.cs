/*
 * The common base for abilities. It stores the id and the owning monster, lets subclasses build
 * _param in _createParam, and provides condition-list expansion and the condition success roll.
 * _checkSuccessCondition gets a resist type from HitInfoHelper and passes it to _checkSuccess.
 * That method applies the parade-rule override, then the resist cutoffs, then a target guard roll,
 * then a scaled success roll.
 */
using System.Collections;

public class AbilityBase {
  protected const int _HACK_DOWN = -1;
  protected const int _MAGIC_BARRIER = 1;

  protected const int _ABILITY_TYPE_SKILL = 0;
  protected const int _ABILITY_TYPE_TRAIT = 1;

  protected int _id;
  protected AbilityParam _param;
  protected BattleMonster _mons;
  protected int _abilityType;


  public AbilityBase(int id, BattleMonster mons) {
    _id = id;
    _mons = mons;

    // A virtual call made from the base constructor runs before the derived constructor body. An
    // override can therefore use only id, mons and field initializers.
    _createParam();
  }

  protected virtual void _createParam() { }

  public virtual void control() { }
  public virtual void release() { }

  public AbilityParam m_abilityParam { get { return _param; } }

  public virtual int m_id { get { return _id; } }
  /// <summary>
  /// Requires _param. The base _createParam leaves it null.
  /// </summary>
  public virtual string m_name { get { return _param.m_name; } }
  public virtual bool m_bEnemyOnly { get { return _param.m_bEnemyOnly; } }

  public virtual ArrayList getConditionAry() {
    // Each condition id is repeated conditionPower times, with at least one copy. For example,
    // power 3 with ids [A,B] gives [A,A,A,B,B,B], and power 0 gives [A,B].
    int addC = ZnUtils.max(_param.m_conditionPower, 1);

    ArrayList result = new ArrayList();
    foreach(int item in _param.m_aConditionId) {
      for(int i = 0; i < addC; ++i) {
        result.Add(item);
      }
    }

    return result;
  }

  public int getResist(BattleMonster targetMons, bool bReflect = false) {
    AbilityResistParam ret = HitInfoHelper.getInstance().getResist(
        _mons, targetMons, _param, bReflect
        );
    return ret.m_type;
  }

  public virtual int useResistId(BattleMonster targetMons) {
    return HitInfoHelper.getInstance().getUseResist(
        targetMons, _param).m_id;
  }

  // 与えられたパラメータでOKか調べる
  protected virtual int _checkSuccess(AbilityParam ap, int resist, BattleMonster targetMons) {
    // The condition rolled for comes from ap.m_lottery, not from the condition list.
    int conditionId = ap.m_lottery;

    // The battle's parade rule can force success before resist is looked at.
    if(_mons.m_manager.m_battleParam.m_paradeRule.checkSuccess(ap)) {
      return (int)HitInfoHelper.eRESULT.SUCCESS;
    }

    // Resist type 2 blocks the effect, and 3 or above succeeds outright. Lower values go on to the
    // rolls.
    if(resist == 2) {
      return (int)HitInfoHelper.eRESULT.NO_EFFECT;
    }
    if(resist >= 3) {
      return (int)HitInfoHelper.eRESULT.SUCCESS;
    }

    // 状態異常を調べる
    if(!SkillTable.isExistsTable(conditionId)) {
      // 異常がない
      return (int)HitInfoHelper.eRESULT.FAIL;
    }

    bool res_perSuccess = false;

    float par = 0;
    // The guard comes from the target's resists, scaled by 2 - criticalPer. With criticalPer 1, a
    // guard of 20 stays 20 and the first roll must land below 80. With no target, the guard stays
    // 0.
    if(targetMons != null) {
      par = targetMons.calcDecConditionGuardByResistIds(_param.m_aResist);
      par *= 2f - criticalPer(targetMons);
    }
    if(ZnRandom.globalInstance().getRange16(0, 99) < AScomp.toInt(100f - par)) {
      float num = 0;

      // 確率成功判定(抵抗係数を掛けて)
      num = SkillTable.getSuccessPercent(conditionId, resist);

      // パラメータの確率増減
      num *= criticalPer(targetMons);

      // 状態異常
      float addc = _mons.calcAddConditionBonusByResistIds(_param.m_aResist);
      // The success percent is scaled by criticalPer, the owner's condition bonus and the trait
      // bonus. For example, 40 with a bonus of 25 gives 50, and an addl of 1.2 gives 60; the roll
      // must then be below 60.
      num *= 1 + (addc / 100f);

      float addl = _mons.calcAddLotTraitBonus(_param);
      num *= addl;

      res_perSuccess = (ZnRandom.globalInstance().getRange16(0, 99) < AScomp.toInt(num));

    } else {
      res_perSuccess = false;
    }

    if(targetMons != null) {
      // The target is told true when the condition failed, whether at the guard roll or the
      // success roll.
      targetMons.dispDecConditionGuard(!res_perSuccess);
    }

    return (res_perSuccess)
        ? (int)HitInfoHelper.eRESULT.SUCCESS
        : (int)HitInfoHelper.eRESULT.FAIL;
  }

  /// <summary>
  /// At 1 it leaves both the guard and the success percent unchanged. Overrides scale both, in
  /// opposite directions.
  /// </summary>
  public virtual float criticalPer(BattleMonster targetMons = null) {
    return 1f;
  }

  protected virtual int _checkSuccessCondition(BattleMonster targetMons, bool bReflect = false) {
    int resist = getResist(targetMons, bReflect);
    return _checkSuccess(_param, resist, targetMons);
  }
}
