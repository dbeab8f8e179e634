/*
 * Builds battle fields through BattleWorld and checks single battle rules directly against the
 * game's classes, without running frames. Each test makes its own world and adds monsters to
 * division 0 (allies) or 1 (enemies). It then drives one rule by hand, such as stepping a
 * ConditionManager with control() or calling a trait's checkDamageStart(), and asserts on the
 * monsters' fields. The condition ids here match the ids BattleWorld writes into its condition
 * table, so the constants and that data must change together.
 */
using System.Collections;
using System.Linq;
using Xunit;

// The rules that the quest battle rests on, through the game's own classes: damage of a normal
// attack (CalcDamageNormalAttack), the parade rules (BattleParam.ParadeRuleAdapter), conditions
// (ConditionManager), a skill's range (SkillParam), a trait (TraitSaigonoagaki) and the AI
// (AIProfile, AIThinkNormal).
[Collection("engine")]
public class BattleRuleTests
{
	private readonly CoreGameFixture _game;

	/// <summary>
	/// xUnit passes in the one CoreGameFixture shared by the "engine" collection; BattleWorld uses
	/// it to bring the game to the home screen before loading its data.
	/// </summary>
	public BattleRuleTests(CoreGameFixture game)
	{
		_game = game;
	}

	// ConditionId (ゲーム内のみ) の睡眠・毒・猛毒
	private const int _POISON = 1;
	private const int _DEADLY_POISON = 2;
	private const int _SLEEP = 5;
	private const int _FUBAHA = 27;

	[Fact]
	public void normal_attack_deals_half_of_attack_less_half_defence_and_at_least_one()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster player = world.add(1, 0, atk: 200);
		BattleMonster enemy = world.add(2, 1, def: 100);
		// With attack 200 and defence 100 the test expects (200 − 100/2) / 2 = 75.
		Assert.Equal(75, BattleWorld.normalAttack(player, enemy).m_value);

		// 守備力が攻撃力の倍を超えると 1 (シミュレーション)
		enemy.m_status.m_def = 500;
		// 500 is more than twice 200, so the simulated value drops to the floor of 1.
		Assert.Equal(1, BattleWorld.normalAttack(player, enemy).m_value);

		// 実際の攻撃はばらつきが ±(75/16)+1 に収まる
		enemy.m_status.m_def = 100;
		for (int i = 0; i < 50; i++) {
			CalcDamageNormalAttack calc = new CalcDamageNormalAttack();
			// A new calculator is made on each pass so every roll starts fresh; the bound of 5 is
			// 75/16 = 4 in integer division, plus 1.
			calc.setParamNormalAttack(player, enemy, 0, 2, 1f, -1);
			int value = calc.calcDamage().m_value;
			Assert.InRange(value, 75 - 5, 75 + 5);
		}
	}

	/// <summary>
	/// Wraps one rule of the given type and value in the net data shape that generateFromNetData
	/// reads (an "aParadeRule" list of name/type/val tables) and returns it as the adapter
	/// BattleParam holds.
	/// </summary>
	private static BattleParam.ParadeRuleAdapter _rule(int type, int val)
	{
		Hashtable quest = new Hashtable { { "aParadeRule", new ArrayList { new Hashtable { { "name", "rule" }, { "type", type }, { "val", val } } } } };
		return new BattleParam.ParadeRuleAdapter(ParadeRuleParam.generateFromNetData(quest));
	}

	[Fact]
	public void parade_rule_scales_normal_attacks_and_seals_the_traits_of_monsters_made_under_it()
	{
		BattleWorld world = new BattleWorld(_game);
		// 108: 通常攻撃のダメージ % (切り上げ)
		world.m_param.m_paradeRule = _rule(108, 50);
		BattleMonster player = world.add(1, 0, atk: 200);
		BattleMonster enemy = world.add(2, 1, def: 100);
		// 75 at 50 percent is 37.5, and rounding up gives 38.
		Assert.Equal(38, BattleWorld.normalAttack(player, enemy).m_value);
		// Rule 108 alone does not seal traits.
		Assert.False(player.m_profMons.m_bParadeRuleSealTrait);

		// 107 が -1 なら特性なし
		world.m_param.m_paradeRule = _rule(107, -1);
		BattleMonster noTrait = world.add(3, 0);
		Assert.True(noTrait.m_profMons.m_bParadeRuleSealTrait);
	}

	[Fact]
	public void sleep_starts_on_the_next_control_and_wears_off_after_its_seconds_but_not_in_pause()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster mons = world.add(1, 0);
		ConditionManager conditions = mons.m_conditionManager;

		mons.addCondition(_SLEEP);
		// addCondition only queues the condition; it shows up after the next control.
		Assert.False(mons.isCondition(_SLEEP));
		conditions.control(false, false);
		Assert.True(mons.isCondition(_SLEEP));
		Assert.True(conditions.m_bSwoon);

		// 一時停止中は時間が進まない
		for (int i = 0; i < 100; i++) conditions.control(true, false);
		Assert.True(mons.isCondition(_SLEEP));

		// autoEnd 1 は 30 フレーム
		for (int i = 0; i < 28; i++) conditions.control(false, false);
		// Counting the control that started it, sleep still holds after 29 unpaused controls and
		// is gone by 32, which brackets the 30 frames.
		Assert.True(mons.isCondition(_SLEEP));
		for (int i = 0; i < 3; i++) conditions.control(false, false);
		Assert.False(mons.isCondition(_SLEEP));
		Assert.False(conditions.m_bSwoon);
	}

	[Fact]
	public void deadly_poison_replaces_poison_and_poison_is_not_added_under_it()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster mons = world.add(1, 0);
		ConditionManager conditions = mons.m_conditionManager;

		mons.addCondition(_POISON);
		conditions.control(false, false);
		mons.addCondition(_DEADLY_POISON);
		conditions.control(false, false);
		// Each add is followed by a control so that it takes effect before the next check.
		Assert.False(mons.isCondition(_POISON));
		Assert.True(mons.isCondition(_DEADLY_POISON));

		mons.addCondition(_POISON);
		conditions.control(false, false);
		// Poison added while deadly poison holds is dropped.
		Assert.False(mons.isCondition(_POISON));
	}
	[Fact]
	public void fubaha_added_again_while_it_lasts_goes_up_a_stage()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster mons = world.add(1, 0);
		ConditionManager conditions = mons.m_conditionManager;

		mons.addCondition(_FUBAHA);
		conditions.control(false, false);
		// Each add while fubaha lasts raises the stage by one, so the second add gives 2.
		Assert.Equal(1, conditions.m_fubahaUpStage);
		mons.addCondition(_FUBAHA);
		conditions.control(false, false);
		Assert.Equal(2, conditions.m_fubahaUpStage);
	}

	[Fact]
	public void ally_single_heal_aims_at_the_own_side_only()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster player = world.add(1, 0);
		BattleMonster enemy = world.add(2, 1);
		SkillBase heal = new AbilityFactory().createSkill((int)EFFECT_SKILL.UP_HEAL_HP, player);

		// The skill table written by BattleWorld gives this skill bound 8, so only the caster's
		// division is searched.
		ArrayList targets = heal.searchBoundMonsterDivision();
		Assert.Contains(player, targets.Cast<BattleMonster>());
		Assert.DoesNotContain(enemy, targets.Cast<BattleMonster>());
	}

	[Fact]
	public void saigonoagaki_starts_once_waits_a_second_then_hits_every_rival()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster enemy = world.add(2, 1);
		BattleMonster player1 = world.add(1, 0);
		BattleMonster player2 = world.add(3, 0);
		TraitSaigonoagaki trait = new TraitSaigonoagaki((int)EFFECT_TRAIT.GAUGE_GASOMAGASO, enemy);
		trait.battleStart();
		// battleStart does not start the trait by itself.
		Assert.False(trait.isStart());

		// start() succeeds only the first time; 40 is the excess damage later dealt to each rival.
		Assert.True(trait.start(40));
		Assert.False(trait.start(40));
		Assert.True(trait.isStart());
		Assert.True(trait.isExecute());

		// 15fps で 15 フレーム = 30 フレーム待つ
		for (int i = 0; i < 29; i++) Assert.False(trait.checkDamageStart());
		Assert.True(trait.checkDamageStart());

		trait.damageStart(true);
		// 超過ダメージ 40 × 倍率 1
		Assert.True(player1.m_hp < 500);
		Assert.True(player2.m_hp < 500);
		// The enemy that owns the trait takes no damage; after damageStart the trait stops
		// executing but stays started, so it cannot start again.
		Assert.Equal(500, enemy.m_hp);
		Assert.False(trait.isExecute());
		Assert.True(trait.isStart());
	}

	[Fact]
	public void enemy_attacked_by_the_nearest_rival_goes_for_it()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster player = world.add(1, 0);
		BattleMonster enemy = world.add(2, 1);
		// 既定の AI (AIThinkNormal)
		Assert.IsType<AIThinkNormal>(enemy.m_aiProf.m_think);

		// Damage from the player gives the enemy's AI an attacker to answer.
		enemy.addDamage(player, new DamageInfo(player.m_uniqId, enemy.m_uniqId, DamageInfo.TYPE_HP_DAMAGE, 10), 0);
		// Zeroing the delay lets update() decide without waiting; up to 10 updates are allowed
		// before the test gives up.
		enemy.m_aiProf.m_delayCount = 0;
		bool bRequest = false;
		for (int i = 0; i < 10 && !bRequest; i++) {
			bRequest = enemy.m_aiProf.update(new ArrayList { player });
		}
		Assert.True(bRequest);
		// The request's target is the attacker.
		Assert.Equal(player.m_uniqId, enemy.m_aiProf.getRequest().m_targetId);
	}
}
