using System.Collections;

/// <summary>
/// 戦闘状況演出
/// </summary>
public class MultiOrderCondition : MultiOrderBase
{
    /// <summary>
    /// 付くもの
    /// </summary>
    private ArrayList _aAdd;

    /// <summary>
    /// 消えたもの
    /// </summary>
    private ArrayList _aRemove;

    /// <summary>
    /// あと１ターンで消滅するものリスト
    /// </summary>
    private ArrayList _aNearEnd;


    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderCondition(int uniqueId, ArrayList aAdd, ArrayList aRemove, ArrayList aNearEnd)
        : base(ORDER_TYPE.CONDITION, uniqueId)
    {
        // The three lists are stored by reference without copying; any of them may be null if the
        // caller passes null.
        _aAdd = aAdd;
        _aRemove = aRemove;
        _aNearEnd = aNearEnd;
    }

    /// <summary>
    /// 付くもの
    /// </summary>
    public ArrayList m_aAdd
    {
        get { return _aAdd; }
    }

    /// <summary>
    /// 消えたもの
    /// </summary>
    public ArrayList m_aRemove
    {
        get { return _aRemove; }
    }

    /// <summary>
    /// あと１ターンで消滅するものリスト
    /// </summary>
    public ArrayList m_aNearEnd
    {
        get { return _aNearEnd; }
    }
}
