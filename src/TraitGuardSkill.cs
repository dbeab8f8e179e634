/// <summary>
/// カバー：つながり(Connection)に挙げたスキルを受け付けない特性。
/// </summary>
public class TraitGuardSkill : TraitBase
{
	public TraitGuardSkill(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	// このスキルを防ぐか
	public bool checkValid(int skillId)
	{
		// A null connection list blocks no skill.
		return m_param.m_aConnection != null && m_param.m_aConnection.Contains(skillId);
	}
}
