/*
 * Checks which owned monsters MonsterSynthesizeAutoSelector picks as synthesis material, and in
 * what order, by their unique ids. It also checks how MonsterSynthesizeAutoSelectConfig writes and
 * reads its setting string. The constructor registers three test species before each test.
 * _parameter builds a parameter with the three exclusions on and only the given ranks flagged.
 * _select runs the selector with an empty third list and a metal bonus that lists only METAL, then
 * maps the picks to their ids.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The auto-select rules of monster synthesis (MonsterSynthesizeAutoSelector and its extractors,
// MonsterSynthesizeAutoSelectConfig) on monsters made from the server's table form.
[Collection("engine")]
public class MonsterSynthesizeAutoSelectTests
{
	/// <summary>
	/// Test-only species ids, registered for every test in the constructor.
	/// </summary>
	private const int SLIME = 9101, DRAGON = 9102, METAL = 9103;
	private const int D = ConstDefine.MONS_RANK_D, C = ConstDefine.MONS_RANK_C, B = ConstDefine.MONS_RANK_B;

	public MonsterSynthesizeAutoSelectTests()
	{
		// xUnit builds a new instance for each test, so these species are registered again before
		// every test.
		MonsterTestData.addSpecies(SLIME, "Slime", D, 0);
		MonsterTestData.addSpecies(DRAGON, "Dragon", B, 1);
		MonsterTestData.addSpecies(METAL, "Metal", C, 0);
	}

	private static ProfileMetalBonus _metalBonus()
	{
		ProfileMetalBonus bonus = new ProfileMetalBonus();
		// The bonus data names only METAL, with 1000 exp, and that species is the one the metal
		// select types act on in these tests.
		bonus.setReceiveData(new ArrayList { new Hashtable { { "speciesId", METAL }, { "exp", 1000 } } });
		return bonus;
	}

	private static MonsterSynthesizeAutoSelectParameter _parameter(MonsterSynthesizeAutoSelectMetalSelect metal, params MonsterSynthesizeAutoSelectMonsterRank[] aRank)
	{
		Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool> rank = new Dictionary<MonsterSynthesizeAutoSelectMonsterRank, bool>();
		// Every rank gets an entry, true only if it was passed; passing none leaves all false, and
		// the tests that do so still get monsters back.
		foreach (MonsterSynthesizeAutoSelectMonsterRank r in System.Enum.GetValues(typeof(MonsterSynthesizeAutoSelectMonsterRank))) rank[r] = aRank.Contains(r);
		return new MonsterSynthesizeAutoSelectParameter {
			m_rankSelect = rank, m_bExcludeCoupled = true, m_bExcludeByLevel = true, m_bExcludeNicknamed = true, m_metalSelectType = metal,
		};
	}

	private static List<int> _select(List<ProfileMonster> aOwned, ProfileMonster baseMonster, MonsterSynthesizeAutoSelectParameter parameter)
	{
		MonsterSynthesizeAutoSelector selector = new MonsterSynthesizeAutoSelector(aOwned, baseMonster, new List<ProfileMonster>(), parameter, _metalBonus());
		return selector.getAddMonster().Select(p => p.m_uniqId).ToList();
	}

	[Fact]
	public void leavesOutTheBaseAndEveryMonsterThatMayNotBeFed()
	{
		ProfileMonster baseMonster = MonsterTestData.monster(1, DRAGON, B, 20);
		List<ProfileMonster> aOwned = new List<ProfileMonster> {
			baseMonster,
			MonsterTestData.monster(2, SLIME, D),
			MonsterTestData.monster(3, SLIME, D, 1, MonsterTestData.STATE_SYNTHE_COACH | MonsterTestData.STATE_LOCK),
			MonsterTestData.monster(4, SLIME, D, 1, MonsterTestData.STATE_SYNTHE_COACH | MonsterTestData.STATE_CARRIAGE_PARTY),
			MonsterTestData.monster(5, SLIME, D, 1, 0),
			MonsterTestData.monster(6, SLIME, D, 11),
			MonsterTestData.monster(7, SLIME, D, 10),
			MonsterTestData.monster(8, SLIME, D, 1, MonsterTestData.STATE_SYNTHE_COACH, "Pochi"),
			MonsterTestData.monster(9, SLIME, D, 1, MonsterTestData.STATE_SYNTHE_COACH, "", 0, 2),
		};
		// Besides the base, 3 is locked, 4 is in the carriage party, 5 has state 0, 6 at level 11
		// is cut while 7 at level 10 stays, and 8 and 9 fall to the nickname and coupling
		// exclusions.
		Assert.Equal(new List<int> { 2, 7 }, _select(aOwned, baseMonster, _parameter(MonsterSynthesizeAutoSelectMetalSelect.INCLUDE)));

		// Without the three exclusions the renamed, coupled and high-level monsters may be fed.
		MonsterSynthesizeAutoSelectParameter open = _parameter(MonsterSynthesizeAutoSelectMetalSelect.INCLUDE);
		open.m_bExcludeByLevel = open.m_bExcludeCoupled = open.m_bExcludeNicknamed = false;
		// With the exclusions off, 6, 8 and 9 return, while the base, 3, 4 and 5 stay out.
		Assert.Equal(new List<int> { 2, 6, 7, 8, 9 }, _select(aOwned, baseMonster, open));
	}

	[Fact]
	public void keepsOnlyTheChosenRanks()
	{
		List<ProfileMonster> aOwned = new List<ProfileMonster> {
			MonsterTestData.monster(1, SLIME, D), MonsterTestData.monster(2, DRAGON, B), MonsterTestData.monster(3, SLIME, C),
		};
		// Only C and B are flagged, so the D slime 1 drops and the B dragon 2 and C slime 3 stay
		// in list order.
		Assert.Equal(new List<int> { 2, 3 }, _select(aOwned, null, _parameter(MonsterSynthesizeAutoSelectMetalSelect.INCLUDE,
			MonsterSynthesizeAutoSelectMonsterRank.C, MonsterSynthesizeAutoSelectMonsterRank.B)));
	}

	[Fact]
	public void metalMonstersAreLeftOutTakenAloneOrPutFirst()
	{
		List<ProfileMonster> aOwned = new List<ProfileMonster> {
			MonsterTestData.monster(1, SLIME, D), MonsterTestData.monster(2, METAL, C), MonsterTestData.monster(3, SLIME, D),
		};
		Assert.Equal(new List<int> { 1, 3 }, _select(aOwned, null, _parameter(MonsterSynthesizeAutoSelectMetalSelect.NONE)));
		Assert.Equal(new List<int> { 2 }, _select(aOwned, null, _parameter(MonsterSynthesizeAutoSelectMetalSelect.ONLY)));
		// NONE drops the metal 2, ONLY keeps it alone, and INCLUDE puts it ahead of the others,
		// which keep their list order.
		Assert.Equal(new List<int> { 2, 1, 3 }, _select(aOwned, null, _parameter(MonsterSynthesizeAutoSelectMetalSelect.INCLUDE)));
	}

	[Fact]
	public void takesAtMostTenMaterials()
	{
		List<ProfileMonster> aOwned = Enumerable.Range(1, 12).Select(i => MonsterTestData.monster(i, SLIME, D)).ToList();
		// Twelve selectable slimes give the first ten ids, 1 to 10.
		Assert.Equal(Enumerable.Range(1, 10).ToList(), _select(aOwned, null, _parameter(MonsterSynthesizeAutoSelectMetalSelect.INCLUDE)));
	}

	[Fact]
	public void theSettingsAreSavedAndReadBack()
	{
		MonsterSynthesizeAutoSelectConfig config = new MonsterSynthesizeAutoSelectConfig();
		MonsterSynthesizeAutoSelectParameter parameter = _parameter(MonsterSynthesizeAutoSelectMetalSelect.ONLY,
			MonsterSynthesizeAutoSelectMonsterRank.D, MonsterSynthesizeAutoSelectMonsterRank.SSS);
		parameter.m_bExcludeCoupled = false;
		config.applyAutoSelectParameter(parameter);
		// The parameter is saved as eleven comma-separated fields in SavedSetting, which a new
		// config then reads back.
		Assert.Equal("1,0,0,0,0,0,0,1,1,1,1", SavedSetting.getInstance().m_monsterSynthesizeAutoSelect);

		MonsterSynthesizeAutoSelectParameter read = new MonsterSynthesizeAutoSelectConfig().createParameter();
		Assert.True(read.m_rankSelect[MonsterSynthesizeAutoSelectMonsterRank.D]);
		Assert.True(read.m_rankSelect[MonsterSynthesizeAutoSelectMonsterRank.SSS]);
		Assert.False(read.m_rankSelect[MonsterSynthesizeAutoSelectMonsterRank.C]);
		Assert.False(read.m_bExcludeCoupled);
		Assert.Equal(MonsterSynthesizeAutoSelectMetalSelect.ONLY, read.m_metalSelectType);

		// A ten-field setting (from before SSS) reads SSS as unselected; a shorter one is ignored.
		SavedSetting.getInstance().m_monsterSynthesizeAutoSelect = "0,0,0,0,0,1,1,1,1,2";
		read = new MonsterSynthesizeAutoSelectConfig().createParameter();
		Assert.True(read.m_rankSelect[MonsterSynthesizeAutoSelectMonsterRank.SS]);
		Assert.False(read.m_rankSelect[MonsterSynthesizeAutoSelectMonsterRank.SSS]);
		Assert.Equal(MonsterSynthesizeAutoSelectMetalSelect.NONE, read.m_metalSelectType);
		// A two-field string is not applied, so the parameter read back has m_bSelectRank false.
		SavedSetting.getInstance().m_monsterSynthesizeAutoSelect = "1,1";
		Assert.False(new MonsterSynthesizeAutoSelectConfig().createParameter().m_bSelectRank);
	}
}
