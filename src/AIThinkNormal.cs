/*
 * The default strategy. update waits until doWait allows it, then dispatches on _mode to the
 * search, attack-approach, carriage-approach, escape or skill handler. The constructor tunes
 * _config from the PvP, stadium and enemy-side flags. _search picks a target through an ordered
 * list of checks and moves into approach mode through setAttackApproach. _attack_approach may
 * switch targets or drop back to search, and _attack_approach_carriage attacks the carriage and
 * then escapes.
 */
using System.Collections;

public class AIThinkNormal : AIBase2 {
  public AIThinkNormal(BattleMonster owner)
      : base(owner) {

    // The enemy-side settings apply only outside PvP and outside stadium mode. For example, an
    // enemy-side monster in a stadium gets diveCheck false, so m_searchCarriage and
    // m_denyMultiSkillAttack keep their base values.
    bool diveCheck = _owner.m_bDivEnemy;
    if(_owner.m_manager.m_battleParam.m_bPvp) {
      diveCheck = false;
    }

    if(_owner.m_manager.m_aiManager.m_bStadiumMode) {
      // スタジアムモードならばデフォルトを変更
      diveCheck = false;

      // m_aiCommand is read here at construction, so it must be set before the strategy is created
      // for these stadium settings to apply.
      if(_owner.m_aiProf.m_aiCommand == (int)AIConst.ECommand.ATTACK_CARRIAGE ||
        _owner.m_aiProf.m_aiCommand == (int)AIConst.ECommand.ATTACK_TURN
        ) {
        _config.m_collisionTarget = false;   // 当たり判定を切る
        _config.m_againstTarget = false;    // 攻撃判定のwaitを切る
        _config.m_searchTargetForStadium = true;    // スタジアム用のサーチ
      }
    }

    if(diveCheck) {
      // 敵側の設定
      _config.m_searchCarriage = owner.m_profMons.m_bCarriageTarget;
      // 複数スキル攻撃を禁止する
      _config.m_denyMultiSkillAttack = true;
    }
  }

  public override void reset() {
    base.reset();
  }

  public override bool update(ArrayList targets) {
    // While doWait does not allow thinking, no mode handler runs and no request is changed.
    if(!doWait()) {
      return false;
    }

    switch(_mode) {
    case MODE_SEARCH:
      return _search(targets);
    case MODE_ATTACK_APPROACH:
      return _attack_approach(targets);
    case MODE_ATTACK_APPROACH_CARRIAGE:
      return _attack_approach_carriage(targets);
    case MODE_ESCAPE:
      return doEscape();
    case MODE_USESKILL:
      return doUseSkill();
    }

    return false;
  }

  // 通常サーチャー
  protected bool _search(ArrayList targets) {
    // Checks run in a fixed priority order: encounter, skill, counterattack, stadium
    // counterattack, run-away target, backstep, then target selection. The first check that
    // applies decides the result.
    BattleMonster targ = null;
    int numTargs;
    BattleMonster nearTarg;
    bool res;
    bool isAttack = isAttackCommand();

    // res starts from m_searchTarget. Later it can be cleared by the searchTarget or no-attack
    // checks, but the backstep check can set it true again.
    res = _config.m_searchTarget;

    // PvP以外で敵と遭遇中なら何もしない
    if(_owner.isPVP() == false) {
      // Outside PvP, an ongoing encounter stops all further thinking this tick.
      if(isEnemyEncout()) {
        return doNothing();
      }
    }

    // 1. ターゲットがいればターゲットを探す
    nearTarg = selectNearestTargets(targets);

    // 2-1. ターゲットがいれば何かスキルを使う
    if(useSkill(targets, nearTarg)) {
      // Skills take priority over every targeting rule below.
      return doUseSkill();
    }

    // 3.近いやつが攻撃してきたら攻撃する
    if(!_owner.isPVP()) {
      // Counterattacks the nearest target only when its alert equals AI_ALERT_MIN, the monster is
      // not under CONDITION_RUN_AWAY, and it has an attack command.
      int alert = getAIAlert(nearTarg);
      if(alert == BattleMonster.AI_ALERT_MIN &&
           !_owner.isCondition(BattleMonster.CONDITION_RUN_AWAY) &&
           isAttack
        ) {
        setAttackApproach(nearTarg);
        return doAttackApproach();
      }
    }

    // 3.2 攻撃してきたら攻撃する・スタジアム用
    if(_config.m_searchTargetForStadium &&
       !_owner.m_manager.m_aiManager.getExistAttackerEnemy(_owner.m_bDivEnemy)) {
      // This stadium check runs only when the AI manager reports no attacking enemy for this side.
      // It ignores run-away status and the attack command.
      int alert = getAIAlert(nearTarg);
      if(alert == BattleMonster.AI_ALERT_MIN) {
        setAttackApproach(nearTarg);
        return doAttackApproach();
      }
    }

    // 4.怯え目標がある場合は優先してターゲットにする
    if(_owner.isCondition(BattleMonster.CONDITION_RUN_AWAY)) {
      // A run-away monster prefers the aimed target and adds its _aipoint to the group total
      // before approaching.
      targ = selectAimedTargets(targets);
      if(targ != null) {
        _owner.m_aiProf.updateGroupAI();
        setAttackApproach(targ);
        return doAttackApproach();
      }
    }

    // 4.最後に何もしない時もある
    if(_config.m_searchTarget == false) {
      res = false;
    }

    // 4.1攻撃しない
    if(!isAttack) {
      res = false;
    }

    targ = null;
    numTargs = targets.Count;
    // -----------------------------------------------
    // AI密度アップ版
    if(numTargs == 0) {
      // With an empty list, nothing is done. This is also what makes the later targets[0] access
      // possible.
      return doNothing();
    }

    // 5.1 バックステップ攻撃するならばバックステップ距離で判定する
    // ステップ攻撃ありフラグ?
    if(_config.m_ignoreBackwardDistance) {
      // The backstep check can turn searching on even when m_searchTarget is false or there is no
      // attack command.
      targ = selectAimedTargets(targets);
      if(targ != null && _owner.isBackward(targ)) {
        res = true;
      }
    }

    // 5.2 サーチしない場合は何もしない
    if(res == false) {
      return doNothing();
    }

    // 5.3「全力思考率」の低下
    int adjust = _config.m_adjustFullThinkRate;
    // A positive rate is kept only if a 0-99 roll falls below it. For example, with a rate of 30,
    // a roll of 12 keeps point scoring and a roll of 45 falls back to selectAimedTargets. A
    // negative rate skips the roll and still uses point scoring.
    if(adjust > 0) {
      int rn = ZnRandom.globalInstance().getRange16(0, 99);
      if(rn >= adjust) {
        adjust = 0;
      }
    }
    if(adjust == 0) {
      targ = selectAimedTargets(targets);
    } else {
      // 各ターゲット個別にポイント計算
      calcPoint(targets);

      // ポイントが高いやつを選択
      if(_eval_targets > 0) {
        // Picks by points only when calcPoint marked at least one target; otherwise targ stays
        // null.
        targ = selectFromTargets(targets);
      }
    }

    if(targ == null) {
      // If no target was chosen, PvP falls back to the first listed target, while other modes do
      // nothing.
      if(!_owner.m_manager.m_battleParam.m_bPvp) {
        return doNothing();
      } else {
        targ = targets[0] as BattleMonster;
      }
    }

    // The group point is updated only when an approach actually starts.
    _owner.m_aiProf.updateGroupAI();
    setAttackApproach(targ);
    return doAttackApproach();
  }

  // 近づきながら攻撃するサーチャー
  protected bool _attack_approach(ArrayList targets) {
    // The change flag and the skill-in-approach flag are both read at the start of the tick.
    bool change = getChangeTargetFlag();
    bool skillInApproach = getUseSkillFlagInApproach();
    bool isAttack = isAttackCommand();

    if(isAttack == false) {
      // Without an attack command, a skill is still tried, and then the mode returns to search.
      skillInApproach = true;   // 攻撃なしはスキル判定を行う
    }

    // 近いターゲットに対してスキルを使う
    BattleMonster nearTarg = selectNearestTargets(targets);
    if(skillInApproach && useSkill(targets, nearTarg)) {
      return doUseSkill();
    }

    // 命令がなければ何もしない
    if(!isAttack) {
      setMode(AIBase.MODE_SEARCH, 0);
      return false;
    }

    if(change) {
      BattleMonster targ = selectAimedTargets(targets);
      // Switches only when the aimed target's m_uniqId differs from the current _uniqId; otherwise
      // the current approach continues.
      if(targ != null && targ.m_uniqId != _uniqId) // ターゲット変更
      {
        setAttackApproach(targ);
        return doAttackApproach();
      }
    }

    return doAttackApproach();
  }

  // 馬車に向かって逃げながら攻撃するサーチャー
  protected bool _attack_approach_carriage(ArrayList targets) {
    // Attacks the carriage only when it is ready and the delay has run out. A successful attack
    // triggers setEscape(false).
    if(_owner.isReadyAttackCarriage() && !_owner.m_aiProf.isDelayCountWaiting()) {
      bool attackres = doAttackCarriage();
      if(attackres) {
        setEscape(false);
      }
      return attackres;
    }

    // 近いやつが攻撃してきたら攻撃に切り替える
    BattleMonster nearTarg = selectNearestTargets(targets);
    int alert = getAIAlert(nearTarg);
    // Switches to approaching that target but returns false, so no request is issued this tick.
    if(alert == BattleMonster.AI_ALERT_MIN) {
      setAttackApproach(nearTarg);
      return false;
    }

    // Otherwise the request keeps following the carriage, and the call returns true.
    _request.setActionFollowCarriage();
    return true;
  }
}
