/*
 * A do-nothing strategy: it reports search mode, is never attacked or in an encounter, has no
 * request and makes no decisions, and it ignores attackers. AIProfile treats it like a missing
 * strategy and skips the config push and reset for it.
 */
using System.Collections;

public class AIThinkNone : AIBase2 {
  public AIThinkNone(BattleMonster owner)
      : base(owner) {
  }

  public override bool m_attacked {
    get { return false; }
  }

  public override int m_mode {
    get { return AIBase.MODE_SEARCH; }
  }

  public override AIRequestData m_request {
    get { return null; }
  }

  public override void setAttackAgainst(BattleMonster enemy) {
  }

  public override bool isEnemyEncout() {
    return false;
  }

  public override bool getExternalDecisionSkillMulti(ArrayList skills, int category) {
    return false;
  }

  public override BattleMonster getExternalDecisionAttack() {
    return null;
  }
}
