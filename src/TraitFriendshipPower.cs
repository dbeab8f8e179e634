/// <summary>
/// 懐かれ体質・愛情体質：なつき度や愛情の力を出す特性。二つとも同じ作りで、どれかは特性IDで分かる。
/// </summary>
public class TraitFriendshipPower : TraitBase
{
	protected TraitFriendshipPower(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	/// <summary>
	/// Both factories build the same class. The constructor is protected, so a factory or a
	/// subclass is the only way to create one.
	/// </summary>
	public static TraitBase generateFriendshipPower(int skillId, BattleMonster mons)
	{
		return new TraitFriendshipPower(skillId, mons);
	}

	public static TraitBase generateLovePower(int skillId, BattleMonster mons)
	{
		return new TraitFriendshipPower(skillId, mons);
	}
}
