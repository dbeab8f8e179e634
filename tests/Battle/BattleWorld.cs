/*
 * Builds a battle field outside any battle scene for the rule tests. The constructor brings the
 * game home, writes and loads small condition, trait and skill tables plus one species, then
 * creates the priority, BattleParam and CreatureManager that monsters are made into. add() creates
 * monsters from a generated profile, and normalAttack() runs the normal attack calculator in
 * simulation mode. The game's managers are singletons, so every construction reloads the tables,
 * and each test sees the same master data whatever the game did before.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

// A battle field put together as BattleBase does it (PriorityBattle, BattleParam, CreatureManager,
// CreatureManager.createMonster), with the master data the rule tests need written as the game
// reads it (parameter/condition.xml, parameter/TraitParameter.xml under a temporary resource folder).
public class BattleWorld
{
	/// <summary>
	/// Species id that every generated profile uses and that _addSpecies registers.
	/// </summary>
	public const int SPECIES = 9001;

	public PriorityBattle m_priority;
	public BattleParam m_param;
	public CreatureManager m_manager;


	//! 馬車はログインで受け取ったもの (部品は配信データのアイテム表から)
	public BattleWorld(CoreGameFixture game)
	{
		// Reaching home first means login has already rebuilt its tables before this world's data
		// overwrites them.
		game.home();
		_loadData();
		m_priority = new PriorityBattle();
		m_param = new BattleParam(m_priority);
		m_param.m_effectManager = new EffectManager();
		m_param.m_depthField.initialize(new pumpkin.geom.Rectangle(0, BattleConfig.BATTLE_BACKGROUND_FAR, 1024, BattleConfig.BACKGROUND_FEAR_NEAR_DIFF), 0.75f, 1.0f);
		// The manager is made last, after the effect manager and depth field are set on the param
		// it receives.
		m_manager = new CreatureManager(m_param);
	}

	//! division 0 が味方、1 が敵。能力値はプロフィールに入れる (モンスターを足すたびに読み直される)
	public BattleMonster add(int uniqId, int division, int atk = 100, int def = 50, int hp = 500)
	{
		// Unless the caller overrides them, defaults give attack 100, defence 50 and 500 HP.
		return m_manager.createMonster(_profile(uniqId, atk, def, hp), division, false);
	}

	//! from の通常攻撃が target に与えるダメージ (シミュレーション)
	public static DamageInfo normalAttack(BattleMonster from, BattleMonster target)
	{
		CalcDamageNormalAttack calc = new CalcDamageNormalAttack();
		calc.setSimulationParamNormalAttack(from, target, 1f, 0);
		return calc.calcDamage();
	}

	private static ProfileMonster _profile(int uniqId, int atk, int def, int hp)
	{
		// Current and max HP both take hp, while the parameter detail row for level 10 keeps HP
		// 500 whatever hp is passed.
		Hashtable data = new Hashtable() {
			{ "id", uniqId }, { "speciesId", SPECIES }, { "familyId", 0 }, { "nick", "m" + uniqId },
			{ "level", 10 }, { "levelMax", 99 }, { "rank", 1 }, { "nowExp", 0 },
			{ "breedGeneration", 1 }, { "stateBit", 0 }, { "nowHp", hp }, { "HP", hp }, { "Atk", atk }, { "Def", def },
			{ "aSkill", new ArrayList() }, { "aTrait", new ArrayList() },
			{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 10 }, { "HP", 500 } } } },
		};
		ProfileMonster prof = new ProfileMonster();
		prof.setProfile(data);
		return prof;
	}

	private static void _loadData()
	{
		_addSpecies();
		// 戦闘やログインが表を作り直すので毎回読む。テストのマスタデータは一時フォルダに置く (読み終えたら元の置き場所に戻す)
		string root = ResourceManager.m_resourceRoot;
		// The root is switched so that _write puts the files in the temporary folder and the
		// loaders read them from there.
		ResourceManager.m_resourceRoot = Path.Combine(Path.GetTempPath(), "battle-tests-resources");
		try {
			_loadMaster();
		}
		finally {
			// Restored in finally, so a failing load does not leave the game reading from the
			// temporary folder.
			ResourceManager.m_resourceRoot = root;
		}
	}

	private static void _loadMaster()
	{
		// 状態変化: 睡眠 (1 秒で切れる)、毒と猛毒 (繰り返しダメージなし)、フバハ (段階あり)
		_write(ConditionDataManager.getRegistFileName(),
			"<data>" +
			"<Condition id=\"5\" name=\"sleep\" autoEndMin=\"1\" autoEndMax=\"1\" type=\"1\"/>" +
			"<Condition id=\"1\" name=\"poison\" autoEndMin=\"10\" autoEndMax=\"10\" type=\"1\"/>" +
			"<Condition id=\"2\" name=\"deadly\" autoEndMin=\"10\" autoEndMax=\"10\" type=\"1\"/>" +
			"<Condition id=\"27\" name=\"fubaha\" autoEndMin=\"10\" autoEndMax=\"10\" type=\"1\"/>" +
			"</data>");
		_write(SkillManager.TRAIT_XML_PATH,
			"<data><Trait id=\"" + (int)EFFECT_TRAIT.GAUGE_GASOMAGASO + "\" name=\"saigonoagaki\" damageNumber=\"1\" damageMaxNumber=\"1\" damageLimit=\"999\" probability=\"100\"/></data>");
		// スキル: 味方単体 (bound 8) の回復
		_write(SkillManager.SKILL_XML_PATH,
			"<data><Skill id=\"" + (int)EFFECT_SKILL.UP_HEAL_HP + "\" name=\"heal\" swf=\"s.swf\" bound=\"8\" bTraitHierarchy=\"false\"/></data>");

		// Cached copies are dropped so the next load reads the files just written.
		foreach (string path in new[] { ConditionDataManager.getRegistFileName(), SkillManager.TRAIT_XML_PATH, SkillManager.SKILL_XML_PATH }) {
			ResourceManager.getInstance().forceUnload(path);
		}
		ResourceManager.getInstance().load(ConditionDataManager.getRegistFileName());
		SkillManager.getInstance().initialize();
		// Loading is pumped by control() at most 100 times; if it is still not loaded after that,
		// initialize runs anyway.
		for (int i = 0; i < 100 && !ResourceManager.getInstance().isLoaded(); i++) {
			ResourceManager.getInstance().control();
		}
		ConditionDataManager.getInstance().initialize();
	}

	//! 種族 (ゲームの起動が表を作り直しても毎回入れ直す)
	private static void _addSpecies()
	{
		ProfileMonsterSpeciesManager manager = ProfileMonsterSpeciesManager.getInstance();
		// The species table is a private field, reached by reflection and created if the manager
		// has none yet.
		FieldInfo field = typeof(ProfileMonsterSpeciesManager).GetField("_oSpeciesData", BindingFlags.NonPublic | BindingFlags.Instance);
		Hashtable table = field.GetValue(manager) as Hashtable;
		if (table == null) {
			table = new Hashtable();
			field.SetValue(manager, table);
		}
		// One "0" per resist slot, joined by commas.
		string[] resists = new string[SkillResistInfo.RESIST_NUM];
		for (int i = 0; i < resists.Length; i++) resists[i] = "0";
		ProfileMonsterSpecies species = new ProfileMonsterSpecies();
		species.setXml(XMLNode.parse(string.Format(
			"<Monster id=\"{0}\" name=\"test\" rank=\"1\" tribe=\"0\" swf=\"m{0}.swf\" resists=\"{1}\" scale=\"1\" form=\"0\" aiType=\"\" bRemoteHitFollow=\"false\" bCloseRemote=\"false\"/>",
			SPECIES, string.Join(",", resists))));
		// Replaces any earlier entry for SPECIES.
		table[SPECIES] = species;
	}

	private static void _write(string path, string text)
	{
		// Paths are resolved against the current root, which _loadData has pointed at the
		// temporary folder.
		string file = Path.Combine(ResourceManager.m_resourceRoot, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}
}
