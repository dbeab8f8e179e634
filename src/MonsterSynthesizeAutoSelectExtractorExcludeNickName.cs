/*
 * Keeps only monsters whose nick equals their species name cut to eight characters. Such a monster
 * has the name it would show without a nickname.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorExcludeNickName
    :IMonsterSynthesizeAutoSelectExtractor
{
    public MonsterSynthesizeAutoSelectExtractorExcludeNickName()
    {
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable.Where(p =>
        {
            // A species name of 10 characters, such as "ABCDEFGHIJ", is compared as "ABCDEFGH";
            // shorter names are compared whole.
            var excludeLength = 8;
            var speciesName = p.m_profSpecies.m_name;
            if (speciesName.Length > excludeLength)
            {
                speciesName = speciesName.Remove(excludeLength);
            }
            return p.m_nick == speciesName;
        });
    }
}
