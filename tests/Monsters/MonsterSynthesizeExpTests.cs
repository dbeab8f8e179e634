/*
 * Checks how MonsterSynthesizeExpCalculator totals the experience a base monster gains from its
 * materials. The constructor registers three test species, writes a two-entry rank table where
 * ProfileMonsterSynthManager reads it, and forces a reload. _calculator then builds a calculator
 * from four multipliers, a metal bonus list and a fixed skill-only amount. Each test compares
 * calcTotalAddExp or calcMetalBonus with totals worked by hand.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// The synthesis numbers: experience a base monster gets from its materials
// (MonsterSynthesizeExpCalculator with the rank table of ProfileMonsterSynthManager).
[Collection("engine")]
public class MonsterSynthesizeExpTests
{
	/// <summary>
	/// Species ids used only by these tests; METAL is the one given a metal bonus in _calculator,
	/// and DRAGON is the only rank-B species.
	/// </summary>
	private const int SLIME = 9201, METAL = 9202, DRAGON = 9203;
	private const int D = ConstDefine.MONS_RANK_D, B = ConstDefine.MONS_RANK_B;
	/// <summary>
	/// State bit ORed into a material's state; as the second test shows, the calculator then
	/// ignores that material's rank and own experience.
	/// </summary>
	private const int STATE_SKILL_SYNTHE_ONLY = 1 << 14;

	public MonsterSynthesizeExpTests()
	{
		MonsterTestData.addSpecies(SLIME, "Slime", D, 0);
		MonsterTestData.addSpecies(METAL, "Metal", D, 0);
		MonsterTestData.addSpecies(DRAGON, "Dragon", B, 1);
		// The locked block rewrites one shared file and resets a static singleton, so constructors
		// of tests running at the same time must not interleave here.
		lock (typeof(MonsterSynthesizeExpTests))
		{
			string file = Path.Combine(ResourceManager.m_resourceRoot, ProfileMonsterSynthManager.XML_PATH);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			// The assertions below rely on a rank-D material earning 100 from this table.
			File.WriteAllText(file, "<MonsterSynthesize><RankExp rank=\"2\" exp=\"100\"/><RankExp rank=\"4\" exp=\"400\"/></MonsterSynthesize>");
			// Read the table afresh, even if a screen of the game loaded it already.
			typeof(ProfileMonsterSynthManager).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			ProfileMonsterSynthManager manager = ProfileMonsterSynthManager.getInstance();
			// Loading is asynchronous: control() is pumped at most ten times, and the assert fails
			// if the table is still not loaded.
			for (int i = 0; i < 10 && !manager.isLoaded(); i++) ResourceManager.getInstance().control();
			Assert.True(manager.isLoaded());
		}
	}

	private static MonsterSynthesizeExpCalculator _calculator(double campaign, double team, double same, double expProb, int skillOnlyExp = 0)
	{
		ProfileMetalBonus metal = new ProfileMetalBonus();
		metal.setReceiveData(new System.Collections.ArrayList { new System.Collections.Hashtable { { "speciesId", METAL }, { "exp", 5000 } } });
		ProfileSkillSyntheMonsterExp skillOnly = new ProfileSkillSyntheMonsterExp();
		skillOnly.setReceiveData(skillOnlyExp);
		return new MonsterSynthesizeExpCalculator(campaign, team, same, expProb, metal, skillOnly);
	}

	[Fact]
	public void rankExpPlusScaledOwnExpTimesTheBonusesAddedFromOne()
	{
		ProfileMonster baseMonster = MonsterTestData.monster(1, DRAGON, B, 20, MonsterTestData.STATE_SYNTHE_COACH, "", 0, 1, 7);
		ProfileMonster slime = MonsterTestData.monster(2, SLIME, D, 5, MonsterTestData.STATE_SYNTHE_COACH, "", 40, 1, 3);
		// (100 + 40 * 0.5) * (1 + 0.5 + 0.2) = 204
		Assert.Equal(204, _calculator(1.5, 1.2, 2.0, 0.5).calcTotalAddExp(baseMonster, new List<ProfileMonster> { slime }));
		// A material of the base monster's family is worth twice as much.
		ProfileMonster sameFamily = MonsterTestData.monster(3, SLIME, D, 5, MonsterTestData.STATE_SYNTHE_COACH, "", 40, 1, 7);
		// sameFamily differs from slime only in its last argument, 7, which matches the base's;
		// the same-family factor 2.0 turns 204 into 408.
		Assert.Equal(408, _calculator(1.5, 1.2, 2.0, 0.5).calcTotalAddExp(baseMonster, new List<ProfileMonster> { sameFamily }));
		// 1.1 + 1.1 adds to 1.2 with no drift, and 100 * 1.2 stays 120 instead of rounding up.
		ProfileMonster plain = MonsterTestData.monster(4, SLIME, D);
		// A null base is accepted here, so no family factor can apply.
		Assert.Equal(120, _calculator(1.1, 1.1, 1.0, 1.0).calcTotalAddExp(null, new List<ProfileMonster> { plain }));
		// A fraction is rounded up: 100 * 1.005 = 100.5 gives 101.
		Assert.Equal(101, _calculator(1.005, 1.0, 1.0, 1.0).calcTotalAddExp(null, new List<ProfileMonster> { plain }));
	}

	[Fact]
	public void metalBonusIsAddedOnceAndSkillOnlyMaterialGivesAFixedAmount()
	{
		ProfileMonster metal = MonsterTestData.monster(1, METAL, D);
		ProfileMonster skillOnly = MonsterTestData.monster(2, SLIME, D, 30, MonsterTestData.STATE_SYNTHE_COACH | STATE_SKILL_SYNTHE_ONLY, "", 999);
		MonsterSynthesizeExpCalculator calc = _calculator(2.0, 1.0, 1.0, 1.0, 50);
		// metal: 100 * 2 + 5000 bonus (not doubled); skill-only: 50 * 2, its rank and own exp ignored.
		Assert.Equal(5200, calc.calcTotalAddExp(null, new List<ProfileMonster> { metal }));
		Assert.Equal(100, calc.calcTotalAddExp(null, new List<ProfileMonster> { skillOnly }));
		// calcMetalBonus sums only the metal bonuses in the list, so the skill-only material adds
		// nothing to the 5000.
		Assert.Equal(5000, calc.calcMetalBonus(new List<ProfileMonster> { metal, skillOnly }));
	}
}
