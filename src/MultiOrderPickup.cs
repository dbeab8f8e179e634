/// <summary>
/// 拾い食いデータ
/// </summary>
public class MultiOrderPickup : MultiOrderBase
{
    /// <summary>
    /// 犬の場所
    /// </summary>
    private AsPoint _pos;
    /// <summary>
    /// 拾い食いのアクション
    /// </summary>
    private MultiConst.PICKUP_ACTION _action;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MultiOrderPickup(int uniqueId, MultiConst.PICKUP_ACTION act, AsPoint pos)
        :base(ORDER_TYPE.PICKUP, uniqueId)
    {
        // Position is cloned, so moving the source point later does not move the stored one.
        _pos = pos.clone();
        _action = act;
    }

    /// <summary>
    /// 犬の場所
    /// </summary>
    public AsPoint m_pos
    {
        get { return _pos; }
    }

    /// <summary>
    /// 拾い食いのアクション
    /// </summary>
    public MultiConst.PICKUP_ACTION m_action
    {
        get { return _action; }
    }
}
