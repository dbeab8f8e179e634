/*
 * Builds a catalogue from a fixed server reply and checks its order and contents under each sort
 * and filter. Before every test, _catalog adds five species of its own to the shared species table
 * and has create read a reply that names three of them as found. _ids keeps only ids 9301 to 9399,
 * so species added by other tests do not change the compared lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The reference book's catalogue: what the server says was found, sorted by the rules of
// ReferenceBookInfoSorter and filtered by tribe (ReferenceBookCatalog).
[Collection("engine")]
public class ReferenceBookCatalogTests
{
	/// <summary>
	/// 9304 is in the book but missing from the reply, so it shows as unfound; 9305 has book number
	/// 0, so it does not show at all.
	/// </summary>
	private static ReferenceBookCatalog _catalog()
	{
		// Species of this test only: book numbers 9301.. so that they sort after any other.
		MonsterTestData.addSpecies(9301, "Bbb", ConstDefine.MONS_RANK_B, 1, 9301, "いいい");
		MonsterTestData.addSpecies(9302, "Ccc", ConstDefine.MONS_RANK_D, 0, 9302, "かかか");
		MonsterTestData.addSpecies(9303, "Aaa", ConstDefine.MONS_RANK_C, 1, 9303, "あああ");
		MonsterTestData.addSpecies(9304, "Unseen", ConstDefine.MONS_RANK_S, 1, 9304, "ううう");
		MonsterTestData.addSpecies(9305, "NotInBook", ConstDefine.MONS_RANK_S, 1, 0, "えええ");
		Hashtable response = new Hashtable { { "aMonster", new ArrayList {
			new Hashtable { { "id", 9301 }, { "bornTime", 300 }, { "killNum", 1 }, { "bNew", true } },
			new Hashtable { { "id", 9302 }, { "bornTime", 100 }, { "killNum", 7 }, { "bScout", true } },
			new Hashtable { { "id", 9303 }, { "bornTime", 300 }, { "killNum", 7 } },
		} } };
		return ReferenceBookCatalog.create(response, null, null);
	}

	private static ReferenceBookInfoMonster _find(ReferenceBookCatalog catalog, int id)
	{
		for (int i = 0; i < catalog.calcSize(); i++)
		{
			if (catalog.selectByIndex(i).m_id == id) return catalog.selectByIndex(i) as ReferenceBookInfoMonster;
		}
		return null;
	}

	private static List<int> _ids(ReferenceBookCatalog catalog)
	{
		// Keeps the catalogue's order while dropping every id outside 9301 to 9399.
		return Enumerable.Range(0, catalog.calcSize()).Select(i => catalog.selectByIndex(i).m_id).Where(id => id > 9300 && id < 9400).ToList();
	}

	[Fact]
	public void listsTheBookInNumberOrderWithUnfoundSpeciesHidden()
	{
		ReferenceBookCatalog catalog = _catalog();
		Assert.Equal(new List<int> { 9301, 9302, 9303, 9304 }, _ids(catalog));
		ReferenceBookInfoMonster unseen = _find(catalog, 9304);
		Assert.True(unseen.m_bIsHatena);
		// An unfound species shows message 1163 from MessageManager in place of its name.
		Assert.Equal(MessageManager.getInstance().getMessage(1163), unseen.m_name);
		ReferenceBookInfoMonster scouted = _find(catalog, 9302);
		Assert.Equal("Ccc", scouted.m_name);
		Assert.Equal(7, scouted.m_killNum);
		// bScout in the reply shows up as m_bIsScout, and its killNum of 7 comes through as
		// m_killNum.
		Assert.True(scouted.m_bIsScout);
		Assert.False(scouted.m_bIsHatena);

		// The detail view pages only through the species found.
		catalog.setNotHatena(true);
		Assert.Equal(new List<int> { 9301, 9302, 9303 }, _ids(catalog));
		// With unfound species hidden, the full size and the found-only size agree, at 3 here.
		Assert.Equal(catalog.calcSize(), catalog.calcNotHatenaSize());
	}

	[Fact]
	public void sortsByEachRuleWithTheBookNumberBreakingTies()
	{
		ReferenceBookCatalog catalog = _catalog();
		catalog.setNotHatena(true);
		catalog.setSort(2);	// newest found first; 9301 and 9303 were found together
		// 9301 and 9303 both have a bornTime of 300, and the book number puts 9301 first; 9302, at
		// 100, comes last.
		Assert.Equal(new List<int> { 9301, 9303, 9302 }, _ids(catalog));
		catalog.setSort(3);	// reading
		// The kana are あああ for 9303, いいい for 9301 and かかか for 9302.
		Assert.Equal(new List<int> { 9303, 9301, 9302 }, _ids(catalog));
		catalog.setSort(5);	// rank
		// The ranks are D for 9302, C for 9303 and B for 9301.
		Assert.Equal(new List<int> { 9302, 9303, 9301 }, _ids(catalog));
		catalog.setSort(6);	// most beaten first; 9302 and 9303 beat the same number
		// The killNum values are 7, 7 and 1; the tie between 9302 and 9303 falls to book number.
		Assert.Equal(new List<int> { 9302, 9303, 9301 }, _ids(catalog));
		catalog.setSort(4);	// tribe
		// Tribe 0 (9302) comes first, then the two species of tribe 1 in book number order.
		Assert.Equal(new List<int> { 9302, 9301, 9303 }, _ids(catalog));
		catalog.setSort(ReferenceBookSort.SORT_ID_NUM);
		Assert.Equal(new List<int> { 9301, 9302, 9303 }, _ids(catalog));
	}

	[Fact]
	public void filtersByTribe()
	{
		ReferenceBookCatalog catalog = _catalog();
		// Filter ids are the tribe plus one, as this call writes them; the unfound 9304 is tribe 1
		// and stays, because setNotHatena is not called here.
		catalog.setFilter(1 + 1);	// tribe 1
		Assert.Equal(new List<int> { 9301, 9303, 9304 }, _ids(catalog));
		catalog.setFilter(ReferenceBookCatalog.FILTER_ID_ALL);
		// FILTER_ID_ALL gives back all four book species, with 9305 still left out.
		Assert.Equal(4, _ids(catalog).Count);
	}
}
