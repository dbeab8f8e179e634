/// <summary>
/// 固定MPの消費
/// </summary>
public class MultiOrderUseMp : MultiOrderBase
{
	/// <summary>
	/// FIXED_MP order recording an MP amount that is always consumed.
	/// </summary>
	public MultiOrderUseMp(int uniqueId, int fixedMp)
		: base(ORDER_TYPE.FIXED_MP, uniqueId)
	{
		_fixedMp = fixedMp;
	}

    /// <summary>
    /// 固定で消費するMP
    /// </summary>
	private int _fixedMp;

	/// <summary>
	/// Read-only; set only by the constructor.
	/// </summary>
	public int m_fixedMp
    {
		get { return _fixedMp; }
    }
}
