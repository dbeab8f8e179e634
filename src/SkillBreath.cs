/// <summary>
/// ブレス系スキルクラス.
/// </summary>
public class SkillBreath : SkillDamageHp
{
	public SkillBreath(int skillId, BattleMonster mons) :
		base(skillId, mons)
	{
	}

	/// <summary>
	/// 重複回数.
	/// </summary>
	protected override int _calcNumHit(int hitNum)
	{
		// Passes the caller's hit count through instead of the base value of 1.
		return hitNum;
	}
}
