/// <summary>
/// スキルキャンセル
/// </summary>
public class MultiOrderSkillCancel : MultiOrderBase
{
    public MultiOrderSkillCancel(int uniqueId, int mp)
        : base(ORDER_TYPE.SKILL_CANCEL, uniqueId)
    {
        // MP value to apply when the skill is cancelled.
        m_mp = mp;
    }

    /// <summary>
    /// MP
    /// </summary>
    public int m_mp { get; private set; }
}
