/// <summary>
/// 反射が対象に対しておきた演出のオーダー
/// </summary>
public class MultiOrderReflectEffect : MultiOrderActionControlBase
{
	/// <summary>
	/// ターゲットId
	/// </summary>
	private int _targetId;
	/// <summary>
	/// 反射演出の種類
	/// </summary>
    private int _effectType;


    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderReflectEffect(int uniqueId, int targetId, int effectType, int actionNum, int generateMiliSec)
        : base(ORDER_TYPE.REFLECT_EFFECT, uniqueId, actionNum, generateMiliSec)
    {
		// Unique id of the target that reflected.
		_targetId = targetId;
        // Kind of reflect effect to play, passed through unchanged.
        _effectType = effectType;
	}

	/// <summary>
	/// Both getters are read-only; values are fixed at construction.
	/// </summary>
	public int m_targetId
	{
		get { return _targetId; }
	}

	public int m_effectType
	{
		get { return _effectType; }
	}
}
