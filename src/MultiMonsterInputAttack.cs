/// <summary>
/// Attack input for one monster toward a target that carries a bad-temper flag. Its attack type
/// starts UNSPECIFIED until setAttackType is called.
/// </summary>
public class MultiMonsterInputAttack : MultiMonsterInputBase
{	public enum ATTACK_TYPE {
		UNSPECIFIED,
		CLOSE,
		REMOTE,
	}

	private ATTACK_TYPE _attackType;
	public ATTACK_TYPE m_attackType { get { return _attackType; } }
	public bool m_bBadTemper { get; private set; }

	public MultiMonsterInputAttack (int uniqueId, int targetId, bool bBadTemper) : base(TYPE.ATTACK, uniqueId, targetId) {
		_attackType = ATTACK_TYPE.UNSPECIFIED;
		m_bBadTemper = bBadTemper;
	}

	public void setAttackType(ATTACK_TYPE atkType)
	{
		_attackType = atkType;
	}
}
