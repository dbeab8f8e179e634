/// <summary>
/// マホトラ攻撃：攻撃に MP 吸収を乗せる特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitMahotoraKougeki : TraitBase
{
	public TraitMahotoraKougeki(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
