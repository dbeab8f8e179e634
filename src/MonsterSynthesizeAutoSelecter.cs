/*
 * Holds auto-select filter settings and picks material monsters from them.
 * MonsterSynthesizeAutoSelectParameter is a cloneable bag of rank, exclusion and metal choices.
 * getAddMonster starts from the owned list minus the base monster and applies each filter the
 * builder returns, in order. When metal INCLUDE is chosen, it sorts bonus species first, then
 * takes at most _SELECT_MAX entries.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class MonsterSynthesizeAutoSelectParameter : System.ICloneable
{
	public Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> m_rankSelect { get; set; }
	public bool m_bSelectRank
	{ get { return m_rankSelect == null ? false : m_rankSelect.Where(p=>p.Value).ToList().Count > 0; } }
	public bool m_bExcludeCoupled { get; set; }
	public bool m_bExcludeByLevel { get; set; }
	public bool m_bExcludeNicknamed { get; set; }
	public MonsterSynthesizeAutoSelectMetalSelect m_metalSelectType { get; set; }

	public object Clone()
	{
		// MemberwiseClone shares the dictionary reference, so a fresh copy replaces it to keep the
		// two objects independent.
		MonsterSynthesizeAutoSelectParameter clone = (MonsterSynthesizeAutoSelectParameter)MemberwiseClone();
		Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> copy = new Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool>(m_rankSelect);
		clone.m_rankSelect = copy;
		return clone;
	}
}

public class MonsterSynthesizeAutoSelector
{
	private const int _SELECT_MAX = 10;

	private List<ProfileMonster> _aOwnedMonster;
	private ProfileMonster _baseMonster;
	private List<ProfileMonster> _aSelectedMonster;
    private MonsterSynthesizeAutoSelectParameter _parameter;
	private ProfileMetalBonus _metalBonus;

	public MonsterSynthesizeAutoSelector(
		List<ProfileMonster> aOwnedMonster,
		ProfileMonster baseMonster,
		List<ProfileMonster> aSelectedMonster,
		MonsterSynthesizeAutoSelectParameter parameter,
		ProfileMetalBonus metalBonus
	)
	{
		_aOwnedMonster = aOwnedMonster;
		_baseMonster = baseMonster;
		_aSelectedMonster = aSelectedMonster;
        _parameter = parameter;
	    _metalBonus = metalBonus;
	}

	public List<ProfileMonster> getAddMonster()
	{
        // The chain is lazy; nothing is evaluated until ToList below.
        IEnumerable<ProfileMonster> extracted = _exclusiveBaseMonster();
	    MonsterSynthesizeAutoSelectExtractorBuilder builder = new MonsterSynthesizeAutoSelectExtractorBuilder(_parameter, _metalBonus);
	    List<System.Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>>> methods = builder.buildExtractMethods();
        foreach (System.Func<IEnumerable<ProfileMonster>, IEnumerable<ProfileMonster>> method in methods)
	    {
	        extracted = method(extracted);
	    }

	    if (_parameter.m_metalSelectType == MonsterSynthesizeAutoSelectMetalSelect.INCLUDE)
	    {
            // OrderBy is stable, so bonus species move to the front while each group keeps its
            // filtered order.
            extracted = extracted.OrderBy(p => _metalBonus.hasMetalBonus(p.m_speciesId) ? 0 : 1);
	    }

		List<ProfileMonster> aExtractedList = extracted.ToList();
		int selectableNum = _SELECT_MAX;
		List<ProfileMonster> addMonster = new List<ProfileMonster>();
		// Caps the result at _SELECT_MAX: 15 candidates give the first 10, while 3 give all 3.
		for (int i = 0; i < aExtractedList.Count && i < selectableNum; i++)
		{
			addMonster.Add(aExtractedList[i]);
		}

		return addMonster;
	}

	/// <summary>
	/// Remaining slots are 10 minus the already selected count, with no clamping: 4 selected gives
	/// 6, and 12 gives -2.
	/// </summary>
	private int _getSelectLimitNumber()
	{
		int num = _SELECT_MAX;
		num -= _aSelectedMonster.Count;
		return num;
	}

	private IEnumerable<ProfileMonster> _extractSelected()
	{
		HashSet<int> aSelectedMonsterUniqueId = _getSelectedMonsterUniqueIdSet();
		// Owned monsters minus the base monster and minus any whose unique id is already selected.
		return _exclusiveBaseMonster().Where(p => (aSelectedMonsterUniqueId.Contains(p.m_uniqId) == false));
	}

	private HashSet<int> _getSelectedMonsterUniqueIdSet()
	{
		HashSet<int> result = new HashSet<int>();
		foreach (ProfileMonster monster in _aSelectedMonster)
		{
			result.Add(monster.m_uniqId);
		}
		return result;
	}

	private IEnumerable<ProfileMonster> _exclusiveBaseMonster()
	{
		// With no base monster, the owned list itself is returned unfiltered.
		if (_baseMonster == null)
		{
			return _aOwnedMonster;
		}
		return _aOwnedMonster.Where(p=>p.m_uniqId != _baseMonster.m_uniqId);
	}

}
