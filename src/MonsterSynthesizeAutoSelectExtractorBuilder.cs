/*
 * Turns the auto-select options and an optional metal bonus into an ordered list of filter
 * functions over monster sequences. buildExtractMethods asks _getExtractors for extractor objects
 * and keeps only each one's extractor delegate, in the same order. The order of the returned list
 * follows the order of the checks in _getExtractors.
 */
using System;
using System.Collections.Generic;

public class MonsterSynthesizeAutoSelectExtractorBuilder
{
    private MonsterSynthesizeAutoSelectParameter _parameter;
	/// <summary>
	/// Stays null when the one-argument constructor is used.
	/// </summary>
	private ProfileMetalBonus _metalBonus;

    // スキル合成から: メタルボーナスは無いのでメタルの絞り込みは加えない
    public MonsterSynthesizeAutoSelectExtractorBuilder(MonsterSynthesizeAutoSelectParameter parameter)
        : this(parameter, null)
    {
    }

    public MonsterSynthesizeAutoSelectExtractorBuilder(
        MonsterSynthesizeAutoSelectParameter parameter, ProfileMetalBonus metalBonus)
    {
        _parameter = parameter;
        _metalBonus = metalBonus;
    }

    public
        List<Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>>> buildExtractMethods()
    {
        var funcs = new
            List<Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>>>();

        // A fresh extractor list is built on every call, so the result reflects the parameter's
        // flags at the time of the call.
        foreach (var extractor in _getExtractors())
        {
            funcs.Add(extractor.extractor);
        }

        return funcs;
    }

    private List<IMonsterSynthesizeAutoSelectExtractor> _getExtractors()
    {
        var extractors = new List<IMonsterSynthesizeAutoSelectExtractor>();

        // The default filter always runs first; each enabled option adds a filter after it.
        extractors.Add(new MonsterSynthesizeAutoSelectExtractorDefault());

        if (_parameter.m_bSelectRank)
        {
            extractors.Add(
                new MonsterSynthesizeAutoSelectExtractorRank(_parameter.m_rankSelect));
        }

        if (_parameter.m_bExcludeByLevel)
        {
            // Monsters at level 10 or lower are kept.
            var excludeHighLimitLevel = 10;

            extractors.Add(
                new MonsterSynthesizeAutoSelectExtractorExcludeLevel(excludeHighLimitLevel));
        }

        if (_parameter.m_bExcludeCoupled)
        {
            extractors.Add(new MonsterSynthesizeAutoSelectExtractorExcludeCoupled());
        }

        if (_parameter.m_bExcludeNicknamed)
        {
            extractors.Add(new MonsterSynthesizeAutoSelectExtractorExcludeNickName());
        }

        // Without a metal bonus no metal filter is added. INCLUDE also adds none and leaves both
        // kinds in.
        if (_metalBonus != null)
        {
            // NONE adds the filter that excludes metal monsters and ONLY adds the filter that
            // keeps metal monsters; both receive the same bonus object.
            switch (_parameter.m_metalSelectType)
            {
                case MonsterSynthesizeAutoSelectMetalSelect.NONE:
                    extractors.Add(new MonsterSynthesizeAutoSelectExcludeMetal(_metalBonus));
                    break;
                case MonsterSynthesizeAutoSelectMetalSelect.ONLY:
                    extractors.Add(new MonsterSynthesizeAutoSelectExtractorMetal(_metalBonus));
                    break;
            }
        }

        // Example: with m_bSelectRank and m_bExcludeCoupled set, a metal bonus given and ONLY
        // chosen, the list holds four entries in order: default, rank, exclude-coupled, metal.
        return extractors;
    }
}
