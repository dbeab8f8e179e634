/// <summary>
/// ザキ攻撃：攻撃に即死を乗せる特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitZakiKougeki : TraitBase
{
	public TraitZakiKougeki(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
