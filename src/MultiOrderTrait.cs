/*
 * TRAIT order with a trait id and a private copy of its info table, plus the base's action order
 * and creation time.
 */
using System.Collections;

/// <summary>
/// 特性
/// </summary>
public class MultiOrderTrait : MultiOrderActionControlBase
{
	private int _traitId;
    private Hashtable _traitInfo;

    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderTrait(int uniqueId, int actionNum, int generateMiliSec, int traitId, Hashtable traitInfo)
        : base(ORDER_TYPE.TRAIT, uniqueId, actionNum, generateMiliSec)
    {
        _traitId = traitId;
		// Hashtable.Clone is shallow: adding or removing keys in the caller's table doesn't reach
		// this copy, but the values are shared. A null table throws.
		_traitInfo = traitInfo.Clone() as Hashtable;
    }

	public int m_traitId
	{
		get { return _traitId; }
	}
	public Hashtable m_traitInfo
	{
		get { return _traitInfo; }
	}
}
