/// <summary>
/// 陣形の中のモンスター1体
/// Written from its caller (StatusParadePower.updateFormation): the monster standing in a
/// formation slot.
/// </summary>
public class MonsterFormation {
	public ProfileMonster m_profMons;

	public MonsterFormation(ProfileMonster profMons) {
		m_profMons = profMons;
	}
}
