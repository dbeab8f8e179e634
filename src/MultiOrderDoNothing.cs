/// <summary>
/// 即時実行分ターン消費
/// </summary>
public class MultiOrderDoNothing : MultiOrderBase
{
    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderDoNothing(int uniqueId)
        : base(ORDER_TYPE.DO_NOTHING, uniqueId)
    { }
}
