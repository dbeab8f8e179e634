/// <summary>
/// 自然治癒の特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitShizenchiyu : TraitBase
{
	public TraitShizenchiyu(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
