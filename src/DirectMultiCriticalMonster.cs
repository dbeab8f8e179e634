/// <summary>
/// Critical monster direction that differs from its base only by switching _bMultiFade on.
/// </summary>
public class DirectMultiCriticalMonster : DirectCriticalMonster {
	public DirectMultiCriticalMonster( CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster ) :
		base( creatureManager, deadMonster, attackMonster ) {
		_bMultiFade = true;
	}
}
