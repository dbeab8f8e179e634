/// <summary>
/// Runs a melee attack as a combo. The first hit comes through _attack, and each later hit fires
/// from control when the animation label reaches "_attack2", "_attack3" and so on, up to the
/// monster's combo count. In tactical-sky mode the monster is tilted toward the target by an angle
/// clamped to 0–60 degrees. That tilt is applied only between the animation's rotation start and
/// end frames and reset to 0 in end. The monster's close-attack flag is set when the action is
/// built and cleared in release.
/// </summary>
public class MonsterCloseAttack : MonsterAttack
{
	public MonsterCloseAttack(BattleMonster mons, int targetId) : base(mons, targetId)
	{
		this._mons.m_bCloseAttack = true;
		this._numCombo = this._mons.m_numCombo;
		this._attackCount = 0;
		this._bCombo = true;
	}

	public override void release()
	{
		this._mons.m_bCloseAttack = false;
		base.release();
	}

	protected override void _startAction()
	{
		base._startAction();
		CreatureManager mManager = this._mons.m_manager;
		BattleMonster monster = mManager.getMonster(this._targetId);
		if (monster != null)
		{
			this._setRotation(monster.m_collisionGlobalPos);
		}
	}

	public override void control()
	{
		if (this._bStartMotion)
		{
			MCBattleMonster mcMons = this._mons.m_mcMons;
			if (this._mons.m_bTacticalSky)
			{
				float adjustRotation = 0f;
				int currentFrame = mcMons.m_currentFrame;
				if (mcMons.m_attackRotStartFrame <= currentFrame && currentFrame < mcMons.m_attackRotEndFrame)
				{
					adjustRotation = this._rotation;
				}
				mcMons.m_adjustRotation = adjustRotation;
			}
			this._controlCombo();
		}
		base.control();
	}

	public override void end()
	{
		this._mons.m_mcMons.m_adjustRotation = 0f;
		base.end();
	}

	protected void _setRotation(AsPoint attackGlobalPos)
	{
		this._rotation = 0f;
		if (this._mons.m_bTacticalSky)
		{
			AsPoint point = attackGlobalPos.subtract(this._mons.m_collisionGlobalPos);
			if (this._mons.m_mcMons.m_bFlipX)
			{
				point.x *= -1f;
			}
			// The x offset is mirrored when the sprite is flipped, so the angle is measured along
			// the facing direction. For example, an offset of (10, 10) gives 45 degrees, and any
			// angle above 60 is cut to 60.
			this._rotation = ZnUtils.rad2deg(UnityEngine.Mathf.Atan2(point.y, point.x));
			this._rotation = ZnUtils.limitNumber(this._rotation, 0f, 60f);
		}
	}

	protected override void _attack()
	{
		this._hit();
	}

	protected void _controlCombo()
	{
		if (!this._bCombo)
		{
			return;
		}
		// Count 0 is left to _attack. With three combos, counts 1 and 2 wait for "_attack2" and
		// "_attack3". Because _hit increments the count, each label triggers at most one hit, even
		// if it stays current for several frames.
		if (this._attackCount >= 1 && this._attackCount < this._numCombo)
		{
			string currentLabel = this._mons.m_mcMons.m_currentLabel;
			string text = "_attack" + (this._attackCount + 1).ToString();
			if (currentLabel == text)
			{
				this._hit();
			}
		}
	}

	protected virtual void _hit()
	{
		BattleMonster monster = this._mons.m_manager.getMonster(this._targetId);
		HitAttackResult hitAttackResult = null;
		// The third argument is true only for the first hit of the combo.
		hitAttackResult = this._mons.hitAttackToTarget(monster, this._mons.m_tensionValue, this._attackCount == 0, this._attackCount, this._numCombo, 1f, null, 0);
		this._attackCount++;
		// Results 1 and 2 spawn a reflect emission that carries the attacker's current tension.
		if (hitAttackResult.m_result == 1 || hitAttackResult.m_result == 2)
		{
			EmissionReflect emission = new EmissionReflect(this._mons, hitAttackResult, this._mons.m_tensionValue);
			this._mons.addEmission(emission);
		}
	}

	protected float _rotation;

	protected int _numCombo;

	protected int _attackCount;

	protected bool _bCombo;
}
