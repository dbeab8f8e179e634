/// <summary>
/// HP,MP検証
/// </summary>
public class MultiOrderVerify : MultiOrderBase   
{
    /// <summary>
    /// 本来のHP
    /// </summary>
    private int _hp;
    /// <summary>
    /// 本来のMP
    /// </summary>
    private int _mp;
    /// <summary>
    /// アクション順
    /// </summary>
    private int _actionNum;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MultiOrderVerify(int uniqueId, int hp, int mp, int actionNum)
        : base(ORDER_TYPE.VERIFY, uniqueId)
    { 
        // Expected HP, checked against the receiver's own values.
        _hp = hp;
        _mp = mp;
        // Action order the check belongs to.
        _actionNum = actionNum;
    }

    /// <summary>
    /// 本来のHP
    /// </summary>
    public int m_hp
    {
        get { return _hp; }
    }
    /// <summary>
    /// 本来のMP
    /// </summary>
    public int m_mp
    {
        get { return _mp; }
    }
    /// <summary>
    /// アクション順
    /// </summary>
    public int m_actionNum
    {
        get { return _actionNum; }
    }
}
