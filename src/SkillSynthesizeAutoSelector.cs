/*
 * Chooses up to ten owned monsters to add automatically. It first drops every monster whose unique
 * id belongs to the ignore list, then passes the result through each filter stage that the builder
 * makes from the parameter, in the order given. The query stays lazy until ToList, so each stage
 * works on the output of the stage before it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkillSynthesizeAutoSelector
{
    private const int _SELECT_MAX = 10;

    private List<ProfileMonster> _aOwnedMonster;
    private HashSet<int> _aIgnoreMonsterId;

    private MonsterSynthesizeAutoSelectParameter _parameter;

    public SkillSynthesizeAutoSelector(List<ProfileMonster> aOwnedMonster, List<ProfileMonster> aIgnoreMonster, MonsterSynthesizeAutoSelectParameter parameter)
    {
        _aOwnedMonster = aOwnedMonster;
        // Exclusion matches on m_uniqId rather than on object identity, and duplicate ids collapse
        // into one entry.
        _aIgnoreMonsterId = new HashSet<int>(aIgnoreMonster.Select(p => p.m_uniqId));
        _parameter = parameter;
    }

    public List<ProfileMonster> getAddMonster()
    {
        var query = _exclusiveIgnoreMonster();

        MonsterSynthesizeAutoSelectExtractorBuilder builder = new MonsterSynthesizeAutoSelectExtractorBuilder(_parameter);
        List<System.Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>>> aMethods = builder.buildExtractMethods();

        foreach (System.Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>> method in aMethods)
        {
            query = method(query);
        }

        List<ProfileMonster> aResult = query.ToList<ProfileMonster>();

        int count = _SELECT_MAX;
        List<ProfileMonster> aAddMonster = new List<ProfileMonster>();
        // Keeps the first ten results in stage order; for example, 25 matches give 10 and 4
        // matches give all 4.
        for (int i = 0; i < aResult.Count && i < count; i++)
        {
            aAddMonster.Add(aResult[i]);
        }
        return aAddMonster;
    }

    private IEnumerable<ProfileMonster> _exclusiveIgnoreMonster()
    {
        return _aOwnedMonster.Where(p => !_aIgnoreMonsterId.Contains(p.m_uniqId));
    }
}
