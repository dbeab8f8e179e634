/*
 * Behaves like the base battle result, except _playResultBgm is overridden empty, so no result BGM
 * is played from it.
 */
using System.Collections;
using pumpkin.display;

public class EventBossResult : BattleResult
{
	public EventBossResult(BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp)
		: base(battleParam, aFriendMonster, backSp)
	{
	}

	public override void release()
	{
		base.release();
	}

	protected override void _playResultBgm()
	{
	}
}
