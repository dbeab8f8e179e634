/// <summary>
/// A monster struck by the exclusion skill (SkillBasirura): it stays in its damage motion, without
/// moving, until the shot ends; the exclusion itself starts afterwards.
/// </summary>
public class MonsterShootBasirura : MonsterShoot
{
	protected static readonly int _BASIRURA_FRAME = ASutil.Calc15FrameRateTo(15);

	public MonsterShootBasirura(BattleMonster mons, int excludeFrame) : base(mons, _BASIRURA_FRAME)
	{
	}

	protected override void _move()
	{
	}
}
