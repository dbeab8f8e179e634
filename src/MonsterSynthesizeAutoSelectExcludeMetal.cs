/*
 * Filters out monsters whose species has a metal bonus according to ProfileMetalBonus. The Where
 * is deferred, so the bonus is checked when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExcludeMetal
    :IMonsterSynthesizeAutoSelectExtractor
{
	private ProfileMetalBonus _metalBonus;

    public MonsterSynthesizeAutoSelectExcludeMetal(ProfileMetalBonus metalBonus)
    {
        _metalBonus = metalBonus;
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable.Where(p => !_metalBonus.hasMetalBonus(p.m_speciesId));
    }
}
