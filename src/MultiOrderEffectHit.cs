using System.Collections;

/// <summary>
/// ヒットエフェクト計算のオーダー 
/// </summary>
public class MultiOrderEffectHit : MultiOrderActionControlBase
{
	/// <summary>
    /// ヒットエフェクト計算用情報
	/// </summary>
    private Hashtable _param;

    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderEffectHit(int uniqueId, int actionNum, int generateMiliSec , Hashtable param)
        : base(ORDER_TYPE.EFFECT_HIT, uniqueId, actionNum, generateMiliSec)
    {
        // Cloned so later edits to the caller's table do not change the queued order; a null param
        // throws here.
        _param = param.Clone() as Hashtable;
    }

    /// <summary>
    /// ヒットエフェクト計算用情報
    /// </summary>
    public Hashtable m_param
    {
        get { return _param; }
    }
}
