/*
 * Trait order holding its own shallow copy of a trait data table.
 */
using System.Collections;

/// <summary>
/// 特性(特性の付替を行う場合使用)
/// </summary>
public class MultiOrderTraitEx : MultiOrderBase
{
    private Hashtable _traitData;

    public MultiOrderTraitEx(int uniqueId, Hashtable traitData)
        : base(ORDER_TYPE.TRAIT, uniqueId)
    {
        // Shallow copy, so key changes made by the caller afterwards don't show here; a null table
        // throws.
        _traitData = traitData.Clone() as Hashtable;
    }

    public Hashtable m_traitData
    {
        get { return _traitData; }
    }
}
