/// <summary>
/// ターゲットに耐性を付ける特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitResistSetTarget : TraitBase
{
	public TraitResistSetTarget(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
