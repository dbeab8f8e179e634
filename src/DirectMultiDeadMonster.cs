/// <summary>
/// Dead monster direction that differs from its base only by enabling _bMultiFade.
/// </summary>
public class DirectMultiDeadMonster : DirectDeadMonster
{
	public DirectMultiDeadMonster( CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster ) :
		base( creatureManager, deadMonster, attackMonster ) {
		_bMultiFade = true;
	}
}
