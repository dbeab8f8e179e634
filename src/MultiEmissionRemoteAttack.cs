/// <summary>
/// A remote-attack emission for multiplayer that tags its hits with an action number and the
/// milliseconds elapsed since its creation, and draws its bullet with EffectMultiRemote.
/// </summary>
public class MultiEmissionRemoteAttack : EmissionRemoteAttack
{
    protected MultiBattleStopwatch _sp;
    protected int _actionNum;
    private int _actionTime;

    //初期化
    public MultiEmissionRemoteAttack(BattleMonster mons, int targetId, int actionNum) : base(mons, targetId)
    {
        _sp = MultiBattleStopwatch.startNew();
        _actionNum = actionNum;
    }

    public int m_actionNum
    {
        get { return _actionNum; }
    }

    public int m_actionTime
    {
        get { return _actionTime; }
    }

    public override void release()
    {
        base.release();
    }

    //ダメージ判定実装
    protected override HitAttackResult _hitAttackToTarget(BattleMonster targetMons)
    {
        (_mons as MultiBattleMonster).m_hitEmission = this;
        // m_hitEmission is set only for this call, so the hit-effect code reads this emission's
        // action number and time instead of the monster's.
        HitAttackResult hitResult = _mons.hitAttackToTarget(targetMons, _tension, false, 0, 1, 1.0f, null, 0);
        (_mons as MultiBattleMonster).m_hitEmission = null;

        return hitResult;
    }

    //制御 : 経過時間を記録
    public override void control()
    {
        // Updated before base.control, so a hit handled during it reports the current elapsed
        // time.
        _actionTime = AScomp.toInt(_sp.m_elapsedMillisec);
        base.control();
    }

    //各オブジェクト生成クラスによりエフェクトが違う
    protected override EffectRemote _bulletEffectNew(BattleMonster fromMons, BattleMonster targetMons, AsPoint hitPosOfs)
    {
        return new EffectMultiRemote(fromMons, targetMons, hitPosOfs, false);
    }
}
