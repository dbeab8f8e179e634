/*
 * A condition with no behaviour beyond the base Condition's construction and release.
 */
using UnityEngine;

/**
魔力
*/
public class ConditionMind : Condition
{
    //! @brief コンストラクタ
    public ConditionMind(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }
}
