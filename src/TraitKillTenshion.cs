/// <summary>
/// テンションアゲアゲ：倒すとテンションが上がる特性。
/// Only AbilityFactory creates it; the hooks of TraitBase that it uses are the base ones.
/// </summary>
public class TraitKillTenshion : TraitBase
{
	public TraitKillTenshion(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
}
