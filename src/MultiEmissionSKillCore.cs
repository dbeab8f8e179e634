/*
 * Runs skill hit handling for multiplayer with the host as the only place hits are processed. On
 * the host, hitInit and the hit effect go through the base class, and each hit is sent as a
 * MultiComEffectHit. On other clients, hitInit returns false and the effect is released without
 * being shown. The action number and time come from the remote-attack emission in m_hitEmission
 * when one is set, otherwise from the attacking monster.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;

public class MultiEmissionSKillCore : EmissionSKillCore
{
    //初期化
    public MultiEmissionSKillCore(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget) :
        base(mons, tension, skill, targetId, targetPos, aTarget)
    {
    }

    //ダメージ発動ごとの初期化
    public override bool hitInit(int hitNum, AsPoint hitPosOfs)
    {
        //ホストの時のみ行う
        if (MultiNetworkManager.getInstance().m_bHost)
        {
            return base.hitInit(hitNum, hitPosOfs);
        }
        else
        {
            return false;
        }
    }

    //各オブジェクト生成クラスによりエフェクトが違う
    //ダメージ用
    protected override void _dispHitEffect(BattleMonster fromMons, EffectSkillHit eff, BattleMonster hitMons, SkillBase skill, bool bWeekHit, bool bCritical)
    {
        // ホストなら送信する
        if (MultiNetworkManager.getInstance().m_bHost)
        {
            base._dispHitEffect(fromMons, eff, hitMons, skill, bWeekHit, bCritical);

            MultiBattleMonster multiMons = fromMons as MultiBattleMonster;
            int actionNum = multiMons.m_actionNum;
            int actionTime = multiMons.m_actionTime;
            if (multiMons.m_hitEmission != null)
            {
                actionNum = multiMons.m_hitEmission.m_actionNum;
                actionTime = multiMons.m_hitEmission.m_actionTime;
            }

            MultiNetworkManager.getInstance().sendCommand(new MultiComEffectHit(fromMons.m_uniqId, eff, bWeekHit, bCritical, actionNum, actionTime));
        }
        else
        {
            eff.release();
        }
    }
}
