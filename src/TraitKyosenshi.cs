/*
 * Builds, at creation, the skill it will have an ally use from the first connected id, through the
 * factory.
 */
using System.Collections;

/// <summary>
/// 教唆師：つながり(Connection)の最初のスキルを、気絶している時に味方へ使わせる特性。
/// </summary>
public class TraitKyosenshi : TraitUseSkill
{
	public TraitKyosenshi(int skillId, BattleMonster mons, AbilityFactory factory)
		: base(skillId, mons)
	{
		ArrayList aConnection = m_param.m_aConnection;
		if (aConnection != null && aConnection.Count > 0) {
			_skill = factory.createSkill((int)aConnection[0], _mons);
		}
	}

	public bool checkValid()
	{
		// Valid only if that skill was built and _checkExecute passes.
		return _skill != null && _checkExecute();
	}

	public override int getTargetId()
	{
		// Gives the first monster the skill's search yields, or -1 if none. It needs _skill set.
		foreach (BattleMonster mons in _skill.searchBoundMonsterDivision()) {
			return mons.m_uniqId;
		}
		return -1;
	}
}
