using System;
using System.Collections;
using System.Reflection;

// Test data of the monsters part: species put into the species table as its XML gives them, and
// monsters made from the server's table form (ProfileMonster.setProfile).
public static class MonsterTestData
{
	public const int STATE_SYNTHE_COACH = 1 << 2;
	public const int STATE_CARRIAGE_PARTY = 1 << 6;
	public const int STATE_LOCK = 1 << 7;

	private static readonly object _lock = new object();

	//! 種族を表に入れる (bookNum 0 は図鑑に出ない)
	public static void addSpecies(int id, string name, int rank, int tribe, int bookNum = 0, string kana = "")
	{
		lock (_lock)
		{
			ProfileMonsterSpeciesManager manager = ProfileMonsterSpeciesManager.getInstance();
			FieldInfo field = typeof(ProfileMonsterSpeciesManager).GetField("_oSpeciesData", BindingFlags.NonPublic | BindingFlags.Instance);
			Hashtable table = field.GetValue(manager) as Hashtable;
			if (table == null)
			{
				table = new Hashtable();
				field.SetValue(manager, table);
			}
			string resists = string.Join(",", new string[(int)SkillResistInfo.RESIST_NUM].Select0());
			XMLNode xml = XMLNode.parse(string.Format(
				"<Monster id=\"{0}\" name=\"{1}\" rank=\"{2}\" tribe=\"{3}\" bookNum=\"{4}\" kana=\"{5}\" swf=\"m{0}.swf\" resists=\"{6}\" scale=\"1\" bRemoteHitFollow=\"false\" bCloseRemote=\"false\" callMons=\"\"/>",
				id, name, rank, tribe, bookNum, kana, resists));
			ProfileMonsterSpecies species = new ProfileMonsterSpecies();
			species.setXml(xml);
			table[id] = species;
		}
	}

	public static ProfileMonster monster(int uniqId, int speciesId, int rank, int level = 1, int stateBit = STATE_SYNTHE_COACH,
										 string nick = "", int nowExp = 0, int breedGeneration = 1, int familyId = 0)
	{
		Hashtable data = new Hashtable() {
			{ "id", uniqId }, { "speciesId", speciesId }, { "familyId", familyId }, { "nick", nick },
			{ "level", level }, { "levelMax", 99 }, { "rank", rank }, { "nowExp", nowExp },
			{ "breedGeneration", breedGeneration }, { "stateBit", stateBit }, { "nowHp", 10 }, { "HP", 10 },
			{ "aSkill", new ArrayList() }, { "aTrait", new ArrayList() },
			{ "aParameterDetail", new ArrayList { new Hashtable { { "level", level }, { "HP", 10 } } } },
		};
		ProfileMonster monster = new ProfileMonster();
		monster.setProfile(data);
		return monster;
	}

	private static string[] Select0(this string[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = "0";
		return a;
	}
}
