/// <summary>
/// A monster falling where it stands: plays its "dead" motion, drops its item, and ends after
/// _DEAD_FRAME frames.
/// </summary>
public class MonsterDeadNormal : MonsterDead
{
	protected static readonly int _DEAD_FRAME = ASutil.Calc15FrameRateTo(15);
	protected int _frame;
	protected bool _bEnd;

	public MonsterDeadNormal(BattleMonster mons, bool bDropItem) : base(mons, bDropItem)
	{
		_frame = 0;
		_bEnd = false;
	}

	public override void start()
	{
		base.start();
		_mons.setMotion("dead", true);
		_dropItem();
	}

	public override bool m_bEnd { get { return _bEnd; } }

	protected override void _control()
	{
		_frame += ASutil.GetProgressFrame();
		if (_frame >= _endFrame()) {
			_bEnd = true;
		}
	}

	protected virtual int _endFrame()
	{
		return _DEAD_FRAME;
	}
}
