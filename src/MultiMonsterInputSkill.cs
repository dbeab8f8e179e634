/// <summary>
/// Skill input holding the skill id, the target and a trait id that defaults to -1. The whimsy
/// message stays writable after construction.
/// </summary>
public class MultiMonsterInputSkill : MultiMonsterInputBase
{
	private int _skillId;
	private int _traitId;
	public int m_skillId { get { return _skillId; } }
	public int m_traitId { get { return _traitId; } }
	public string m_whimsyMessage { get; set; }

	public MultiMonsterInputSkill (int uniqueId, int skillId, string whimsyMessage, int targetId, int traitId = -1) : base(TYPE.SKILL, uniqueId, targetId) {
		_skillId = skillId;
		_traitId = traitId;
		m_whimsyMessage = whimsyMessage;
	}
}
