/*
 * Keeps the synthesis auto-select settings and persists them as one comma-separated string in
 * SavedSetting. The constructor parses the saved string, and createParameter hands out a copy for
 * the UI. applyAutoSelectParameter stores the edited parameter and writes it back. The string
 * layout is: fields 0–5 hold ranks D to SS as "1"/"0", fields 6–8 the coupled, level and nickname
 * exclusion flags, field 9 the metal select id, and field 10 the SSS rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSynthesizeAutoSelectConfig
{
    public MonsterSynthesizeAutoSelectConfig()
    {
        var saved = SavedSetting.getInstance().m_monsterSynthesizeAutoSelect;
        _parse(saved);
    }

    private MonsterSynthesizeAutoSelectMetalSelect _metalSelectType;

    /// <summary>
    /// All ranks start off; this map stays as-is when the saved string has fewer than 10 fields.
    /// </summary>
    private Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> _rankSelectMap =
        new Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool>()
    {
        { MonsterSynthesizeAutoSelectMonsterRank.D, false },
        { MonsterSynthesizeAutoSelectMonsterRank.C, false },
        { MonsterSynthesizeAutoSelectMonsterRank.B, false },
        { MonsterSynthesizeAutoSelectMonsterRank.A, false },
        { MonsterSynthesizeAutoSelectMonsterRank.S, false },
        { MonsterSynthesizeAutoSelectMonsterRank.SS, false },
		{ MonsterSynthesizeAutoSelectMonsterRank.SSS, false }
    };

    /// <summary>
    /// These defaults remain when the saved string is too short or a field is not an integer.
    /// </summary>
    private bool _bExcludeCoupled = true;
    private bool _bExcludeLevel = true;
    private bool _bExcludeNicknamed = true;

    /// <summary>
    /// The rank map is copied here, but applyAutoSelectParameter takes the parameter's map itself,
    /// so later edits to that dictionary also change this config.
    /// </summary>
    public MonsterSynthesizeAutoSelectParameter createParameter()
    {
        return new MonsterSynthesizeAutoSelectParameter()
        {
            m_rankSelect = new Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool>(_rankSelectMap),
            m_bExcludeCoupled = _bExcludeCoupled,
            m_bExcludeByLevel = _bExcludeLevel,
            m_bExcludeNicknamed = _bExcludeNicknamed,
            m_metalSelectType = _metalSelectType
        };
    }

    public void applyAutoSelectParameter(MonsterSynthesizeAutoSelectParameter parameter)
    {
        _rankSelectMap = parameter.m_rankSelect;
        _bExcludeCoupled = parameter.m_bExcludeCoupled;
        _bExcludeLevel = parameter.m_bExcludeByLevel;
        _bExcludeNicknamed = parameter.m_bExcludeNicknamed;
        _metalSelectType = parameter.m_metalSelectType;

        _save();
    }

    private void _parse(string settingStr)
    {
        var settings = settingStr.Split(',');
        // An empty string splits into one field, so it returns here and every default is kept.
        if (settings.Length < 10)
        {
            return;
        }

        var rankSelect = _createRankStrings(settings);

        _rankSelectMap = _createRankMap(rankSelect);

		int excludeCoupled = -1;
        // Any nonzero integer means true; for example "2" sets the flag, while "x" leaves the
        // default.
        if (int.TryParse(settings[6], out excludeCoupled))
        {
            _bExcludeCoupled = excludeCoupled != 0;
        }

		int excludeLevel = -1;
        if (int.TryParse(settings[7], out excludeLevel))
        {
            _bExcludeLevel = excludeLevel != 0;
        }

		int excludeNicknamed = -1;
        if (int.TryParse(settings[8], out excludeNicknamed))
        {
            _bExcludeNicknamed = excludeNicknamed != 0;
        }

		int includeMetalId = -1;
        if (int.TryParse(settings[9], out includeMetalId))
        {
            _metalSelectType = MonsterSynthesizeAutoSelectMetalSelectHelper.convertFromSavedId(includeMetalId);
        }
    }

    private List<string> _createRankStrings(string[] aSetting)
    {
		List<string> rankSelect = new List<string>()
        {
            aSetting[0],
            aSetting[1],
            aSetting[2],
            aSetting[3],
            aSetting[4],
            aSetting[5]
        };

		// SSS lives at field 10; a string with exactly 10 fields leaves SSS off.
		rankSelect.Add(aSetting.Length <= 10 ? "0" : aSetting[10]);
        return rankSelect;
    }

    private Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> _createRankMap(List<string> aRankSelectMeaning)
    {
        var result = new Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool>();

        var aRankEnum = new List<MonsterSynthesizeAutoSelectMonsterRank>()
            {
                MonsterSynthesizeAutoSelectMonsterRank.D,
                MonsterSynthesizeAutoSelectMonsterRank.C,
                MonsterSynthesizeAutoSelectMonsterRank.B,
                MonsterSynthesizeAutoSelectMonsterRank.A,
                MonsterSynthesizeAutoSelectMonsterRank.S,
                MonsterSynthesizeAutoSelectMonsterRank.SS,
				MonsterSynthesizeAutoSelectMonsterRank.SSS
            };

        for (int i = 0; i < aRankSelectMeaning.Count; i++)
        {
            // Only the exact text "1" is true, so "2" or " 1" turn the rank off; the order follows
            // aRankEnum, D through SSS.
            result[aRankEnum[i]] = aRankSelectMeaning[i] == "1";
        }

        return result;
    }

    private void _save()
    {
        // Every one of the seven rank keys must be in the map, or the indexer throws; SSS is
        // written separately at the end to keep field 10.
        var rankStrings = new bool[]
        {
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.D],
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.C],
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.B],
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.A],
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.S],
            _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.SS]
        };

        var rankStringList = new List<string>();
        foreach (var rank in rankStrings)
        {
            rankStringList.Add(rank ? "1" : "0");
        }

        var rankSelectData = string.Join(",", rankStringList.ToArray());

        var excludeCoupledData = _bExcludeCoupled ? 1 : 0;
        var excludeLevelData = _bExcludeLevel ? 1 : 0;
        var excludeNicknamedData = _bExcludeNicknamed ? 1 : 0;
		var includeMetalData = _metalSelectType.toSavedId();
        var ss1Data = _rankSelectMap[MonsterSynthesizeAutoSelectMonsterRank.SSS] ? "1" : "0";

		string[] strings = new string[]
        {
            rankSelectData,
            excludeCoupledData.ToString(),
            excludeLevelData.ToString(),
            excludeNicknamedData.ToString(),
            includeMetalData.ToString(),
			ss1Data
        };
		// Example: D and S on, SSS on, coupled and nickname excluded, level not excluded, metal id
		// 1 gives "1,0,0,0,1,0,1,0,1,1,1", which _parse reads back.
		string saveData = string.Join(",", strings);
		SavedSetting.getInstance().m_monsterSynthesizeAutoSelect = saveData;
    }
}
