/*
 * A variant of AIThinkNormal. When _config.m_searchCarriage is set, its search step heads for the
 * carriage instead of hunting targets; every other mode uses the inherited handlers.
 */
using System.Collections;

public class AIThinkNormalAimCarriage : AIThinkNormal {
  public AIThinkNormalAimCarriage(BattleMonster owner)
      : base(owner) {
  }

  public override void reset() {
    base.reset();
  }

  // 更新処理
  public override bool update(ArrayList targets) {
    if(!doWait()) {
      return false;
    }

    switch(_mode) {
    case MODE_SEARCH:
      if(_config.m_searchCarriage) {
        return _search_aim_carriage(targets);
      } else {
        return _search(targets);
      }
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

  // サーチヤルーチン
  protected bool _search_aim_carriage(ArrayList targets) {
    // A player-side monster uses the normal search even when it is set to aim for the carriage.
    if(_owner.m_bDivPlayer) {
      // PVPで班が馬車側ならば通常サーチ
      return _search(targets);
    }

    // タマゴ馬車サーチャー
    BattleMonster targ = null;
    int numTargs;

    // 1. ターゲットがいればターゲットを探す
    BattleMonster nearTarg = selectNearestTargets(targets);

    // 2. ターゲットがいれば何かスキルを使う
    if(useSkill(targets, nearTarg)) {
      return doUseSkill();
    }

    targ = null;
    numTargs = targets.Count;
    // -----------------------------------------------
    // AI密度アップ版

    if(numTargs == 0) {
      // With no targets at all, the monster returns to formation and this counts as a request.
      _request.setActionFormation();
      return true;
    } else {
      int alert = getAIAlert(nearTarg);
      // Only a nearest target whose alert equals AI_ALERT_MIN is taken; otherwise the monster
      // keeps running.
      if(alert == BattleMonster.AI_ALERT_MIN) {
        targ = nearTarg;
      }
    }

    if(targ == null) {
      // ただ走る
      setMode(AIBase.MODE_ATTACK_APPROACH_CARRIAGE, -1);
      return false;
    }

    // Also returns false. The approach request is issued on the next update, in
    // MODE_ATTACK_APPROACH.
    setAttackApproach(targ);
    return false;
  }
}
