/// <summary>
/// 死亡データ
/// </summary>
public class MultiOrderDead : MultiOrderBase
    
{
    /// <summary>
    /// ロケットを発動する敵かどうか
    /// </summary>
    private bool _bDeadRocket;

    /// <summary>
    /// やられメッセージ出すか
    /// </summary>
    private bool _bSlainMessage;

    /// <summary>
    /// 復活アクション種別(MultiConst.REVIVE_ACTION)
    /// </summary>
    private int _reviveType;

    /// <summary>
    /// 災厄の嗜虐者かどうか
    /// </summary>
    private bool _bSaigonoAgaki;

    /// <summary>
    /// 戦闘終了かどうか
    /// </summary>
    private int _actionEnd;

    /// <summary>
    /// 死亡データ
    /// </summary>
    public MultiOrderDead(int uniqueId, bool bDeadRocket, bool bSlainMessage, int reviveType, bool bSaigonoAgaki, int actionEnd)
        : base(ORDER_TYPE.DEAD, uniqueId)
    { 
        // Every flag is fixed at construction; this order is read-only after that.
        _bDeadRocket = bDeadRocket;
        _bSlainMessage = bSlainMessage;
        // Typed as int rather than the enum so the raw value carries across unchanged.
        _reviveType = reviveType;
        _bSaigonoAgaki = bSaigonoAgaki;
        // An int, not a bool, so it can hold more than two end states.
        _actionEnd = actionEnd;
    }

    /// <summary>
    /// ロケットを発動する敵かどうか
    /// </summary>
    public bool m_bDeadRocket
    {
        get { return _bDeadRocket; }
    }
    
    /// <summary>
    /// やられメッセージ出すか
    /// </summary>
    public bool m_bSlainMessage
    {
        get { return _bSlainMessage; }
    }
    /// <summary>
    /// 復活アクション種別(MultiConst.REVIVE_ACTION)
    /// </summary>
    public int m_reviveType
    {
        get { return _reviveType; }
    }
    /// <summary>
    /// 災厄の嗜虐者かどうか
    /// </summary>
    public bool m_bSaigonoAgaki
    {
        get { return _bSaigonoAgaki; }
    }
    /// <summary>
    /// 戦闘終了かどうか
    /// </summary>
    public int m_actionEnd
    {
        get { return _actionEnd; }
    }
}
