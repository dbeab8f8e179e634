/// <summary>
/// Maps between integer slot numbers 1 to 4 and SkillSynthesizeSkillSlot values, with SKILL_1 as
/// the fallback in both directions.
/// </summary>
public static class SkillSynthesizeSkillSlotHelper
{
    public static SkillSynthesizeSkillSlot convert(int type)
    {
        // Any number other than 2, 3 or 4, including 0 and negative numbers, gives SKILL_1.
        SkillSynthesizeSkillSlot slot = SkillSynthesizeSkillSlot.SKILL_1;
        switch (type)
        {
            case 2:
                slot = SkillSynthesizeSkillSlot.SKILL_2;
                break;

            case 3:
                slot = SkillSynthesizeSkillSlot.SKILL_3;
                break;

            case 4:
                slot = SkillSynthesizeSkillSlot.SKILL_4;
                break;
        }
        return slot;
    }

    public static int toDefineInt(this SkillSynthesizeSkillSlot type)
    {
        // Any slot value other than SKILL_2 to SKILL_4 gives 1, so values 1 to 4 convert back and
        // forth unchanged.
        int slot = 1;
        switch (type)
        {
            case SkillSynthesizeSkillSlot.SKILL_2:
                slot = 2;
                break;

            case SkillSynthesizeSkillSlot.SKILL_3:
                slot = 3;
                break;

            case SkillSynthesizeSkillSlot.SKILL_4:
                slot = 4;
                break;
        }
        return slot;
    }
}
