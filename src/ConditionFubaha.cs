using UnityEngine;

/**
@brief フバハ
*/
public class ConditionFubaha : ConditionStage
{
    //! @brief コンストラクタ
    public ConditionFubaha(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }

    /**
        @brief  ダメージ計算 
        @param  dmg     現在のダメージ
        @param  ability アビリティ
        @return dmg     演算後のダメージ
    */
    public DamageInfo calcDamageFubaha(DamageInfo dmg, AbilityParam ability)
    {
        // 条件確認
        if (!_checkValid(ability as SkillParam))
        {
            return dmg;
        }
        // ダメージ軽減
        dmg.m_value -= calcDamageFubaha(dmg.m_value);
        dmg.m_value = Mathf.Max(dmg.m_value, 0);
        return dmg;
    }

    /**
        @brief  フバハ確認
        @param  skill   スキルパラメータ
        @return フバハが適応可能
    */
    protected bool _checkValid(SkillParam skill)
    {

        // Only third-tier skills qualify; abilities that are not skills arrive here as null.
        if (skill != null &&
            skill.m_hierarchy == 3)
        {
            return true;
        }
        return false;
    }

    /**
        @brief  ダメージ計算
        @return ダメージ
    */
    protected int calcDamageFubaha(int damage)
    {
        int newDamage = 0;
        int stage = _manager.m_fubahaUpStage;
        // With no stages the subtracted amount stays 0, leaving damage unchanged.
        if (stage > 0)
        {
            // Power is split across stages and the result is subtracted: power 50 at stage 2 gives
            // 0.75, so 100 damage loses 75.
            float parcent = (100.0f - _data.m_power / (float)stage) / 100.0f;
            newDamage = (int)Mathf.Ceil(damage * parcent);
        }
        return newDamage;
    }
}
