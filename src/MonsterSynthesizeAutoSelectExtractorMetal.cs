/*
 * Keeps only monsters whose species has a metal bonus in ProfileMetalBonus; this is the inverse of
 * MonsterSynthesizeAutoSelectExcludeMetal. Evaluation is deferred.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorMetal
    :IMonsterSynthesizeAutoSelectExtractor
{
    private ProfileMetalBonus _metalBonus;

    public MonsterSynthesizeAutoSelectExtractorMetal(ProfileMetalBonus metalBonus)
    {
        _metalBonus = metalBonus;
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable.Where(p => _metalBonus.hasMetalBonus(p.m_speciesId));
    }
}
