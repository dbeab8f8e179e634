/// <summary>
/// スキル使用。スキル開始とスキルの効果がでるタイミングてが違ううものの、モーションの開始(予備動作：詠唱だったり、蓄積だったりの動作だったり停止だったり)
/// </summary>
public class MultiOrderSkillUse : MultiOrderBase
{
    /// <summary>
    /// スキルId
    /// </summary>
    protected int _skillId;

    /// <summary>
    /// スタート場所で発生したイベント
    /// </summary>
    protected int _startResult;

    /// <summary>
    /// 行動順
    /// </summary>
    protected int _actionNum;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="uniqueId">ユニークId</param>
    /// <param name="skillId">スキルId</param>
    /// <param name="startResult">スタートの結果発生したイベント</param>
    /// <param name="actionNum">ターン内順番</param>
	public MultiOrderSkillUse(int uniqueId, int skillId, int startResult, int actionNum)
        : base(ORDER_TYPE.SKILL_USE, uniqueId)
    { 
        // Use is sent apart from start because the windup motion and the effect timing differ.
        _skillId = skillId;
        // Raw id of the event that occurred at skill start.
        _startResult = startResult;
        // Order within the turn.
        _actionNum = actionNum;
    }
    /// <summary>
    /// スキルId
    /// </summary>
    public int m_skillId 
    { 
        get { return _skillId; } 
    }
    /// <summary>
    /// スタート場所で発生したイベント
    /// </summary>
    public int m_startResult
    {
        get { return _startResult; }
    }
    /// <summary>
    /// 行動順
    /// </summary>
	public int m_actionNum
    {
        get { return _actionNum; }
    }
}
