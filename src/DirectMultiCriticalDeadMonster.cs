// 瞬殺演出

public class DirectMultiCriticalDeadMonster : DirectCriticalDeadMonster {
	public DirectMultiCriticalDeadMonster(
		CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster ) :
		base(creatureManager, deadMonster, attackMonster)
	{
		// This assignment comes after the base constructor, so the multi fade setting wins over
		// whatever the base assigned.
		_bMultiFade = true;
	}
}
