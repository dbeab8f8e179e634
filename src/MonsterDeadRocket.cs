/// <summary>
/// A monster blown off the field by a finishing blow: it flies up and away from its side while
/// the death runs, and ends a little later than a normal death.
/// </summary>
public class MonsterDeadRocket : MonsterDeadNormal
{
	protected const float _SPEED_X = 24f;
	protected const float _SPEED_Y = -16f;

	public MonsterDeadRocket(BattleMonster mons, bool bDropItem) : base(mons, bDropItem)
	{
	}

	protected override void _control()
	{
		float dir = _mons.m_bDivPlayer ? -1f : 1f;
		_mons.m_pos = _mons.m_pos.add(new AsPoint(_SPEED_X * dir, _SPEED_Y));
		base._control();
	}

	protected override int _endFrame()
	{
		return _DEAD_FRAME * 2;
	}
}
