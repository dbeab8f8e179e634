/// <summary>
/// 効果のない攻撃用スキル
/// </summary>
public class SkillHarmless2 : SkillBase
{
	/// <summary>
	/// Overrides nothing but release, so all behaviour comes from SkillBase.
	/// </summary>
	public SkillHarmless2(int skillId, BattleMonster mons) :
		base(skillId, mons)
	{
	}

	/// <summary>
	/// 開放.
	/// </summary>
	public override void release()
	{
		base.release();
	}
}
