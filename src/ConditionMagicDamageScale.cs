using UnityEngine;

/**
大賢者系
*/
public class ConditionMagicDamageScale : Condition
{
    //! @brief コンストラクタ
    public ConditionMagicDamageScale(ConditionManager manager, int conditionId) : base(manager, conditionId)
    {
    }

    // 解放
    public override void release()
    {
        base.release();
    }

    /**
        @brief  被ダメージ計算 
        @param  dmg     現在のダメージ
        @param  ability アビリティ
        @return dmg     演算後のダメージ
    */
    public override DamageInfo calcDamageDeffence(DamageInfo dmg, AbilityParam ability)
    {
        if (_checkValid(ability))
        {
            // Scales by the power factor and rounds up: 101 damage at 0.5 becomes 51.
            dmg.m_value = (int)Mathf.Ceil(dmg.m_value * _data.m_powerNumber);
        }
        return dmg;
    }
    
    /**
        @brief  アビリティ確認
        @param  ability     アビリティパラメータ
        @return 倍率が適応可能
    */
    protected bool _checkValid(AbilityParam ability)
    {
        if (ability == null) return false;
        // Hierarchy is checked on the ability first; abilities that are not skills then fail the
        // cast below.
        if (ability.m_hierarchy != 1) return false; // バトルスキル以外
        SkillParam skill = ability as SkillParam;
        if (skill == null) return false;
        if (skill.m_category != (int)SkillParam.CATEGORY.MAGIC) return false; // 魔法以外
        return true;
    }
}
