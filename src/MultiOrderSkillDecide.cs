using System.Collections;

/// <summary>
/// スキル使用決定
/// </summary>
public class MultiOrderSkillDecide : MultiOrderBase  
{
    /// <summary>
    /// 汎用情報
    /// </summary>
    protected Hashtable _param;

    /// <summary>
    /// スキルId
    /// </summary>
    protected int _skillId;

    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderSkillDecide(int uniqueId, int skillId,Hashtable param)
        : base(ORDER_TYPE.SKILL_DECIDE, uniqueId)
    {
        // Param table is stored by reference, not cloned.
        _param = param;
        // Skill chosen for use.
        _skillId = skillId;
    }

    /// <summary>
    /// 汎用情報
    /// </summary>
    public Hashtable m_param
    {
        get { return _param; }
    }

    /// <summary>
    /// スキルId
    /// </summary>
    public int m_skillId
    {
        get { return _skillId; }
    }
}
