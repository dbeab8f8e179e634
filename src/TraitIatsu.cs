/// <summary>
/// アイアスブレード：止めを刺す特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitIatsu : TraitBase
{
	public TraitIatsu(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
