/*
 * Keeps monsters whose level is at or below the limit, which defaults to 10. With the default,
 * level 10 is kept and level 11 is dropped.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorExcludeLevel
    :IMonsterSynthesizeAutoSelectExtractor
{
	private int _highLimitLevel;

	public MonsterSynthesizeAutoSelectExtractorExcludeLevel(int highLimitLevel = 10)
    {
		_highLimitLevel = highLimitLevel;
	}

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        return enumerable.Where(p => p.m_level <= _highLimitLevel);
    }
}
