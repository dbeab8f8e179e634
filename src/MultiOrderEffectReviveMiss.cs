/// <summary>
/// 蘇生が対象に対して失敗した演出のオーダー
/// </summary>
public class MultiOrderEffectReviveMiss : MultiOrderActionControlBase
{
    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderEffectReviveMiss(int uniqueId, int actionNum, int generateMiliSec)
        : base(ORDER_TYPE.EFFECT_REVIVE_MISS, uniqueId, actionNum, generateMiliSec)
    { }
}
