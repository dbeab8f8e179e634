/// <summary>
/// Holds the experience granted by skill fusion, as received; it stays 0 until set.
/// </summary>
public class ProfileSkillSyntheMonsterExp
{
	/// <summary>
	/// Empty
	/// </summary>
	public ProfileSkillSyntheMonsterExp()
	{
	}

	/// <summary>
	/// 受領した値
	/// </summary>
	/// <param name="skillSynthesizeMonsterExp"></param>
	public void setReceiveData(int skillSynthesizeMonsterExp)
	{
		m_skillSynthesizeMonsterExp = skillSynthesizeMonsterExp;
	}

	/// <summary>
	/// スキル使用の経験値
	/// </summary>
	public int m_skillSynthesizeMonsterExp { get; private set; }
}
