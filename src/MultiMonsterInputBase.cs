/// <summary>
/// One monster's chosen action: its type, the acting monster's unique id and the target id. All are
/// set in the constructor and exposed read-only.
/// </summary>
public class MultiMonsterInputBase
{
	public enum TYPE {
		DO_NOTHING	= -1,
		ATTACK		= 1,
		SKILL		= 2,
		ESCAPE		= 3,
	}

	protected TYPE _type;
	protected int _uniqueId;
	protected int _targetId;
	public TYPE m_type { get { return _type; } }
	public int m_uniqueId { get { return _uniqueId; } }
	public int m_targetId { get { return _targetId; } }

	public MultiMonsterInputBase (TYPE type, int uniqueId, int targetId) {
		_type = type;
		_uniqueId = uniqueId;
		_targetId = targetId;
	}
}
