/// <summary>
/// 表示だけの特性(効果は他で処理される)。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitDispOnly : TraitBase
{
	public TraitDispOnly(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
