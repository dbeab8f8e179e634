/// <summary>
/// くじけぬ心の特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitKujikenuKokoro : TraitBase
{
	public TraitKujikenuKokoro(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
