/*
 * Keeps monsters whose rank is switched on in the rank selection map.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectExtractorRank
    :IMonsterSynthesizeAutoSelectExtractor
{
	private int _limitLowRank;
	private int _aArrowId;

    private Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> _rankSelectMap;

    public MonsterSynthesizeAutoSelectExtractorRank(
        Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> rankSelectMap)
    {
        _rankSelectMap = rankSelectMap;
    }

    public IEnumerable<ProfileMonster> extractor(IEnumerable<ProfileMonster> enumerable)
    {
        // m_rank is cast straight to the rank enum, so a rank with no key in the map throws
        // KeyNotFoundException when the result is enumerated.
        return enumerable.Where(p =>
            _rankSelectMap[(MonsterSynthesizeAutoSelectMonsterRank) p.m_rank]);
    }
}
