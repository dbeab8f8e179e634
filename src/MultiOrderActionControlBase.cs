/// <summary>
/// 行動順と生成時間を持つオーダーの基底クラス
/// </summary>
public class MultiOrderActionControlBase : MultiOrderBase
{
    /// <summary>
    /// 行動順
    /// </summary>
    protected int _actionNum;

    /// <summary>
    /// 生成時間(ミリ秒)
    /// </summary>
    protected int _generateMiliSec;

    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderActionControlBase(ORDER_TYPE type, int uniqueId, int actionNum, int generateMiliSec)
        : base(type, uniqueId)
    {
        // Action order plus generation time let receivers order orders from the same turn.
        _actionNum = actionNum;
        _generateMiliSec = generateMiliSec;
    }

    /// <summary>
    /// 行動順
    /// </summary>
    public int m_actionNum
    {
        get { return _actionNum; }
    }

    /// <summary>
    /// 生成時間(ミリ秒)
    /// </summary>
    public int m_generateMiliSec
    {
        get { return _generateMiliSec; }
    }
}
