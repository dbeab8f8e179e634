/// <summary>
/// しっぺ返しの特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitShippegaeshi : TraitBase
{
	public TraitShippegaeshi(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
