/// <summary>
/// ネガエリ：テンションの上がり方でダメージが変わる特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitTensionEncount : TraitBase
{
	public TraitTensionEncount(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
