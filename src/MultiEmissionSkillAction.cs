/*
 * Multiplayer skill action that only swaps the core it creates for a MultiEmissionSKillCore, so
 * its hits follow the host-only handling there.
 */
using System.Collections;

public class MultiEmissionSkillAction : EmissionSkillAction
{
    //初期化
    public MultiEmissionSkillAction(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget) :
        base(mons, tension, skill, targetId, targetPos, aTarget)
    {
    }

    //核間生成
    protected override EmissionSKillCore _createEmissionSKillCore(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget)
    {
        return new MultiEmissionSKillCore(mons, tension, skill, targetId, targetPos, aTarget);
    }
}
