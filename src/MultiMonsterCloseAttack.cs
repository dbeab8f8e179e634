/*
 * Close attack for multiplayer monsters that may swap its target for an externally decided one
 * before running the base attack.
 */
using UnityEngine;



public class MultiMonsterCloseAttack : MonsterCloseAttack {

  public MultiMonsterCloseAttack(BattleMonster mons, int targetId) : base(mons, targetId) {

  }

  protected override void _attack() {

    

    if (_mons.m_division == 1 && _mons.isCondition(4) == false) {
      BattleMonster battleMonster = (_mons as MultiBattleMonster).getExternalDecisionAttack();
      // A null decision keeps the current target.
      if (battleMonster != null && battleMonster.m_uniqId != _targetId) {
        _targetId = battleMonster.m_uniqId;
      }
    }

    base._attack();
  }
}
