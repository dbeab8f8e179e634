/*
 * A script-driven strategy that does no thinking of its own: update always returns false, and
 * reset only calls the base.
 */
using System.Collections;

/// <summary>
/// 思考スクリプト
/// </summary>
public class AIThinkScript : AIBase2 {
  public AIThinkScript(BattleMonster owner)
      : base(owner) {
  }

  public override void reset() {
    base.reset();
  }

  public override bool update(ArrayList targets) {
    return false;
  }
}
