using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 図鑑の目録
/// Written from its callers (ReferenceBookMain, ListView2, DetailMonsterView): every species
/// shown in the book (ProfileMonsterSpecies.isShowReferenceBook), with what the server's answer
/// says of it: its "aMonster" list holds one table per species found ("id", "bornTime",
/// "killNum", "bNew", "bScout"); a species not in it is a hatena entry.
/// The entries are filtered (m_filterId: 0 all, otherwise the tribe m_filterId - 1) and sorted
/// (m_sortId, the ReferenceBookInfoSorter rule of that id) by update, setFilter and setSort.
/// With setNotHatena(true) the index methods see only the found entries (the detail view pages
/// through those).
/// </summary>
public class ReferenceBookCatalog
{
	public const int FILTER_ID_ALL = 0;

	//! 並び替え番号ごとの比較 (1 は ReferenceBookSort.SORT_ID_NUM)
	private static readonly Dictionary<int, ReferenceBookInfoSorter.Callback> _SORTERS = new Dictionary<int, ReferenceBookInfoSorter.Callback>() {
		{ ReferenceBookSort.SORT_ID_NUM, ReferenceBookInfoSorter.compareNumber },
		{ 2, ReferenceBookInfoSorter.compareBorn },
		{ 3, ReferenceBookInfoSorter.compareKana },
		{ 4, ReferenceBookInfoSorter.compareTribe },
		{ 5, ReferenceBookInfoSorter.compareRank },
		{ 6, ReferenceBookInfoSorter.compareKillNum },
	};

	private List<ReferenceBookInfoBase> _aAll = new List<ReferenceBookInfoBase>();
	private List<ReferenceBookInfoBase> _aView = new List<ReferenceBookInfoBase>();
	private List<ReferenceBookInfoBase> _aNotHatena = new List<ReferenceBookInfoBase>();
	private bool _bNotHatena;
	private HashSet<int> _aMarkedId = new HashSet<int>();

	public int m_filterId { get; private set; }
	public int m_sortId { get; private set; }

	public ReferenceBookCatalog(List<ReferenceBookInfoBase> aInfo)
	{
		_aAll = aInfo;
		m_filterId = FILTER_ID_ALL;
		m_sortId = ReferenceBookSort.SORT_ID_NUM;
		update();
	}

	public static ReferenceBookCatalog create(Hashtable response, ZoneListXmlManager zoneListXml, ReferenceBookXmlManager referenceBookXml)
	{
		Hashtable found = new Hashtable();
		ArrayList aMonster = response != null ? response["aMonster"] as ArrayList : null;
		if (aMonster != null) {
			foreach (Hashtable data in aMonster) found[AScomp.toInt(data["id"])] = data;
		}

		List<ReferenceBookInfoBase> aInfo = new List<ReferenceBookInfoBase>();
		ProfileMonsterSpeciesManager manager = ProfileMonsterSpeciesManager.getInstance();
		foreach (int speciesId in manager.getAllSpeciesIdAry(true)) {
			ProfileMonsterSpecies species = manager.getSpeciesData(speciesId);
			if (species == null || !species.isShowReferenceBook()) continue;
			ReferenceBookInfoMonster info = new ReferenceBookInfoMonster(species);
			Hashtable data = found[speciesId] as Hashtable;
			if (data != null) {
				info.m_bornTime = AScomp.toInt(data["bornTime"]);
				info.m_killNum = AScomp.toInt(data["killNum"]);
				info.m_bIsNew = AScomp.toBoolean(data["bNew"]);
				info.m_bIsScout = AScomp.toBoolean(data["bScout"]);
			} else {
				info.m_bIsHatena = true;
				info.m_name = MessageManager.getInstance().getMessage(1163);
			}
			aInfo.Add(info);
		}
		return new ReferenceBookCatalog(aInfo);
	}

	//! 絞り込みと並び替えをやり直す
	public void update()
	{
		_aView = new List<ReferenceBookInfoBase>();
		foreach (ReferenceBookInfoBase info in _aAll) {
			if (_isFiltered(info)) _aView.Add(info);
		}
		ReferenceBookInfoSorter.Callback compare;
		if (_SORTERS.TryGetValue(m_sortId, out compare)) {
			_aView.Sort((a, b) => compare(a, b));
		}
		_aNotHatena = _aView.FindAll(p => !p.m_bIsHatena);
	}

	private bool _isFiltered(ReferenceBookInfoBase info)
	{
		if (m_filterId == FILTER_ID_ALL) return true;
		ReferenceBookInfoMonster monster = info as ReferenceBookInfoMonster;
		return monster != null && monster.m_tribe == m_filterId - 1;
	}

	public void setFilter(int filterId)
	{
		m_filterId = filterId;
		update();
	}

	public void setSort(int sortId)
	{
		m_sortId = sortId;
		update();
	}

	public void setNotHatena(bool bNotHatena)
	{
		_bNotHatena = bNotHatena;
	}

	private List<ReferenceBookInfoBase> _aCurrent { get { return _bNotHatena ? _aNotHatena : _aView; } }

	public int calcSize() { return _aCurrent.Count; }

	public int calcNotHatenaSize() { return _aNotHatena.Count; }

	public ReferenceBookInfoBase selectByIndex(int index)
	{
		return (index >= 0 && index < _aCurrent.Count) ? _aCurrent[index] : null;
	}

	public int selectIndexByInfo(ReferenceBookInfoBase info)
	{
		return _aCurrent.IndexOf(info);
	}

	//! 新しく見つけたモンスターを見たことにする (今開いている一覧には NEW のまま出る)
	public void markMonster(int id)
	{
		_aMarkedId.Add(id);
	}

	public bool isMarked(int id) { return _aMarkedId.Contains(id); }
}
