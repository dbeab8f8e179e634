using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

// Test data of the monster screens: species put into the species table as its XML gives them, and
// monsters made from the server's table form (ProfileMonster.setProfile); the monsters the server
// stand-in holds for the user (its test control MONSTERS_SET), and the player's steps on the
// monster lists.
public static class MonsterTestData
{
	/// <summary>
	/// Bits of a monster's stateBit, which hold and the tests OR together: for example 1 &lt;&lt; 6
	/// | 1 &lt;&lt; 3 | 1 &lt;&lt; 2 = 64 + 8 + 4 = 76.
	/// </summary>
	public const int STATE_PARADE = 1 << 1;
	public const int STATE_SYNTHE_COACH = 1 << 2;
	public const int STATE_CARRIAGE_PARTY = 1 << 6;
	public const int STATE_LOCK = 1 << 7;
	public const int STATE_PUPIL = 1 << 3;
	public const int STATE_SYNTHE_SKILL = 1 << 13;
	/// <summary>
	/// Test control id that hold sends with the monster array; the equipment job tests use the same
	/// value under the same name.
	/// </summary>
	private const int MONSTERS_SET = 9610;

	// 種族、スキル、アイテムの id (ゲームのデータとして置く)
	public const int SLIME = 9401, DRACKY = 9402;
	public const int SKILL_FIRE = 9501, SKILL_ICE = 9502;
	/// <summary>
	/// In writeGameData ITEM_HERB sells for 10, ITEM_STAMINA sells for 0, and ITEM_SWORD goes into
	/// the equipment table with a sell price of 50.
	/// </summary>
	public const int ITEM_HERB = 9601, ITEM_STAMINA = 9602, ITEM_SWORD = 9603;

	/// <summary>
	/// Serialises addSpecies callers, so two of them cannot create or fill the species table at the
	/// same time.
	/// </summary>
	private static readonly object _lock = new object();

	//! ゲームのデータを、ダウンロードが置くようにリソースのフォルダへ書く (ゲームの起動前: スキルの表は起動時に読む)。表のファイルに行を足す
	public static void writeGameData()
	{
		// Each addRows call appends rather than replaces, so running writeGameData a second time
		// adds the same rows again.
		addRows("parameter/MonsterParameter.xml", speciesRow(SLIME, "Slime", ConstDefine.MONS_RANK_D, 0, 1) + speciesRow(DRACKY, "Dracky", ConstDefine.MONS_RANK_D, 1, 2));
		addRows("parameter/SkillParameter.xml", "<Skill id=\"" + SKILL_FIRE + "\" name=\"Fire\" bTraitHierarchy=\"false\"/>"
			+ "<Skill id=\"" + SKILL_ICE + "\" name=\"Ice\" bTraitHierarchy=\"false\"/>");
		// 売れる薬草 (消費の種類 2)、スタミナの回復薬 (8)、装備の剣
		string item = "<Item Category=\"{0}\" id=\"{1}\" name=\"{2}\" sell=\"{3}\" canSell=\"1\" category=\"{4}\"/>";
		addRows("item/item_consumed.xml", string.Format(item, ProfileItem.CATEGORY_CONSUMED, ITEM_HERB, "Herb", 10, 2)
			+ string.Format(item, ProfileItem.CATEGORY_CONSUMED, ITEM_STAMINA, "Stamina", 0, 8));
		// The equipment row is the shared item format with two more attributes spliced in before
		// its closing "/>", and its category attribute is 0.
		addRows("item/item_equip.xml", string.Format(item.Replace("/>", " aSyntheEquipId=\"0\" spType=\"1\"/>"), ProfileItem.CATEGORY_EQUIP, ITEM_SWORD, "Sword", 50, 0));
	}

	//! 表のファイル (<data>) に行を足す: 他の部分の試験が先に置いた行は残す
	public static void addRows(string path, string text)
	{
		string file = Path.Combine(ResourceManager.m_resourceRoot, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// A missing file starts as an empty "<data></data>" table.
		string old = File.Exists(file) ? File.ReadAllText(file) : "<data></data>";
		// The rows go in just before the last closing tag: for "<data></data>", LastIndexOf("</")
		// is 6, so the file becomes "<data>ROWS</data>".
		File.WriteAllText(file, old.Insert(old.LastIndexOf("</"), text));
	}

	//! 種族を表に入れる (bookNum 0 は図鑑に出ない)
	public static void addSpecies(int id, string name, int rank, int tribe, int bookNum = 0, string kana = "")
	{
		lock (_lock)
		{
			ProfileMonsterSpeciesManager manager = ProfileMonsterSpeciesManager.getInstance();
			// The species table is a private instance field reached by reflection; if the manager
			// holds no table yet, an empty one is put in its place.
			FieldInfo field = typeof(ProfileMonsterSpeciesManager).GetField("_oSpeciesData", BindingFlags.NonPublic | BindingFlags.Instance);
			Hashtable table = field.GetValue(manager) as Hashtable;
			if (table == null)
			{
				table = new Hashtable();
				field.SetValue(manager, table);
			}
			ProfileMonsterSpecies species = new ProfileMonsterSpecies();
			// The species is parsed from the same row text the XML file would hold, so it is read
			// the way loaded species are read.
			species.setXml(XMLNode.parse(speciesRow(id, name, rank, tribe, bookNum, kana)));
			// An id already in the table is replaced, not duplicated.
			table[id] = species;
		}
	}

	//! 種族の表 (parameter/MonsterParameter.xml) の行
	public static string speciesRow(int id, string name, int rank, int tribe, int bookNum = 0, string kana = "")
	{
		// resists gets one "0" per resist kind, so a RESIST_NUM of 3 would give "0,0,0"; swf is
		// named after the id, for example m9401.swf.
		return string.Format("<Monster id=\"{0}\" name=\"{1}\" rank=\"{2}\" tribe=\"{3}\" bookNum=\"{4}\" kana=\"{5}\" swf=\"m{0}.swf\" resists=\"{6}\" scale=\"1\" bRemoteHitFollow=\"false\" bCloseRemote=\"false\" callMons=\"\"/>",
			id, name, rank, tribe, bookNum, kana, string.Join(",", new string[(int)SkillResistInfo.RESIST_NUM].Select0()));
	}

	/// <summary>
	/// Builds the Hashtable form the server sends and lets setProfile read it, as a login reply
	/// would be read: HP 10, level cap 99, no skills or traits, and one parameter entry at the
	/// given level.
	/// </summary>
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

	//! サーバーにモンスターを持たせる (id 1 が馬車の仲間で強化できる基礎、ほかは素材; id 2 は枠 1 にスキル skillId を覚えている)
	public static void hold(CoreGameFixture game, int num, int skillId = -1)
	{
		game.home();
		// 端末にも同じものだけ (他の部分の試験が残したモンスターは、全件の受信でも消えない)
		foreach (ProfileMonster held in new ArrayList(ProfileSystem.m_profileUser.m_aMonsterList))
			if (held.m_uniqId < 1 || held.m_uniqId > num) ProfileSystem.m_profileUser.removeMonster(held.m_uniqId);
		ArrayList aMonster = new ArrayList();
		// With num 2 and a skillId, monster 1 gets stateBit 64|8|4|8192 = 8268, and monster 2 gets
		// 4|8192 = 8196 with skillId in slot 1; speciesId 9401 is SLIME.
		for (int id = 1; id <= num; id++) {
			Hashtable m = new Hashtable() {
				{ "id", id }, { "speciesId", 9401 }, { "nick", "Slime" }, { "level", 1 }, { "levelMax", 99 }, { "rank", ConstDefine.MONS_RANK_D },
				{ "stateBit", ((id == 1) ? STATE_CARRIAGE_PARTY | STATE_PUPIL | STATE_SYNTHE_COACH : STATE_SYNTHE_COACH) | STATE_SYNTHE_SKILL },
				{ "nowHp", 10 }, { "HP", 10 }, { "aTrait", new ArrayList() },
				// ランク D のスキル枠二つ (どちらも空き: id -1)
				{ "aSkill", new ArrayList { new Hashtable { { "id", (id == 2) ? skillId : -1 }, { "slot", 1 } }, new Hashtable { { "id", -1 }, { "slot", 2 } } } },
				{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } },
			};
			aMonster.Add(m);
		}
		game.send(MONSTERS_SET, new Hashtable { { "aMonster", aMonster } });
		// 次に入る画面が全部のモンスターをもらい直す
		ProfileSystem.getInstance().m_bAllMonsterRecieve = false;
	}

	//! 一覧のモンスターを触り、出てきたメニューで choice を選ぶ (2 ステータス、3 選択)
	//! 仮置きの絵には当たり判定の大きさが無いので、触ったモンスターを一覧に渡すところから
	public static void tap(object list, int uniqId, int choice)
	{
		// The touched monster is first written into the list's private field, looked up by id in
		// the local profile, because the menu callback reads that field.
		typeof(MonsterSelectListBase).GetField("_touchMonster", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(list, ProfileSystem.m_profileUser.getMonsterProfile(uniqId));
		// The callback is found on the runtime type of list and is called with choice as its only
		// argument.
		list.GetType().GetMethod("_cbMonsterMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { choice });
	}

	//! 画面の一覧を開いて一匹選ぶ
	public static void choose(CoreGameFixture game, object process, string setBtn, int uniqId)
	{
		game.click(setBtn);
		// A decision button existing is taken as the sign that the list has opened; 10 is the
		// runUntil limit.
		Assert.True(game.runUntil(() => CoreGameFixture.findButton("decisionBtn") != null, 10), "monster list not open");
		// Choice 3 is the menu's select entry.
		tap(CoreGameFixture.field(process, "_selectList"), uniqId, 3);
		game.click("decisionBtn");
	}

	//! グランドメニューのホームボタンでホームに戻る (次のテストのため)
	public static void backHome(CoreGameFixture game)
	{
		game.click("homeBtn");
		// If the home screen is not reached, the failure message lists game.m_aProcess.
		Assert.True(game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", game.m_aProcess));
	}


	/// <summary>
	/// Fills every slot of the array in place with "0" and returns the same array, which speciesRow
	/// then joins.
	/// </summary>
	private static string[] Select0(this string[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = "0";
		return a;
	}
}
