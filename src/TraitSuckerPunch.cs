/// <summary>
/// ひきょうなて：奇襲の特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitSuckerPunch : TraitBase
{
	public TraitSuckerPunch(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
