/*
 * Offers two static helpers: a skill filter, and a damage rewrite that sets the value to zero and
 * the resist field to 6; its constructor and release just defer to Condition.
 */
using UnityEngine;

/**
マモリノキリ
*/
public class ConditionMamorinokiri : Condition
{
    // コンストラクタ
    public ConditionMamorinokiri(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }

    /**
        @brief  スキル確認
        @param      skill   スキルパラメータ
        @return     適応可能か
    */
    public static bool checkValid(SkillParam skill)
    {
        if (skill == null)
        {
            // A null skill counts as applicable rather than being rejected.
            return true;
        }
        // Only magic and physical categories pass; any other category is rejected.
        if (skill.m_category != (int)SkillParam.CATEGORY.MAGIC &&
            skill.m_category != (int)SkillParam.CATEGORY.PHYSICS)
        {
            return false;
        }

        return true;
    }

    /**
        @brief  マモリノキリ計算
        @return 計算後のダメージ情報
    */
    public static DamageInfo calcMamorinokiri(DamageInfo damageInfo)
    {
        // The incoming value is overwritten, not scaled, so any prior damage is discarded.
        damageInfo.m_value = 0;
        damageInfo.m_resist = 6;
        return damageInfo;
    }
}
