/// <summary>
/// 不屈の闘志の特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitFukutsunotoushi : TraitBase
{
	public TraitFukutsunotoushi(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
