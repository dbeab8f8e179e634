/*
 * Battle result for the event list boss battle; it adds nothing to the base BattleResult.
 */
using System.Collections;
using pumpkin.display;

public class EventListBossResult : BattleResult
{
	public EventListBossResult(BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp) : base(battleParam, aFriendMonster, backSp)
	{
	}

	public override void release()
	{
		base.release();
	}
}
