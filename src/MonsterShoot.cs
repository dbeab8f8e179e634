/// <summary>
/// A monster shot off the field (it leaves the battle): it flies away from its side for
/// _SHOOT_FRAME frames, then the battle releases it.
/// </summary>
public class MonsterShoot
{
	protected static readonly int _SHOOT_FRAME = ASutil.Calc15FrameRateTo(15);
	protected const float _SPEED_X = 32f;

	protected BattleMonster _mons;
	protected int _frame;
	protected int _endFrame;

	public MonsterShoot(BattleMonster mons) : this(mons, _SHOOT_FRAME)
	{
	}

	protected MonsterShoot(BattleMonster mons, int endFrame)
	{
		_mons = mons;
		_frame = 0;
		_endFrame = endFrame;
	}

	public virtual void release()
	{
		_mons = null;
	}

	public bool m_bEnd { get { return _frame >= _endFrame; } }

	public virtual void control()
	{
		if (m_bEnd) return;
		_frame += ASutil.GetProgressFrame();
		_move();
	}

	protected virtual void _move()
	{
		float dir = _mons.m_bDivPlayer ? -1f : 1f;
		_mons.m_pos = _mons.m_pos.add(new AsPoint(_SPEED_X * dir, 0));
	}
}
