/// <summary>
/// Runs a ranged attack. At the attack point it creates a remote-attack emission toward the target,
/// but only if that target is still alive and targetable, and then reserves clearing the attacker's
/// tension. When built to wait, it keeps the emission and ends only once the motion is over and the
/// emission requests release. Otherwise it drops the reference and ends with the motion. Subclasses
/// can supply a different emission through _createEmissionRemoteAttack.
/// </summary>
public class MonsterRemoteAttack : MonsterAttack
{
	public MonsterRemoteAttack(BattleMonster mons, int targetId, bool bWaitEmission) : base(mons, targetId)
	{
		this._bWaitEmission = bWaitEmission;
		this._emission = null;
	}

	public override void release()
	{
		this._emission = null;
		base.release();
	}

	public override bool m_bEnd
	{
		get
		{
			bool requestRelease = true;
			return this._mons.m_mcMons.m_bEndMotion && (this._emission == null || this._emission.m_bRequestRelease == requestRelease);
		}
	}

	protected override string _attackLabel
	{
		get
		{
			return (!this._mons.m_bCloseRemote) ? "attack" : "remote";
		}
	}

	protected override void _attack()
	{
		CreatureManager mManager = this._mons.m_manager;
		BattleMonster monster = mManager.getMonster(this._targetId);
		if (monster != null && monster.m_bTargettableAliveAction)
		{
			this._emission = this._createEmissionRemoteAttack(this._mons, this._targetId);
			this._mons.addEmission(this._emission);
			if (!this._bWaitEmission)
			{
				this._emission = null;
			}
			this._mons.reserveClearTension();
		}
	}

	protected virtual EmissionRemoteAttack _createEmissionRemoteAttack(BattleMonster mons, int targetId)
	{
		return new EmissionRemoteAttack(mons, targetId);
	}

	protected bool _bWaitEmission;

	protected EmissionRemoteAttack _emission;
}
