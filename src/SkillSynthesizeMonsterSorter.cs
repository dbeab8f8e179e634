/*
 * Orders the monsters shown for skill synthesis by when they were obtained, ascending or
 * descending, by handing them to MonsterSorter with its numeric sort modes. Any other sort type
 * gives back an unsorted copy.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class SkillSynthesizeMonsterSorter
{
    public static List<ProfileMonster> sort(IEnumerable<ProfileMonster> aMonster, SkillSynthesizeSortType type, SkillSynthesizeSkillSlot slot)
    {
        switch (type)
        {

        case SkillSynthesizeSortType.OBTAIN_ASC: return sortOrderOfObtain(aMonster);
        case SkillSynthesizeSortType.OBTAIN_DEC: return sortOrderOfObtain(aMonster, true);
        // The copy keeps the input order, so callers get a new list they can modify either way.
        default:                                    return new List<ProfileMonster>(aMonster);

        }
    }

#region Sort core

    static List<ProfileMonster> sortOrderOfObtain(IEnumerable<ProfileMonster> aMonster, bool bDesc = false)
    {
        // MonsterSorter works on ArrayList, so the sequence is copied into one and the sorted
        // result is converted back through a typed array.
        ArrayList aMonsterList = new ArrayList(aMonster.ToList());
        ArrayList aSortedMonster = bDesc
                    ? MonsterSorter.sortMons(aMonsterList, 6, false)
                    : MonsterSorter.sortMons(aMonsterList, 5, false);
        return new List<ProfileMonster>(aSortedMonster.ToArray(typeof(ProfileMonster)) as ProfileMonster[]);
    }

#endregion // Sort core
}
