public class MultiOrderRevive : MultiOrderBase
{
    /// <summary>
    /// 体力
    /// </summary>
    private int _hp;

    /// <summary>
    /// 復活アクション種別(MultiConst.REVIVE_ACTION)
    /// </summary>
    private int _actionNum;

    /// <summary>
    /// 隊列内の復活座標
    /// </summary>
    private AsPoint _pos;

    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderRevive(int uniqueId, int hp, AsPoint pos, int actionNum)
        : base(ORDER_TYPE.REVIVE, uniqueId)
    {
        // HP the unit returns with.
        _hp = hp;
        // Position is stored by reference, unlike the pickup order which clones.
        _pos = pos;
        // Despite the name this holds the revive action kind, per the field comment.
        _actionNum = actionNum;
    }

    /// <summary>
    /// HP
    /// </summary>
    public int m_hp
    {
        get { return _hp; }
    }

    /// <summary>
    /// 復活アクション種別(MultiConst.REVIVE_ACTION)
    /// </summary>
	public int m_actionNum
    {
        get { return _actionNum; }
    }

    /// <summary>
    /// 隊列内の復活座標
    /// </summary>
    public AsPoint m_pos
    {
        get { return _pos; }
    }
}
