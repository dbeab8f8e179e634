/// <summary>
/// 吸収スキルが対象に対して失敗した演出のオーダー
/// </summary>
public class MultiOrderEffectAbsorbMiss : MultiOrderActionControlBase
{
    /// <summary>
    /// ターゲットId
    /// </summary>
    private int _targetId;
    /// <summary>
    /// GOODマークとSEを再生するか
    /// </summary>
    private bool _bPlaySe;
    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderEffectAbsorbMiss(int uniqueId, int targetId, bool bPlaySe, int actionNum, int generateMiliSec)
        : base(ORDER_TYPE.EFFECT_ABSORB_MISS, uniqueId, actionNum, generateMiliSec)
    {
        // Unique id of the order's target.
        _targetId = targetId;
        // When false, the GOOD mark and sound effect are skipped for this miss.
        _bPlaySe = bPlaySe;
    }

    /// <summary>
    /// Read-only; set once in the constructor.
    /// </summary>
    public int m_targetId
    {
        get { return _targetId; }
    }

    public bool m_bPlaySe
    {
        get { return _bPlaySe; }
    }
}
