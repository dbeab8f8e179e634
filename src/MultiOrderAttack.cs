using System.Collections;

/// <summary>
/// 攻撃
/// </summary>
public class MultiOrderAttack : MultiOrderBase  
{
    /// <summary>
    /// Unique id of the attack target, not a list index.
    /// </summary>
    protected int _targetId;

    protected bool _bRemote;
    protected bool _bBadTemper;
    /// <summary>
    /// Action order within the turn, as passed in by the caller.
    /// </summary>
    protected int _actionNum;
    /// <summary>
    /// Attack processing count; starts at 0 and is advanced from outside through the setter.
    /// </summary>
    protected int _nowActionCount;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="uniqueId">ユニークId</param>
    /// <param name="targetId">ターゲットのユニークId</param>
    /// <param name="bRemote">遠隔攻撃か</param>
    /// <param name="bBadTemper">機嫌最悪か</param>
    /// <param name="actionNum">行動順</param>
    public MultiOrderAttack(int uniqueId, int targetId, bool bRemote, bool bBadTemper, int actionNum)
        : base(ORDER_TYPE.ATTACK, uniqueId)
    {
        _targetId = targetId;
        _bRemote = bRemote;
        _bBadTemper = bBadTemper;
        _actionNum = actionNum;
        _nowActionCount = 0;
    }

    /// <summary>
    /// ターゲットのユニークId
    /// </summary>
    public int m_targetId
    {
        get { return _targetId; }
    }
    /// <summary>
    /// 遠隔攻撃か
    /// </summary>
    public bool m_bRemote
    {
        get { return _bRemote; }
    }
    /// <summary>
    /// 機嫌最悪か
    /// </summary>
    public bool m_bBadTemper
    {
        get { return _bBadTemper; }
    }
    /// <summary>
    /// 行動順
    /// </summary>
    public int m_actionNum
    {
        get { return _actionNum; }
    }
    /// <summary>
    /// 攻撃処理回数
    /// </summary>
    public int m_nowActionCount
    {
        // Writable so the processor can count multi-hit progress on the same order object.
        set { _nowActionCount = value; }
        get { return _nowActionCount; }
    }
    /// <summary>
    /// 対象者の攻撃終了時の２回攻撃かどうかを格納したパラメータ配列
    /// attackHitProc時に必ず引っかかるように対象者のハッシュを格納しておく必要がある
    /// </summary>
    public ArrayList m_aActionEndOneHitTraitInfo { get; private set; }
}
