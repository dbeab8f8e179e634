//
// 状態異常のクラス生成。
//
using UnityEngine;

public class MultiConditionFactory : ConditionFactory
{
    public MultiConditionFactory()
    {
        //現在は何もない
    }

    public override Condition create(ConditionManager cm, int conditionId)
    {
        // Condition id 31 and ids 1 and 2 get multiplayer subclasses; every other id falls through
        // to the base factory.
        if (conditionId == 31)
        {
            return new MultiConditionDaibougyo(cm, conditionId);
        }
        if ((conditionId == 1) || (conditionId == 2))
        {
            return new MultiConditionPoison(cm, conditionId);
        }
        return base.create(cm, conditionId);
    }
}
