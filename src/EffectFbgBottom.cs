using pumpkin.display;

/// <summary>
/// EffectFbg that stays at a monster's feet: it follows the monster's bottom position every frame
/// and is released with the monster.
/// </summary>
public class EffectFbgBottom : EffectFbg
{
	protected BattleMonster _mons;

	public EffectFbgBottom(BattleMonster mons)
		: base(false)
	{
		_mons = mons;
	}

	public override void release()
	{
		_mons = null;
		base.release();
	}

	public override bool m_bRequestRelease {
		get { return _mons == null || _mons.m_bRequestRelease; }
	}

	public override void control()
	{
		if (_pauseCount > 0) return;
		_updateDispPos();
	}

	protected virtual void _updateDispPos()
	{
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
}
