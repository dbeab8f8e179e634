/// <summary>
/// ギャンブルボディ：当たりを引くと受けたダメージを 0 にする特性(ReviseGambleBody が処理する)。
/// </summary>
public class TraitGambleBody : TraitBase
{
	public TraitGambleBody(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public override bool checkGambleBody(int attackMonsterId)
	{
		// The zeroing happens exactly when _checkExecute passes for this call.
		return _checkExecute();
	}
}
