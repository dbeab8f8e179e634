//スキル開始
public class MultiOrderSkillStart : MultiOrderBase
{
    /// <summary>
    /// ターゲットId
    /// </summary>
    protected int _targetId;

    /// <summary>
    /// スキルId
    /// </summary>
    protected int _skillId;

    /// <summary>
    /// クリティカル
    /// </summary>
    protected bool _bCritical;

    /// <summary>
    /// 特性Id
    /// </summary>
    protected int _traitId;

    /// <summary>
    /// 一時反映したmp
    /// </summary>
    protected int _nowActionCount;

    /// <summary>
    /// whimsyMessage may be replaced later via its public setter.
    /// </summary>
    public MultiOrderSkillStart(int uniqueId, int skillId, string whimsyMessage, int targetId, bool bCritical, int traitId)
        : base(ORDER_TYPE.SKILL_START, uniqueId)
    { 
        _targetId = targetId;
        _skillId = skillId;
        _bCritical = bCritical;
        _traitId = traitId;
        m_whimsyMessage = whimsyMessage;
        // Starts at 0; per the field comment this holds temporarily applied MP, despite the name.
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
    /// スキルId
    /// </summary>
    public int m_skillId
    {
        get { return _skillId; }
    }

    /// <summary>
    /// クリティカルかどうか
    /// </summary>
    public bool m_bCritical
    {
        get { return _bCritical; }
    }

    /// <summary>
    /// TraitId
    /// </summary>
    public int m_traitId
    {
        get { return _traitId; }
    }

    /// <summary>
    /// 一時反映したmp
    /// </summary>
    public int m_nowActionCount
    {
        set { _nowActionCount = value; }
        get { return _nowActionCount; }
    }

    /// <summary>
    /// メッセージ部分の気まぐれメッセージを生成してもらいます。
    /// </summary>
    public string m_whimsyMessage { get; set; }
}
