/*
 * Baseline candidate filter: it drops monsters that are m_bCarriageParty, locked, dead or
 * m_bSlarin, and keeps only those with m_bEnableSyntheCoach set. Evaluation is deferred until
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorDefault
    :IMonsterSynthesizeAutoSelectExtractor
{
    public MonsterSynthesizeAutoSelectExtractorDefault()
    {
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable
            .Where(p => !p.m_bCarriageParty)
            .Where(p => p.m_bEnableSyntheCoach)
            .Where(p => !p.m_bLock)
            .Where(p => !p.m_bDead)
            .Where(p => !p.m_bSlarin);
    }
}
