/*
 * Checks that two normal attacks, from an attacker of 200 against defence 100 and 100 HP, take the
 * enemy to zero, and that the manager then counts only the enemy side as defeated.
 */
using System.Collections;
using Xunit;

// HP lost to damage until the last enemy is down (BattleMonster.addDamage,
// CreatureManager.isDeadMonsters).
[Collection("engine")]
public class BattleStateTests
{
	private readonly CoreGameFixture _game;

	public BattleStateTests(CoreGameFixture game)
	{
		_game = game;
	}

	[Fact]
	public void damage_takes_hp_and_the_last_enemy_down_ends_the_battle_in_a_win()
	{
		BattleWorld world = new BattleWorld(_game);
		BattleMonster player = world.add(1, 0, atk: 200);
		BattleMonster enemy = world.add(2, 1, def: 100, hp: 100);

		enemy.addDamage(player, BattleWorld.normalAttack(player, enemy), 0);
		// 100 − 75 = 25.
		Assert.Equal(25, enemy.m_hp);
		Assert.False(world.m_manager.isDeadMonsters(1));

		enemy.addDamage(player, BattleWorld.normalAttack(player, enemy), 0);
		// The second hit of 75 exceeds the 25 HP left, and HP stops at 0.
		Assert.Equal(0, enemy.m_hp);
		Assert.False(enemy.m_bAlive);
		Assert.True(world.m_manager.isDeadMonsters(1));
		Assert.False(world.m_manager.isDeadMonsters(0));
	}
}
