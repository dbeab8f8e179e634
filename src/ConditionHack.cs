/*
 * A condition with no behaviour of its own; construction and release both defer to Condition.
 */
using UnityEngine;

/**
ハッキング
*/
public class ConditionHack : Condition
{
    //! @brief コンストラクタ
    public ConditionHack(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }

}
