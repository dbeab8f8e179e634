/// <summary>
/// プレッシャー・ゴーグル・らぶりー：相手に威圧や魅力を見せる特性。三つとも同じ作りで、どれかは特性IDで分かる。
/// </summary>
public class TraitPressure : TraitBase
{
	/// <summary>
	/// The constructor is protected, so instances come only from the three generate functions,
	/// which build identical objects; only the skill id tells pressure, goggle and lovely apart.
	/// </summary>
	protected TraitPressure(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public static TraitBase generateTraitPressure(int skillId, BattleMonster mons)
	{
		return new TraitPressure(skillId, mons);
	}

	public static TraitBase generateTraitGoggle(int skillId, BattleMonster mons)
	{
		return new TraitPressure(skillId, mons);
	}

	public static TraitBase generateTraitLovely(int skillId, BattleMonster mons)
	{
		return new TraitPressure(skillId, mons);
	}
}
