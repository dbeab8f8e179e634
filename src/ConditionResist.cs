using UnityEngine;

/**
耐性用
*/
public class ConditionResist : Condition
{
    //! @brief コンストラクタ
    public ConditionResist(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }

    /**
        @brief  スタック取得
        @param  resistType  耐性タイプ
        @return 耐性上昇量
    */
    public int getResistStage(int resistType)
    {
        // resistType is not used, so every type gets the same stage taken from power.
        return _data.m_power;
    }
}
