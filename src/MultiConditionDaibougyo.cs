//
// だいぼうぎょ状態異常
//


public class MultiConditionDaibougyo : ConditionDaibougyo
{
    /// <summary>
    /// Id of the attacker whose damage this condition last corrected; -1 means none yet.
    /// </summary>
    protected int _attackMonsId;

    public MultiConditionDaibougyo(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
        _attackMonsId = -1;
    }

    //有効期限切れで除去する
    public override void release()
    {
        base.release();
    }

    //行動を終了させる
    public override void actionEnd()
    {
        // Non-host instances return without ending the action.
        if (MultiNetworkManager.getInstance().m_bHost == false)
        {
            return;
        }

        base.actionEnd();
    }

    //ダメージ補正処理
    public override DamageInfo calcDamageDeffence(DamageInfo dmg, AbilityParam ability)
    {
        // Once the correction has been used against an attacker, further damage from that same
        // attacker passes through unchanged.
        if ((_attackMonsId != -1) && (_attackMonsId == dmg.m_attackMonsterId))
        {
            return dmg;
        }

        base.calcDamageDeffence(dmg, ability);
        if (_bUse)
        {
            _attackMonsId = dmg.m_attackMonsterId;
        }
        return dmg;
    }
}
