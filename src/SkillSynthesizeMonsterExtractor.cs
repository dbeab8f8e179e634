/*
 * Filters an untyped list of profile monsters into candidates for skill synthesis: instructors
 * that can pass on the skill in a chosen slot, and supporters that can go with an already chosen
 * instructor. Both methods copy the list into a ProfileMonster array, apply a chain of LINQ
 * filters, and return the remaining monsters in their original order as a new ArrayList.
 * createSupporters reads selectStatus.m_instructor, so an instructor must be chosen before it is
 * called.
 */
using System.Linq;
using System.Collections;

public static class SkillSynthesizeMonsterExtractor
{
    public static ArrayList createInstructors(ArrayList aMonsterList, SkillSynthesizeSelectMonsterStatus selectStatus, SkillSynthesizeSkillSlot slot)
    {
        int slotInt = SkillSynthesizeSkillSlotHelper.toDefineInt(slot);

        // A monster is kept only if its skill in the slot exists, is not the nothing skill, and is
        // not reported by hasSkillOnBaseMonsterWithoutSlot. It must also not be the base monster,
        // must allow synthesis, and must not be flagged m_bSlarin.
        var instructorMonsters = from p in _castTypeSafe(aMonsterList)
                                 where p.getMonsSkillBySlot(slotInt) != null
                                 where !p.getMonsSkillBySlot(slotInt).m_bNothingSkill
                                 where !selectStatus.hasSkillOnBaseMonsterWithoutSlot(p.getMonsSkillBySlot(slotInt), slot)
                                 where p.m_uniqId != selectStatus.m_baseMonster.m_uniqId
                                 where p.m_bEnableSyntheSkill
                                 where !p.m_bSlarin
                                 select p;

        return new ArrayList(instructorMonsters.ToList());
    }

    public static ArrayList createSupporters(ArrayList aMonsterList, SkillSynthesizeSelectMonsterStatus selectStatus)
    {
        // An instructor flagged m_bEnableSkillSyntheOnly admits no supporters at all, so the
        // result is empty.
        if (selectStatus.m_instructor.m_bEnableSkillSyntheOnly) { return new ArrayList(); }

        var supproterMonsters = from p in _castTypeSafe(aMonsterList)
                                where p.m_rank < selectStatus.m_instructor.m_rank
                                where p.m_uniqId != selectStatus.m_baseMonster.m_uniqId
                                where p.m_uniqId != selectStatus.m_instructor.m_uniqId
                                where p.m_bEnableSyntheSkill
                                where !p.m_bSlarin
                                where !p.m_bEnableSkillSyntheOnly
                                select p;
        return new ArrayList(supproterMonsters.ToList());
    }

#region Subroutine

    private static ProfileMonster[] _castTypeSafe(ArrayList aMonsterList)
    {
        // ArrayList.ToArray with a type throws InvalidCastException if any element is not a
        // ProfileMonster.
        return aMonsterList.ToArray(typeof(ProfileMonster)) as ProfileMonster[];
    }

#endregion // Subroutine
}
