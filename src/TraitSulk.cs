/// <summary>
/// すねる：発動すると命令を聞かずに不機嫌な行動をとる特性。
/// </summary>
public class TraitSulk : TraitBase
{
	public TraitSulk(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override bool checkBadTemper()
	{
		// Sulking is decided only by _checkExecute() at each call.
		return _checkExecute();
	}
}
