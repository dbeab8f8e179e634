/*
 * Multiplayer skill bullet that differs from the base only in creating a MultiEmissionSKillCore,
 * routing its hits through the host-only hit handling.
 */
using System.Collections;

public class MultiEmissionSkillBullet : EmissionSkillBullet
{
    //初期化
    public MultiEmissionSkillBullet(BattleMonster mons, int tension, SkillBase skill, int targetId, ArrayList aTarget) :
        base(mons, tension, skill, targetId, aTarget)
    {
    }

    //核間生成
    protected override EmissionSKillCore _createEmissionSKillCore(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget)
    {
        return new MultiEmissionSKillCore(mons, tension, skill, targetId, targetPos, aTarget);
    }
}
