/*
 * Poison's repeating tick for multiplayer battles, where damage is calculated and applied only on
 * the host.
 */
using UnityEngine;

public class MultiConditionPoison : ConditionPoison {

  public MultiConditionPoison(ConditionManager manager, int conditionId) : base(manager, conditionId) {
  }

  protected override void _procRepeat() {
    // Non-host peers skip the tick. The host passes the same damage info to the manager's
    // outside-damage callback after applying it.
    if (MultiNetworkManager.getInstance().m_bHost) {
      this._calcDmgObj.setParamCondition(this._manager.m_mons, this);
      DamageInfo info = this._calcDmgObj.calcDamage();
      this._manager.m_mons.addDamagePoison(info);
      (this._manager.m_mons.m_manager as MultiCreatureManager).m_cbMultiOutsideDamage(this._manager.m_mons as MultiBattleMonster, info);
    }
  }

}
