/*
 * Multiplayer remote attack that creates MultiEmissionRemoteAttack with the monster's current
 * action number; the monster must be a MultiBattleMonster.
 */
using UnityEngine;

public class MultiMonsterRemoteAttack : MonsterRemoteAttack
{
    //初期化
    public MultiMonsterRemoteAttack(BattleMonster mons, int targetId, bool bWaitEmission) :
        base(mons, targetId, bWaitEmission)
    {
    }

    protected override EmissionRemoteAttack _createEmissionRemoteAttack(BattleMonster mons, int targetId)
    {
        return new MultiEmissionRemoteAttack(mons, targetId, (mons as MultiBattleMonster).m_actionNum);
    }
}
