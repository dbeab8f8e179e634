/*
 * Filters out monsters whose m_isCoupled flag is set, with evaluation deferred until enumeration.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorExcludeCoupled
    :IMonsterSynthesizeAutoSelectExtractor
{
    public MonsterSynthesizeAutoSelectExtractorExcludeCoupled()
    {
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable.Where(p => !p.m_isCoupled);
    }
}
