/// <summary>
/// メタルキラー：メタルボディの軽減を受けずにダメージを与える特性。
/// </summary>
public class TraitMetalKiller : TraitBase
{
	public TraitMetalKiller(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override bool checkMetalKiller(DamageInfo dmgInfo, BattleMonster tagetMonster)
	{
		// Both arguments are ignored; whether the reduction is bypassed depends only on
		// _checkExecute() at each call.
		return _checkExecute();
	}
}
